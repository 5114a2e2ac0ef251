/*
 * Data contract types for the typed faults that the web service contract declares. Several carry
 * no data and signal their condition by type alone. Others carry dictation and folder ids, files
 * changed or deleted on the server, a server-side copy flag, a message, or an authentication fault
 * code.
 */
using System;
using System.Runtime.Serialization;

namespace Zentevik.GALNENIA.SpeechExec.WebRole.Service.Faults
{
    [DataContract]
    public class AuthenticationHeaderCorruptFault
    {
    }

    [DataContract]
    public class DictationChangedOnServerFault
    {
        [DataMember]
        public Guid DictationId { get; set; }
        [DataMember]
        public Guid FolderId { get; set; }
        [DataMember]
        public SpExec.WebDrive.WebRole.Service.WebDriveFileInfoWithHash[] FilesChangedOnServer { get; set; }
        [DataMember]
        public SpExec.WebDrive.WebRole.Service.WebDriveFileInfoWithHash[] FilesDeletedOnServer { get; set; }
    }

    [DataContract]
    public class DictationDeletedOnServerFault
    {
    }

    [DataContract]
    public class DictationFileAlreadyExistsFault
    {
        [DataMember]
        public bool IsServerSideCopy { get; set; }
    }

    [DataContract]
    public class DictationFileNotFoundFault
    {
    }

    [DataContract]
    public class FolderNotFoundFault
    {
    }

    [DataContract]
    public class UnexpectedFault : SpExec.WebDrive.WebRole.Service.Faults.WebDriveServerBaseFault
    {
        [DataMember]
        public string Message { get; set; }
    }

    [DataContract]
    public class UserDoesNotExistOrPasswordIsInvalidFault
    {
        /// <summary>
        /// This public constructor leaves AuthenticationFaultCode null.
        /// </summary>
        public UserDoesNotExistOrPasswordIsInvalidFault()
        {

        }
        /// <summary>
        /// Reads the member's Description attribute, so EMSLicenseAuthenticationFailed gives
        /// "AUTH_1000_SEE_EMS_USER_LICENSE_NOT_FOUND". A member without a Description falls back to
        /// its name. A value that matches no member, such as 5, makes GetField return null, so the
        /// code stays null.
        /// </summary>
        internal UserDoesNotExistOrPasswordIsInvalidFault(SELive.SELiveBroker.Service.AuthenticationErrors error)
        {
            var fi = error.GetType().GetField(error.ToString());

            if (fi != null)
            {
                var attributes = fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false) as System.ComponentModel.DescriptionAttribute[];
                AuthenticationFaultCode = (attributes != null && attributes.Length > 0) ? attributes[0].Description : error.ToString();
            }
        }

        [DataMember]
        public string AuthenticationFaultCode { get; set; }
    }

    [DataContract]
    public class UserNotFoundFault
    {
    }
}
