using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole
{
    /// <summary>
    /// This class is used for file upload, download and delete.
    /// The semantics when you pass transfer id (inherited from base),
    /// and when just sas container uri and blob reference will be used are
    /// different. In one case it is concrete upload, and in the other case
    /// when just the container parameters are passed delete or download is
    /// being done.
    /// </summary>
    [DataContract]
    public class FileTransferToken : FileTransferTokenBase
    {
        /// <summary>
        /// These are the container parameters; with BlobReference and no TransferId they describe a
        /// download or delete, as the summary above says.
        /// </summary>
        [DataMember]
        public string StorageAccount { get; set; }

        [DataMember]
        public string AccessSignature { get; set; }

        /// <summary>
        /// Here is relative path to the blob is passed, not full uri, because uri
        /// length might change with time, and it is preferale to put it at the end
        /// for the sake of possible use in URL
        /// </summary>
        [DataMember]
        public String BlobReference { get; set; }
    }
}
