/*
 * Two levels; an unset value reads as Warning, 0.
 */
namespace FenveTro.MVVM.Helpers;

public enum LoggerSeverity
{
    Warning,
    Error
}
