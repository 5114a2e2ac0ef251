/*
 * Data contract with two flags: transcription service enabled and multi-speaker transcription
 * enabled.
 */
using System.Runtime.Serialization;

namespace SpExec.WebDrive.WebRole.Service
{
    [DataContract]
    public class TranscriptionServiceAccountSettingsContext
    {
        [DataMember]
        public bool IsTranscriptionServiceEnabled { get; set; }

        [DataMember]
        public bool IsMultiSpeakerTranscriptionEnabled { get; set; }
    }
}
