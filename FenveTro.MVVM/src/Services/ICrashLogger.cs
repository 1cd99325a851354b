namespace FenveTro.MVVM.Services;

public interface ICrashLogger
{
    /// <summary>
    /// Log the Exception details to the preferred third-party crash reporting service. 
    /// This being an interace, the implementation could vary depending on configuration
    /// of Android and iOS.
    /// </summary>
    void LogException(System.Exception ex);
}
