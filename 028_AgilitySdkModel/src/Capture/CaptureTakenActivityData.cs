using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Runtime.Serialization;
using CCM = Agility.Sdk.Model.Capture;
using coreCM = DalsaTix.Core.Model.Capture;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// The contract name differs from the class name. Clients see only CaptureActivityCompleteData,
    /// so the class can be renamed but this Name cannot change without breaking them.
    /// </summary>
    [DataContract(Name = "CaptureActivityCompleteData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureTakenActivityData : IExtensibleDataObject, ICoreModelConvertible<coreCM.CaptureTakenActivityData>
    {
        [DataMember(Name = "batchId")]
        public String BatchId { get; set; }

        /// <summary>
        /// Carried as an opaque string; nothing here parses or checks it.
        /// </summary>
        [DataMember(Name = "jsonData")]
        public String JsonData { get; set; }

        /// <summary>
        /// This field is used to allow a class decorated with the <see cref="DataContractAttribute">DataContractAttribute</see> 
        /// to forward compatible with additional data being sent from a client that has a newer schema.
        /// </summary>
        /// <value>
        /// An <see cref="ExtensionDataObject">ExtensionDataObject</see> instance.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This method converts the CaptureTakenActivityData to the CoreCaptureTakenActivityData model.
        /// </summary>
        /// <returns>
        /// A CoreCaptureTakenActivityData model is returned.
        /// </returns>
        public coreCM.CaptureTakenActivityData ConvertToCoreModel()
        {
            // Both members are copied unchanged.
            return new coreCM.CaptureTakenActivityData()
            {
                BatchId = BatchId,
                JsonData = JsonData
            };
        }
        /// <summary>
        /// This method converts the CoreCaptureTakenActivityData model to the CaptureTakenActivityData.
        /// </summary>
        /// <returns>
        /// A CaptureTakenActivityData model is returned.
        /// </returns>
        public void ConvertFromCoreModel(coreCM.CaptureTakenActivityData coreModelObject)
        {
            // Throws on a null argument before either member is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject != null)
            {
                this.BatchId = coreModelObject.BatchId;
                this.JsonData = coreModelObject.JsonData;
            }
        }
    }
}
