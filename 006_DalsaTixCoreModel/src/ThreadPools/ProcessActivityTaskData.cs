/*
 * Bundles a live activity, a creator resource identity and digital assistant rule data for a
 * worker task. The constructor and the OnDeserializing hook both run Initialize, which creates new
 * LiveActivity and ResourceIdentity objects, so those two are non-null even when a data-contract
 * payload omits them. DigitalAssistantRuleData gets no value from Initialize, so it stays null
 * unless assigned or read from the payload.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.BusinessRules;

namespace DalsaTix.Core.Model.ThreadPools
{
    [DataContract]
    public class ProcessActivityTaskData
    {
        private LiveActivity liveActivity;
        private ResourceIdentity creator;
        private DigitalAssistantRuleData digitalAssistantRuleData;
        public ProcessActivityTaskData()
        {
            Initialize();
        }

        [DataMember]
        public LiveActivity LiveActivity
        {
            get { return liveActivity; }
            set { liveActivity = value; }
        }

        [DataMember]
        public ResourceIdentity Creator
        {
            get { return creator; }
            set { creator = value; }
        }

        [DataMember]
        public DigitalAssistantRuleData DigitalAssistantRuleData
        {
            get { return digitalAssistantRuleData; }
            set { digitalAssistantRuleData = value; }
        }

        private void Initialize()
        {
            this.liveActivity = new LiveActivity();
            this.creator = new ResourceIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
