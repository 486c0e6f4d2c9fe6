/*
 * Carries reporting details (station, completion mark and system-change flag) to and from the core
 * ReportingData by copying the three members one to one in each direction.
 */
namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    [DataContract(Name = "ReportingData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportingData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.ReportingData>
    {
        /// <summary>
        /// Station name
        /// </summary>
        [DataMember(Name = "Station", Order = 1, IsRequired = false)]
        public string Station { get; set; }

        [DataMember(Name = "MarkCompleted", Order = 2, IsRequired = false)]
        public bool MarkCompleted { get; set; }

        /// <summary>
        /// Defaults to true for instances created with new. With EmitDefaultValue set to false, a
        /// false value is left out of serialized output. The data-contract serializer does not run
        /// this initializer, so the missing member reads back as false and the value survives a
        /// round trip.
        /// </summary>
        [DataMember(Name="IsSystemChange", Order = 3, IsRequired = false, EmitDefaultValue = false)]
        public bool IsSystemChange { get; set; } = true;

        #region Implementation of IExtensibleDataObject


        /// <summary>
        /// Gets or sets the Serializable extension data object, used for version negotiation
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        public DalsaTix.Core.Model.Capture.ReportingData ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.ReportingData
            {
                Station = this.Station,
                MarkCompleted = this.MarkCompleted,
                IsSystemChange = this.IsSystemChange
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ReportingData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Station = coreModelObject.Station;

            this.MarkCompleted = coreModelObject.MarkCompleted;

            // Overwrites the true default with whatever the core object holds.
            this.IsSystemChange = coreModelObject.IsSystemChange;
        }
    }
}
