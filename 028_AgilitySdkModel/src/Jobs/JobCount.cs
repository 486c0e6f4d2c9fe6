using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ServerCoreModel = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// FutureExtension
    /// </summary>
    [DataContract(Name = "JobCount", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobCount: IExtensibleDataObject, ICoreModelConvertible<ServerCoreModel.JobCount>
    {
        /// <summary>
        /// FutureExtension
        /// </summary>
        [DataMember(Name = "Status", Order = 1, IsRequired = false)]
        public short Status { get; set; }
        /// <summary>
        /// FutureExtension
        /// </summary>
        [DataMember(Name = "Count", Order = 2, IsRequired = false)]
        public short Count { get; set; }

        /// <summary>
        /// Gets or sets the extension data bag for this class. 
        /// </summary>
        public ExtensionDataObject ExtensionData 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Converts the Proxy data type to Server App Core data type
        /// </summary>
        /// <returns>JobCount</returns>
        public ServerCoreModel.JobCount ConvertToCoreModel()
        {
            // Status is cast straight to JobStatus, so a number with no matching member is passed
            // through as that raw number.
            return new ServerCoreModel.JobCount
            {
                Status = (DalsaTix.Core.Model.Enumerations.JobStatus)Status,
                Count = Count
            };
        }

        /// <summary>
        /// Converts the Server App Core model into Proxy data contract
        /// </summary>
        /// <param name="coreModelObject">JobCount</param>
        /// <returns>JobCount</returns>
        public void ConvertFromCoreModel(ServerCoreModel.JobCount coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Status = (short)coreModelObject.Status;
            // The core Count is narrowed to short. A count above 32767 would not keep its value.
            Count = (short)coreModelObject.Count;
        }
    }
}
