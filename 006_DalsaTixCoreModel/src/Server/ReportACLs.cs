/*
 * Data contract for one report access entry: an integer access type, a resource id and name, and a
 * mode string. Initialize resets these to 0 and empty text from both the constructor and
 * OnDeserializing, because the data contract serializer skips constructors. Members missing from a
 * payload therefore arrive as empty text, not null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in class name",
        Justification = "For Now no change in class name")]
    public class ReportACLs
    {
        public ReportACLs()
        {
            Initialize();
        }

        [DataMember]
        public int AccessType
        {
            get;
            set;
        }

        [DataMember]
        public string ResourceID
        {
            get;
            set;
        }

        [DataMember]
        public string ResourceName
        {
            get;
            set;
        }

        [DataMember]
        public string Mode
        {
            get;
            set;
        }

        private void Initialize()
        {
            AccessType = 0;
            ResourceID = string.Empty;
            ResourceName = string.Empty;
            Mode = string.Empty;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
