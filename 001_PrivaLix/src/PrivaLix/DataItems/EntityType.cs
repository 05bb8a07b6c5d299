/*
 * Entity kinds; Domain is zero, so it is the default.
 */
namespace PrivaLix.DataItems
{
    public enum EntityType
    {
        Domain,
        User,
        Undefined
    }
}
