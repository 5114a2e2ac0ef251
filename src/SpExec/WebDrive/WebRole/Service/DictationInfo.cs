/*
 * Data contract identifying a dictation by Guid, with an integer state and an attachment flag.
 */
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    [DataContract]
    public class DictationInfo
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public int State { get; set; }

        [DataMember]
        public bool HasAttachment { get; set; }
    }
}
