/*
 * Holds session records of user name, device identifier and last write time in a list that the
 * tracker creates empty. The private setter stops callers from replacing the list, but they can
 * still change what it contains.
 */
using System;
using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace EMS.Impl.Authentication
{
    public class ClientSession
    {
        public string UserName { get; set; }
        public DateTime LastWriteTime { get; set; }
        public string DeviceIdentifier { get; set; }
    }

    public class ClientSessionTracker
    {
        public List<ClientSession> ClientSessions { get; private set; }

        public ClientSessionTracker()
        {
            ClientSessions = new List<ClientSession>();
        }
    }
}
