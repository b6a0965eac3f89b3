namespace Sugar.Services.CrashReporter
{
    /// <summary>
    /// An exception is recorded as a name, a reason and a stack trace.
    /// </summary>
    public interface ICrashReporter
    {
        /// <summary>
        /// Record an exception, generic info
        /// </summary>
        void RecordException(string name, string reason, string stacktrace);
    }

}
