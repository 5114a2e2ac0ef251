// Stand-in for the maker's licence server client (Zentevik.GALNENIA.SpeechExec.Enterprise.LicenseClient),
// which can't be had. It calls no address and always refuses: no user holds a licence.
using Zentevik.GALNENIA.SpeechExec.Core.Threading;

namespace Zentevik.GALNENIA.SpeechExec.Enterprise.LicenseClient
{
    public class EMSLicenseInfo
    {
        public string[] CurrentUserList { get; set; }
    }

    public class MobileServiceLicenseClient
    {
        public MobileServiceLicenseClient(string licenseServerAddress, int licenseServerPort, ITaskHelperTaskTimeoutProvider timeoutProvider)
        {
        }

        public EMSLicenseInfo GetEMSLicenseInfo()
        {
            return new EMSLicenseInfo { CurrentUserList = new string[0] };
        }
    }
}
