using Zentevik.GALNENIA.SpeechExec.BackEnd.BackEndProxy;
using Zentevik.GALNENIA.SpeechExec.Core;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.Enterprise;
using SpeechExec.Analytics;
using System;
using System.Configuration;

namespace EMS.Impl.Helpers
{
    public class ServiceHelper
    {
        /// <summary>
        /// Brings the service up for one ServiceType. ConfigurationHelper is built first, so an
        /// invalid SEERoot throws ConfigurationErrorsException here, before anything else is
        /// registered or started.
        /// </summary>
        public static void Start(ServiceType serviceType, Action addAdditionalConfiguration = null)
        {
            Trace.LogEnter("ServiceHelper", "Start");
            ConfigurationHelper configurationHelper = ConfigurationHelper.BuildWithDefaultTimeout(serviceType);
            // The helper is registered before the callback and the later steps, so any of them can
            // resolve it from ObjectFactory.
            Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.RegisterInstance<ConfigurationHelper>(configurationHelper);
            if (addAdditionalConfiguration != null)
                addAdditionalConfiguration();

            Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.RegisterInstance<Authentication.EMSLicenseInfoRetriever>(new Impl.Authentication.EMSLicenseInfoRetriever());
            Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.RegisterInstance<Authentication.ClientSessionTracker>(new Impl.Authentication.ClientSessionTracker());

            Zentevik.GALNENIA.SpeechExec.Common.Utility.BackgroundPurgeHelper.Initialize();
            BackEndHelper.I.Initialize(configurationHelper.BackEndServerName, configurationHelper.BackEndServerPort, new EMS.Impl.Controllers.BackEnd.EMSTempRootHistoryPathStrategy());
            CacheManagement.DictationCacheManager.I.StartAddDictationsToCache(true);

            // This runs last, and failures inside it are only logged, so analytics can never stop
            // a service that has already started.
            InitializeTelemetryAndTrackStartEvent(serviceType);
        }

        private static void InitializeTelemetryAndTrackStartEvent(ServiceType serviceType)
        {
            try
            {
                Trace.Log("Initializing application analytics");
                // SEERoot is read again straight from app settings, without the validation
                // ConfigurationHelper applies.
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
                        // Other service types throw here, and the catch below turns that into a
                        // logged error, so no analytics start for them.
                        throw new Exception(string.Format("Unknown ServiceType: {0}", serviceType));
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }
        /// <summary>
        /// Undoes Start in roughly the same order. The cache manager started in Start is not
        /// stopped here.
        /// </summary>
        public static void Stop(Action removeAdditionalConfiguration = null)
        {
            Trace.LogEnter("ServiceHelper", "Stop");
            Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.UnregisterInstance(typeof(ConfigurationHelper));
            if (removeAdditionalConfiguration != null)
                removeAdditionalConfiguration();

            Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.UnregisterInstance(typeof(Authentication.EMSLicenseInfoRetriever));
            Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.UnregisterInstance(typeof(Authentication.ClientSessionTracker));
            Zentevik.GALNENIA.SpeechExec.Common.Utility.BackgroundPurgeHelper.Deinitialize();

            BackEndHelper.I.DeInitialize();

            // Flush telemetry and wait for a while.
            SEETelemetry.FlushTelemetryInTaskSafe();
            // The flush task may be null, hence the null check. Shutdown waits at most 10 seconds
            // and then goes on even if the flush has not finished.
            SEETelemetry.TelemetryFlushingTask?.Wait(TimeSpan.FromSeconds(10));
        }
    }
}
