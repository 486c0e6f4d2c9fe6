namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Variables;

    /// <summary>
    /// What a custom service runs with: the service, its inputs and the order its outputs are
    /// returned in.
    /// </summary>
    [DataContract(Name = "CustomServiceExecutionData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomServiceExecutionData : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the custom service to run.
        /// </summary>
        [DataMember(Name = "CustomServiceIdentity", Order = 1, IsRequired = false)]
        public CustomServiceIdentity CustomServiceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the inputs of the service.
        /// </summary>
        [DataMember(Name = "Inputs", Order = 2, IsRequired = false)]
        public CustomServiceInputCollection Inputs { get; set; }

        /// <summary>
        /// Gets or sets the order the outputs are returned in.
        /// </summary>
        [DataMember(Name = "OrderOfOutputs", Order = 3, IsRequired = false)]
        public VariableIdentityCollection OrderOfOutputs { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
