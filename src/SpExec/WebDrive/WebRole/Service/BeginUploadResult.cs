using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    /// <summary>
    /// This class is used as a return value from preview manager
    /// to prepare service endpoint to send the upload token. This
    /// way debugging can be made easier, with validations performed
    /// by a method which doesn't know anything about upload token and
    /// does the initialization work which doesn't actually involve
    /// any contract for the client at all.
    /// </summary>
    [DataContract]
    public class BeginUploadResult : WebDriveFileInfoBase
    {
        /// <summary>
        /// Carries the token the client needs to start the upload; Name and Hierarchy come from the
        /// base.
        /// </summary>
        [DataMember]
        public UploadToken UploadToken { get; set; }
    }
}
