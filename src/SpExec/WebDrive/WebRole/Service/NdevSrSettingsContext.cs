/*
 * Data contract with an enable flag and the supported and preferred language codes, each held as
 * one string.
 */
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    [DataContract]
    public class NdevSrSettingsContext
    {
        [DataMember]
        public bool IsNdevSrEnabled { get; set; }

        [DataMember]
        public string SupportedNdevLanguageCodes { get; set; }

        [DataMember]
        public string PreferredNdevLanguageCodes { get; set; }
    }
}
