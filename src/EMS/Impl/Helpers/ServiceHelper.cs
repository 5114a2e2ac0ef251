/*
 * Starts and stops the service. Start builds and validates the configuration, registers it and
 * other singletons in ObjectFactory, then initializes background purging, the back-end connection,
 * the dictation cache and telemetry. Stop unregisters the same instances, deinitializes purging
 * and the back end, and flushes telemetry with a bounded wait. Optional callbacks let a caller add
 * or remove its own registrations right after the configuration is registered or unregistered.
 */
using Zentevik.GALNENIA.SpeechExec.BackEnd.BackEndProxy;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.Enterprise;
using SpeechExec.Analytics;
using EMS.Impl.Authentication;
using EMS.Impl.CacheManagement;
using EMS.Impl.Controllers.BackEnd;
using System;
using System.Configuration;

namespace EMS.Impl.Helpers
{
    public class ServiceHelper
    {
        public static void Start(ServiceType serviceType, Action addAdditionalConfiguration = null)
        {
            Trace.LogEnter("ServiceHelper", "Start");
            // Throws ConfigurationErrorsException when SEERoot is missing or unreachable, which
            // aborts Start before anything is registered; this can take about 21 seconds.
            ConfigurationHelper configurationHelper = ConfigurationHelper.BuildWithDefaultTimeout(serviceType);
            ObjectFactory.RegisterInstance<ConfigurationHelper>(configurationHelper);
            if (addAdditionalConfiguration != null)
                addAdditionalConfiguration();

            ObjectFactory.RegisterInstance<EMSLicenseInfoRetriever>(new EMSLicenseInfoRetriever());
            ObjectFactory.RegisterInstance<ClientSessionTracker>(new ClientSessionTracker());

            BackgroundPurgeHelper.Initialize();
            // Receives the server name and port read from app settings; the port is 49255 when the
            // setting could not be parsed.
            BackEndHelper.I.Initialize(configurationHelper.BackEndServerName, configurationHelper.BackEndServerPort, new EMSTempRootHistoryPathStrategy());
            DictationCacheManager.I.StartAddDictationsToCache(true);

            InitializeTelemetryAndTrackStartEvent(serviceType);
        }

        private static void InitializeTelemetryAndTrackStartEvent(ServiceType serviceType)
        {
            try
            {
                Trace.Log("Initializing application analytics");
                // Reads SEERoot straight from app settings instead of through the registered
                // ConfigurationHelper.
                var settings = new ReadOnlyRepositorySettings(ConfigurationManager.AppSettings["SEERoot"]);

                switch (serviceType)
                {
                    case ServiceType.MobileService:
                        SEETelemetry.Initialize(TelemetryClientApp.MobileService, settings.TE);
                        SEETelemetry.TrackEvent(SEETelemetryConstants.SEETelemetryEvent_MobileServiceStarted);
                        break;
                    case ServiceType.EnterpriseAppInterface:
                        SEETelemetry.Initialize(TelemetryClientApp.EnterpriseAppInterface, settings.TE);
                        SEETelemetry.TrackEvent(SEETelemetryConstants.SEETelemetryEvent_AppInterfaceServiceStarted);
                        break;
                    default:
                        // Caught just below, so an unknown service type only logs an error and
                        // skips telemetry instead of failing Start.
                        throw new Exception(string.Format("Unknown ServiceType: {0}", serviceType));
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }
        public static void Stop(Action removeAdditionalConfiguration = null)
        {
            Trace.LogEnter("ServiceHelper", "Stop");
            // Unregistered before the callback runs, mirroring Start, where the callback runs
            // right after registration.
            ObjectFactory.UnregisterInstance(typeof(ConfigurationHelper));
            if (removeAdditionalConfiguration != null)
                removeAdditionalConfiguration();

            ObjectFactory.UnregisterInstance(typeof(EMSLicenseInfoRetriever));
            ObjectFactory.UnregisterInstance(typeof(ClientSessionTracker));
            BackgroundPurgeHelper.Deinitialize();

            BackEndHelper.I.DeInitialize();

            // Flush telemetry and wait for a while.
            SEETelemetry.FlushTelemetryInTaskSafe();
            // Waits at most 10 seconds; when no flushing task exists, the null-conditional skips
            // the wait.
            SEETelemetry.TelemetryFlushingTask?.Wait(TimeSpan.FromSeconds(10));
        }
    }
}
