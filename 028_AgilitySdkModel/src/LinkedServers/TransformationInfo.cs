namespace Agility.Sdk.Model.LinkedServers
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// used to hold the transformation info.
    /// </summary>
    [DataContract(Name = "TransformationInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TransformationInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.LinkedServers.TransformationInfo>
    {
        /// <summary>
        /// initializes a new instance of the TransformationInfo class.
        /// </summary>
        public TransformationInfo()
        {
            // ConvertFromCoreModel fills this instance in place, and creates one when it is
            // absent.
            this.TransferBinaryInfo = new TransferBinaryInfo();
        }

        /// <summary>
        /// gets or sets information about the binaries.
        /// </summary>
        [DataMember(Name = "TransferBinaryInfo", Order = 0, IsRequired = false)]
        public TransferBinaryInfo TransferBinaryInfo
        {
            get;
            set;
        }

        /// <summary>
        /// gets or sets the data.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Required")]
        [DataMember(Name = "Data", Order = 1, IsRequired = false)]
        public byte[] Data
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the struct that contains extra data for the implementing class.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// used to convert to the core model object.
        /// </summary>
        /// <returns>the converted object.</returns>
        public DalsaTix.Core.Model.LinkedServers.TransformationInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.LinkedServers.TransformationInfo result = new DalsaTix.Core.Model.LinkedServers.TransformationInfo();

            // When the info is null, result.TransferBinaryInfo keeps whatever the core class sets
            // by default.
            if (this.TransferBinaryInfo != null)
            {
                result.TransferBinaryInfo = this.TransferBinaryInfo.ConvertToCoreModel();
            }

            // The array is assigned, not copied. Both objects then share one buffer, and a change
            // through either one shows in the other.
            result.Data = this.Data;
            return result;
        }

        /// <summary>
        /// used to convert a core model object to this object.
        /// </summary>
        /// <param name="coreModelObject">the core model object to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.LinkedServers.TransformationInfo coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null source leaves the current TransferBinaryInfo as it was rather than setting it
            // to null.
            if (coreModelObject.TransferBinaryInfo != null)
            {
                if (this.TransferBinaryInfo == null)
                {
                    this.TransferBinaryInfo = new TransferBinaryInfo();
                }

                this.TransferBinaryInfo.ConvertFromCoreModel(coreModelObject.TransferBinaryInfo);
            }

            // The same array is shared here as well, with no copy made.
            this.Data = coreModelObject.Data;
        }
    }
}
