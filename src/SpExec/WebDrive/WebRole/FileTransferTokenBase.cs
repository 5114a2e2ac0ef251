/*
 * Abstract data contract base giving every transfer token a serialized TransferId.
 */
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole
{
    [DataContract]
    public abstract class FileTransferTokenBase
    {
        [DataMember]
        public string TransferId { get; set; }
    }
}
