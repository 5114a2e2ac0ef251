/*
 * Data contract pairing a folder list with a Guid version for that configuration.
 */
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    [DataContract]
    public class FolderConfiguration
    {
        [DataMember]
        public Guid Version { get; set; }

        [DataMember]
        public WebDriveFolder[] Folders { get; set; }
    }
}
