/*
 * Authenticates a mobile-service user and returns one fixed subscription that points at the
 * configured regional service. The user name is cleaned first, and that cleaned form drives the
 * lookup of login settings, authentication and telemetry. Telemetry failures are logged and
 * ignored. Any other exception is logged and rethrown as a fault built by BrokerErrorHelper.
 */
using System;
using System.ServiceModel;
using EMS.Impl.Authentication;
using EMS.Impl.Helpers;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using SELive.SELiveBroker.Service;
using SpeechExec.Analytics;
using NotInCore = Zentevik.GALNENIA.SpeechExec;

namespace EMS.Impl.Broker
{
    /// <summary>
    /// AddressFilterMode.Any makes WCF dispatch messages whatever their To address, so requests
    /// arriving under another host name still reach the service.
    /// </summary>
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any)]
    public class SELiveBroker : ISELiveBroker
    {
        public SubscriptionListContext GetAssociatedSubscriptionList(
            string email,
            string password,
            int role,
            string clientVersion)
        {
            // The password is kept out of the trace. Role and clientVersion are only logged and
            // play no other part.
            NotInCore.Trace.LogEnter(nameof(SELiveBroker), nameof(GetAssociatedSubscriptionList),
                "email: {0}, role: {1}, clientVersion: {2}",
                email, role, clientVersion
            );

            try
            {
                string cleanUserName = new UserNameCleaner().CleanUserName(email);

                LoginSettings loginSettings = new EMSSEERootSettingsRetriever(ObjectFactory.GetInstance<ConfigurationHelper>().SEERoot, cleanUserName).GetLoginSettings();

                new UserValidator(cleanUserName, password).AuthenticateUser(loginSettings);

                // This try is nested so that a telemetry error cannot fail an already
                // authenticated login.
                try
                {
                    SEETelemetry.TrackEvent(SEETelemetryConstants.SEETelemetryEvent_UserLogin,
                        ("domain/user",
                            TelemetryHelper.GetDomainUserNameForTelemetry(GetDomainName(), cleanUserName)));
                }
                catch (Exception ex)
                {
                    NotInCore.Trace.LogError(ex);
                }
                
                SubscriptionListContext result = new SubscriptionListContext();
                // The list always holds exactly this one entry, with id 0, region 1, not
                // suspended, and values taken from configuration and constants.
                result.AssociatedSubscriptions = new SubscriptionContext[]
                {
                    new SubscriptionContext()
                    {
                        SubscriptionName = StringConstants.SUBSCRIPTION_NAME,
                        RegionalServiceBaseUrl = ConfigurationHelper.GetBaseURL(EMSUrlType.RegionalService), 
                        SubscriptionId = 0, 
                        RegionId = 1, 
                        IsSuspended = false, 
                        SessionInfo = StringConstants.SESSION_INFO_32,
                    }
                };
                return result;
            }
            catch (Exception ex)
            {
                NotInCore.Trace.LogError(ex);
                // Authentication errors also end here, so the caller gets the helper's fault
                // rather than a raw exception.
                throw BrokerErrorHelper.CreateFaultForException(ex);
            }
        }

        /// <summary>
        /// Returns the domain of the service process's account, not the caller's. Returns an empty
        /// string if reading it throws.
        /// </summary>
        private string GetDomainName()
        {
            NotInCore.Trace.LogEnter(nameof(SELiveBroker), nameof(GetDomainName));

            string domainName = string.Empty;

            try
            {
                domainName = Environment.UserDomainName;
            }
            catch (Exception exception)
            {
                NotInCore.Trace.LogError(exception);
            }

            return domainName;
        }
    }
}
