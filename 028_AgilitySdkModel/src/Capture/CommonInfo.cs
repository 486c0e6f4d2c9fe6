using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Runtime.Serialization;
using CCM = Agility.Sdk.Model.Capture;
using coreCM = DalsaTix.Core.Model.Capture;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>
    ///   <paramref>
    ///   This object is not a Galtarix designated public API, and is not supported for use by anyone outside of Galtarix.
    ///   </paramref>
    /// </para>
    /// </summary>
    [DataContract(Name = "CommonInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CommonInfo : IExtensibleDataObject, ICoreModelConvertible<coreCM.CommonInfo>
    {
        /// <summary>
        /// These wire names must stay as written, including the lower-case first letters. The
        /// serializer matches members by name, so a property can be renamed but changing Name
        /// breaks existing messages. With no Order set, members are written in alphabetical order
        /// of these names.
        /// </summary>
        [DataMember(Name = "activityType")]
        public short ActivityType { get; set; }

        [DataMember(Name = "jobId")]
        public String JobId { get; set; }

        [DataMember(Name = "batchId")]
        public String BatchId { get; set; }

        [DataMember(Name = "CancelingActivity")]
        public Boolean CancelingActivity { get; set; }

        [DataMember(Name = "EmbeddedProcessCount")]
        public short EmbeddedProcessCount { get; set; }

        /// <summary>
        /// A member missing from a message keeps its default of 0, null or false.
        /// </summary>
        [DataMember(Name = "NodeId", IsRequired = false)]
        public short NodeId { get; set; }

        /// <summary>
        /// This field is used to allow a class decorated with the <see cref="DataContractAttribute">DataContractAttribute</see> 
        /// to forward compatible with additional data being sent from a client that has a newer schema.
        /// </summary>
        /// <value>
        /// An <see cref="ExtensionDataObject">ExtensionDataObject</see> instance.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This method converts the CommonInfo to the CoreCommonInfo model.
        /// </summary>
        /// <returns>
        /// A CoreCommonInfo model is returned.
        /// </returns>
        public coreCM.CommonInfo ConvertToCoreModel()
        {
            // All six members are copied one to one; nothing is converted or checked.
            return new coreCM.CommonInfo()
            {
                JobId = JobId,
                NodeId = NodeId,
                EmbeddedProcessCount = EmbeddedProcessCount,
                BatchId = BatchId,
                CancelingActivity = CancelingActivity,
                ActivityType = ActivityType
            };
        }
        /// <summary>
        /// This method converts the CoreCommonInfo model to the CommonInfo.
        /// </summary>
        /// <returns>
        /// A CommonInfo model is returned.
        /// </returns>
        public void ConvertFromCoreModel(coreCM.CommonInfo coreModelObject)
        {
            // Throws when the argument is null, so no member is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject != null)
            {
                this.JobId = coreModelObject.JobId;
                this.NodeId = coreModelObject.NodeId;
                this.EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
                this.BatchId = coreModelObject.BatchId;
                this.CancelingActivity = coreModelObject.CancelingActivity;
                this.ActivityType = coreModelObject.ActivityType;
            }
        }
    }
}
