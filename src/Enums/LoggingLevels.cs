namespace Assets.Scripts.Enums
{
    /// <summary>
    /// Log categories Mediator, Command and Tcp, numbered 0 to 2.
    /// </summary>
    public enum LoggingLevels
    {
        Mediator,
        Command,
        Tcp
    }
}
