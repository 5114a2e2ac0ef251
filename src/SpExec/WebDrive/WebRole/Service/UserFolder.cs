/*
 * Data contract identifying a folder by Guid and an integer folder type.
 */
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    [DataContract]
    public class UserFolder
    {
        [DataMember]
        public Guid FolderId { get; set; }

        [DataMember]
        public int FolderType { get; set; }
    }
}
