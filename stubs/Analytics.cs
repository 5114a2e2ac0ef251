// Stand-in for the maker's analytics client (SpeechExec.Analytics), which can't be had. It
// sends nothing: events are accepted and dropped, and a flush finishes at once.
using System.Threading.Tasks;

namespace SpeechExec.Analytics
{
    public enum TelemetryClientApp
    {
        MobileService,
        EnterpriseAppInterface
    }

    public static class SEETelemetryConstants
    {
        public const string SEETelemetryEvent_MobileServiceStarted = "MobileServiceStarted";
        public const string SEETelemetryEvent_AppInterfaceServiceStarted = "AppInterfaceServiceStarted";
        public const string SEETelemetryEvent_UserLogin = "UserLogin";
    }

    public static class SEETelemetry
    {
        public static Task TelemetryFlushingTask { get; private set; }

        public static void Initialize(TelemetryClientApp clientApp, bool telemetryEnabled)
        {
        }

        public static void TrackEvent(string eventName, params (string, object)[] properties)
        {
        }

        public static void FlushTelemetryInTaskSafe()
        {
            TelemetryFlushingTask = Task.CompletedTask;
        }
    }
}
