namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A request sent by the Beacon monitor: its payload, the one-use token that guards against
    /// replays, and whether the core may create designer sessions while handling it.
    /// </summary>
    /// <typeparam name="T">The type of the payload.</typeparam>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BeaconData<T>
    {
        [DataMember]
        public T Data { get; set; }

        [DataMember]
        public string RequestToken { get; set; }

        [DataMember]
        public bool DisallowDesignerSession { get; set; }
    }

    /// <summary>
    /// The activity that the Beacon monitor asks to cancel, with the session to cancel it in.
    /// </summary>
    [DataContract(Name = "BeaconActivitySummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BeaconActivitySummary
    {
        [DataMember]
        public string SessionId { get; set; }

        [DataMember]
        public Agility.Sdk.Model.Activities.JobActivityIdentity JobActivityIdentity { get; set; }
    }

    /// <summary>
    /// The batch that the Beacon monitor asks to unload, with its session, data and state.
    /// </summary>
    [DataContract(Name = "BeaconBatchSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BeaconBatchSummary
    {
        [DataMember]
        public string SessionId { get; set; }

        [DataMember]
        public string BatchId { get; set; }

        [DataMember]
        public string JsonData { get; set; }

        [DataMember]
        public short SessionState { get; set; }
    }
}
