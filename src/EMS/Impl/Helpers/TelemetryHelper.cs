/*
 * Hashes "domain/user" as UTF-8 with SHA-256 and Base64-encodes the result, giving a 44-character
 * string that does not contain the names in plain form.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;
using System;
using System.Security.Cryptography;
using System.Text;

namespace EMS.Impl.Helpers
{
    public class TelemetryHelper
    {
        public static string GetDomainUserNameForTelemetry(string domainName, string userName)
        {
            Trace.LogEnter("TelemetryHelper", "GetDomainUserNameForTelemetry");
            using (var sha256 = SHA256.Create())
            {
                return Convert.ToBase64String(sha256.ComputeHash(Encoding.UTF8.GetBytes(domainName + "/" + userName)));
            }
        }
    }
}
