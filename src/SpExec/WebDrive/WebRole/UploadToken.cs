/*
 * Upload token adding nothing to the base TransferId. Its type alone sets it apart.
 */
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole
{
    [DataContract]
    public class UploadToken : FileTransferTokenBase
    {
    }
}
