/*
 * Data contract with a settings version Guid and the nested folder configuration.
 */
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    [DataContract]
    public class UserSettingsContext
    {
        [DataMember]
        public Guid Version { get; set; }

        [DataMember]
        public FolderConfiguration FolderConfiguration { get; set; }
    }
}
