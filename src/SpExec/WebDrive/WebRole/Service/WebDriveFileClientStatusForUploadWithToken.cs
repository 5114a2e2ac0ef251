using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    /// <summary>
    /// This class is used in online save scenario, which is being triggered when
    /// we do Save actually or go to different profile or file while in online mode.
    /// </summary>
    [DataContract]
    public class WebDriveFileClientStatusForUploadWithToken : WebDriveFileClientStatusForUpload
    {
        /// <summary>
        /// This is newly initiated download token, which should be passed only
        /// while user is editing his own dictation, since it is only then that
        /// the envelope file is being saved in the container.
        /// </summary>
        [DataMember]
        public UploadToken UploadToken { get; set; }

        /// <summary>
        /// ChunkCount and SizeInBytes describe the upload sent with UploadToken.
        /// </summary>
        [DataMember]
        public int ChunkCount { get; set; }

        /// <summary>
        /// long, so files over 2 GB fit.
        /// </summary>
        [DataMember]
        public long SizeInBytes { get; set; }
    }
}
