/*
 * Carries an integration event's identity, an event source id and an event name, as a WCF data
 * contract and converts it to and from the core model type with the same name. Both conversions
 * copy the two strings directly, and only the inbound one checks its argument.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Integration;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration
{
    /// <summary>
    /// The contract name and namespace must match what peers expect, or deserialization stops
    /// recognizing the element.
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "IntegrationEventIdentity2")]
    public class IntegrationEventIdentity2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.IntegrationEventIdentity2>
    {
        #region ctor
		
        public IntegrationEventIdentity2(){ }
        #endregion ctor
		
		#region DataMember
        /// <summary>
        /// With IsRequired false, an absent element leaves the property null instead of failing
        /// deserialization.
        /// </summary>
        [DataMember(Name = "EventSourceId", Order = 1, IsRequired = false)]
        public String EventSourceId { get; set; }

        [DataMember(Name = "EventName", Order = 2, IsRequired = false)]
        public String EventName { get; set; }
		
        #endregion DataMember
		
		#region IExtensibleDataObject
		
        /// <summary>
        /// Keeps members not known to this contract, so a round trip preserves them.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }
		
	    #endregion IExtensibleDataObject
		
		#region public methods
        public DalsaTix.Core.Model.Integration.IntegrationEventIdentity2 ConvertToCoreModel()
        {
            // A new core object is built on each call. Null strings pass through unchanged, and
            // ExtensionData is not carried over.
            return new DalsaTix.Core.Model.Integration.IntegrationEventIdentity2
            {
                EventName = this.EventName,
                EventSourceId = this.EventSourceId
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.IntegrationEventIdentity2 coreModelObject)
        {
            // This check rejects a null argument before any field is read, so a partial copy
            // cannot happen.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.EventName = coreModelObject.EventName;
            this.EventSourceId = coreModelObject.EventSourceId;
        }
		#endregion public methods
    }
}
