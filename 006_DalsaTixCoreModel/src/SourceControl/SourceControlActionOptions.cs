/*
 * Data contract describing one source-control action: its type, working folder, associated-item
 * flags and nested check-in options. Both the constructor and the OnDeserializing hook call
 * Initialize to create CheckinOptions, because DataContractSerializer does not run constructors.
 * As a result, a payload that omits that member still yields a non-null CheckinOptions.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.SourceControl
{
    [DataContract]
    public class SourceControlActionOptions
    {
        [DataMember]
        public string WorkingFolder { get; set; }
        [DataMember]
        public bool GetAssociatedItems { get; set; }
        [DataMember]
        public CheckinOptions CheckinOptions { get; set; }
        [DataMember]
        public SourceControlActionType ActionType { get; set; }
        [DataMember]
        public bool CheckoutAssociatedItems { get; set; }

        public SourceControlActionOptions()
        {
            Initialize();
        }

        private void Initialize()
        {
            this.CheckinOptions = new CheckinOptions();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
