/*
 * Data contract holding a display name and a link value for help.
 */
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    [DataContract]
    public class HelpReference
    {
        [DataMember]
        public string DisplayedName { get; set; }

        [DataMember]
        public string LinkValue { get; set; }
    }
}
