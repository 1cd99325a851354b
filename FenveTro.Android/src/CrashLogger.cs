/*
 * Implements the shared ICrashLogger by wrapping the .NET exception as a Java Throwable, the type
 * RecordException takes.
 */
using System;
using FenveTro.MVVM.Services;
using Firebase.Crashlytics;

namespace FenveTro.Android
{
    /// <summary>Reports exceptions to Crashlytics as non-fatal.</summary>
    public class CrashLogger : ICrashLogger
    {
        public void LogException(Exception ex)
        {
            FirebaseCrashlytics.Instance.RecordException(Java.Lang.Throwable.FromException(ex));
        }
    }
}
