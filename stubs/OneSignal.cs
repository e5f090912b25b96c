// Stands in for the push-notification SDK: only the class and the enum that OneSignalPlatform.cs names.
public class OneSignal
{
    public enum LOG_LEVEL
    {
        NONE,
        ERROR,
        WARN,
        INFO,
        DEBUG
    }
}
