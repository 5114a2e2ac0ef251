/*
 * Decides license-based access by asking a retriever from the object factory whether the user name
 * holds a license. The password is unused, and failures are logged and rethrown.
 */
using System;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace EMS.Impl.Authentication
{
    internal interface IEMSLicenseValidator: IUserValidator
    {
    }

    class EMSLicenseValidator : IEMSLicenseValidator
    {
        public bool CanUserAccessEMS(string userName, string password)
        {
            Trace.LogEnter("EMSLicenseValidator", "CanUserAccessEMS", "userName: {0}", userName);
            try
            {
                return ObjectFactory.GetInstance<EMSLicenseInfoRetriever>().HasUserLicense(userName);
            }
            catch (Exception ex)
            {
                Trace.LogDebug("***** Exception in CanUserAccessEMS:");
                Trace.LogError(ex);
                // A bare throw keeps the original stack trace, and no false result is returned in
                // its place.
                throw;
            }
        }
    }
}
