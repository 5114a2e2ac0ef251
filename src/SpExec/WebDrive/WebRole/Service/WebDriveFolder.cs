/*
 * Extends a user folder with ownership data: whether it is owned by me, plus the other owner's
 * name and a type from that owner.
 */
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    [DataContract]
    public class WebDriveFolder : UserFolder
    {
        [DataMember]
        public String OtherOwnerName { get; set; }

        [DataMember]
        public Int32 FolderTypeByOther { get; set; }

        [DataMember]
        public Boolean IsOwnedByMe { get; set; }
    }
}
