/*
 * Adds a hash byte array to file info. The debugger shows name and hierarchy.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    [DataContract]
    [DebuggerDisplay("FileName={Name}, Hierarchy={Hierarchy}")]
    public class WebDriveFileInfoWithHash : WebDriveFileInfoBase
    {
        [DataMember]
        public byte[] Hash { get; set; }
    }
}
