/*
 * Validates a user name and password by building an ADFunctionality from the configured AD group
 * names on every call and returning its ValidateCredentials result unchanged, with no other check.
 */
using EMS.Impl.Helpers;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.Enterprise.ADSync.Common;

namespace EMS.Impl.Authentication
{
    internal class ADUserAuthenticator : IDomainAuthenticator, IUserValidator
    {
        public bool CanUserAccessEMS(string userName, string password)
        {
            Trace.LogEnter(GetType().Name, nameof(CanUserAccessEMS), "userName: {0}", userName);

            var configurationHelper = ObjectFactory.GetInstance<ConfigurationHelper>();
            var adGroups = configurationHelper.GetADGroupNames();
            var adFunctionality = new ADFunctionality(adGroups);

            return adFunctionality.ValidateCredentials(userName, password);
        }
    }
}
