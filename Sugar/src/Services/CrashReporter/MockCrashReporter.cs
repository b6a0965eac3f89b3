
/*
 * Implements the crash reporter interface by discarding every recorded exception.
 */
namespace Sugar.Services.CrashReporter
{
    public class MockCrashReporter : ICrashReporter
    {
        public void RecordException( string name, string reason, string stacktrace )
        {
                
        }
    }
}
