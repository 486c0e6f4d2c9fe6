/*
 * Records when the logged-on user task and the document volume task last ran. Both timestamps
 * start at DateTime.MinValue, and the OnDeserializing hook resets them to it before data-contract
 * members are read. A payload missing either member therefore yields MinValue, which compares
 * earlier than any real run time.
 */
using System;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class ManagementConsoleTaskData
    {
        private DateTime lastRunForLoggedOnUsers;
        private DateTime lastRunForDocumentVolume;
        public ManagementConsoleTaskData() { Initialize(); }

        [DataMember]
        public DateTime LastRunForLoggedOnUsers
        {
            get { return lastRunForLoggedOnUsers; }
            set { lastRunForLoggedOnUsers = value; }
        }
        [DataMember]
        public DateTime LastRunForDocumentVolume
        {
            get { return lastRunForDocumentVolume; }
            set { lastRunForDocumentVolume = value; }
        }
        private void Initialize()
        {
            LastRunForDocumentVolume = DateTime.MinValue;
            LastRunForLoggedOnUsers = DateTime.MinValue;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
