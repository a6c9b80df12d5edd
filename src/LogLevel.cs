/// <summary>
/// Message log levels; COMMOM is zero, the default, followed by success and failure.
/// </summary>
public enum LogLevel
{
    COMMOM = 0,
    SUCCESS = 1,
    FAILURE = 2,
}
