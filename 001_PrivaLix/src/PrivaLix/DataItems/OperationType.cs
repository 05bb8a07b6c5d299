/*
 * Operation kinds; None is zero, so it is the default.
 */
namespace PrivaLix.DataItems
{
    public enum OperationType
    {
        None,
        Backup,
        Restore,
        Archive
    }
}
