/*
 * Base data contract naming a file and its hierarchy, shared by hashed file info and upload
 * results.
 */
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    [DataContract]
    public class WebDriveFileInfoBase
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Hierarchy { get; set; }
    }
}
