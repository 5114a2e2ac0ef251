/*
 * Data contract describing an attachment by file name and size, with the token for transferring
 * it.
 */
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    [DataContract]
    public class AttachmentInfo
    {
        [DataMember]
        public String FileName { get; set; }

        [DataMember]
        public Int64 FileSize { get; set; }

        [DataMember]
        public FileTransferToken FileTransferToken { get; set; }
    }
}
