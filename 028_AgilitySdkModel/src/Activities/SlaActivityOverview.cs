/*
 * Carries ten counters: individual and combined activity counts for each of SLA statuses 1 to 5.
 * ConvertToCoreModel and ConvertFromCoreModel copy every counter one to one between this
 * data-contract type and its core counterpart, with no validation or derivation. DataMember Order
 * values fix the serialized element order, individual counts 1 to 5 first and combined counts 6 to
 * 10 after. Because the type implements IExtensibleDataObject, the data contract serializer keeps
 * any elements it does not recognise in ExtensionData and writes them back when the object is
 * serialized again.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreSlaActivityOverview = DalsaTix.Core.Model.Activities.SlaActivityOverview;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Contains the SlaActivityOverview properties
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SlaActivityOverview : IExtensibleDataObject, ICoreModelConvertible<CoreSlaActivityOverview>
    {
        /// <summary>
        /// IndividualActivityCount in SLA status 1
        /// </summary>
        [DataMember(Name = "SlaStatus1IndividualActivityCount", Order = 1, IsRequired = false)]
        public int SlaStatus1IndividualActivityCount { get; set; }

        /// <summary>
        /// IndividualActivityCount in SLA status 2
        /// </summary>
        [DataMember(Name = "SlaStatus2IndividualActivityCount", Order = 2, IsRequired = false)]
        public int SlaStatus2IndividualActivityCount { get; set; }

        /// <summary>
        /// IndividualActivityCount in SLA status 3
        /// </summary>
        [DataMember(Name = "SlaStatus3IndividualActivityCount", Order = 3, IsRequired = false)]
        public int SlaStatus3IndividualActivityCount { get; set; }
        
        /// <summary>
        /// IndividualActivityCount in SLA status 4
        /// </summary>
        [DataMember(Name = "SlaStatus4IndividualActivityCount", Order = 4, IsRequired = false)]
        public int SlaStatus4IndividualActivityCount { get; set; }
        
        /// <summary>
        /// IndividualActivityCount in SLA status 5
        /// </summary>
        [DataMember(Name = "SlaStatus5IndividualActivityCount", Order = 5, IsRequired = false)]
        public int SlaStatus5IndividualActivityCount { get; set; }

        /// <summary>
        /// CombinedActivityCount in SLA status 1
        /// </summary>
        [DataMember(Name = "SlaStatus1CombinedActivityCount", Order = 6, IsRequired = false)]
        public int SlaStatus1CombinedActivityCount { get; set; }
        
        /// <summary>
        /// CombinedActivityCount in SLA status 2
        /// </summary>
        [DataMember(Name = "SlaStatus2CombinedActivityCount", Order = 7, IsRequired = false)]
        public int SlaStatus2CombinedActivityCount { get; set; }
        
        /// <summary>
        /// CombinedActivityCount in SLA status 3
        /// </summary>
        [DataMember(Name = "SlaStatus3CombinedActivityCount", Order = 8, IsRequired = false)]
        public int SlaStatus3CombinedActivityCount { get; set; }
        
        /// <summary>
        /// CombinedActivityCount in SLA status 4
        /// </summary>
        [DataMember(Name = "SlaStatus4CombinedActivityCount", Order = 9, IsRequired = false)]
        public int SlaStatus4CombinedActivityCount { get; set; }
        
        /// <summary>
        /// CombinedActivityCount in SLA status 5
        /// </summary>
        [DataMember(Name = "SlaStatus5CombinedActivityCount", Order = 10, IsRequired = false)]
        public int SlaStatus5CombinedActivityCount { get; set; }
        

        /// <summary>
        /// Filled by the data contract serializer with unrecognised elements during deserialization
        /// and written back on serialization. It is not a DataMember, and neither conversion method
        /// reads or sets it. Unknown data therefore survives a serialization round trip of this
        /// object but is not carried into or out of the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts SDK objects to Core objects
        /// </summary>
        /// <returns>CoreModel object</returns>
        public CoreSlaActivityOverview ConvertToCoreModel()
        {
             // Each counter is copied as is, so negative or zero counts pass through unchanged. A
             // new core instance is built on every call, so later edits to the result do not
             // affect this object.
             return new CoreSlaActivityOverview
            {
                SlaStatus1IndividualActivityCount = SlaStatus1IndividualActivityCount,
                SlaStatus2IndividualActivityCount = SlaStatus2IndividualActivityCount,
                SlaStatus3IndividualActivityCount = SlaStatus3IndividualActivityCount,
                SlaStatus4IndividualActivityCount = SlaStatus4IndividualActivityCount,
                SlaStatus5IndividualActivityCount = SlaStatus5IndividualActivityCount,
                SlaStatus1CombinedActivityCount = SlaStatus1CombinedActivityCount,
                SlaStatus2CombinedActivityCount = SlaStatus2CombinedActivityCount,
                SlaStatus3CombinedActivityCount = SlaStatus3CombinedActivityCount,
                SlaStatus4CombinedActivityCount = SlaStatus4CombinedActivityCount,
                SlaStatus5CombinedActivityCount = SlaStatus5CombinedActivityCount,
            };
        }

        /// <summary>
        /// Convert core model properties to sdk instance
        /// </summary>
        /// <param name="coreModelObject">Core object</param>
        public void ConvertFromCoreModel(CoreSlaActivityOverview coreModelObject)
        {
            // The null check runs before any assignment, so a null argument throws and leaves
            // every counter on this instance unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The five individual counts are copied first, status 1 to 5, mirroring the order used
            // in ConvertToCoreModel.
            this.SlaStatus1IndividualActivityCount = coreModelObject.SlaStatus1IndividualActivityCount;
            this.SlaStatus2IndividualActivityCount = coreModelObject.SlaStatus2IndividualActivityCount;
            this.SlaStatus3IndividualActivityCount = coreModelObject.SlaStatus3IndividualActivityCount;
            this.SlaStatus4IndividualActivityCount = coreModelObject.SlaStatus4IndividualActivityCount;
            this.SlaStatus5IndividualActivityCount = coreModelObject.SlaStatus5IndividualActivityCount;
            // The five combined counts are copied next, status 1 to 5, completing all ten fields;
            // ExtensionData is left as it was.
            this.SlaStatus1CombinedActivityCount = coreModelObject.SlaStatus1CombinedActivityCount;
            this.SlaStatus2CombinedActivityCount = coreModelObject.SlaStatus2CombinedActivityCount;
            this.SlaStatus3CombinedActivityCount = coreModelObject.SlaStatus3CombinedActivityCount;
            this.SlaStatus4CombinedActivityCount = coreModelObject.SlaStatus4CombinedActivityCount;
            this.SlaStatus5CombinedActivityCount = coreModelObject.SlaStatus5CombinedActivityCount;
        }
    }
}
