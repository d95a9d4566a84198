namespace Helper
{
    /// <summary>
    /// Carries only a message; all other behavior comes from MelronoException.
    /// </summary>
    public class DeprecatedEnvironmentException : MelronoException
    {
        public DeprecatedEnvironmentException(string message) : base(message) { }
    }
}
