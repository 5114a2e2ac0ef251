using System.Runtime.Serialization;


namespace SpExec.WebDrive.WebRole.Service
{
    /// <summary>
    /// Only both null (delete) or both set (upload) are valid pairs; this contract itself does not
    /// check the pairing.
    /// </summary>
    [DataContract]
    public class WebDriveFileClientStatusForUpload
    {
        /// <summary>
        /// Caution: In case when this is concenrned to local file, two null values
        /// are recongized: null which means there was no file on local system, and
        /// null deferenced, which means no local modifications. In case of server
        /// files only null is applicable, which means no files were found on the
        /// server. If both current (local) and original (server) are null, that
        /// means Delete operation is requested, that is there was an original
        /// file on the server, which was delete on the client, and we need to
        /// delete it on the server. If both are non-null, it means classic
        /// Upload operation. No other combinations are valid.
        /// </summary>
        [DataMember]
        public WebDriveFileInfoWithHash OriginalFile { get; set; }

        /// <summary>
        /// CurrentFile describes the local file and OriginalFile the server one, as the note above
        /// explains.
        /// </summary>
        [DataMember]
        public WebDriveFileInfoWithHash CurrentFile { get; set; }
    }
}
