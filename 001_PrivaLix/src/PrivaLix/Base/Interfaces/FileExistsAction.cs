/*
 * Choices for handling a file that already exists at the target.
 */
namespace PrivaLix.Base.Interfaces
{
    public enum FileExistsAction
    {
        Rename,
        Overwrite,
        Skip,
        Abort
    }
}
