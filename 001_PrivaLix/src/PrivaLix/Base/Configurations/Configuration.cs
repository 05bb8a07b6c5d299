namespace PrivaLix.Base.Configurations
{
    /// <summary>
    /// The program's settings.
    /// </summary>
    public class Configuration
    {
    }
}
