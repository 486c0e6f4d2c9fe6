using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ServerCoreModel = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// JobCountFilter
    /// </summary>
    [DataContract(Name = "JobCountFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobCountFilter : IExtensibleDataObject, ICoreModelConvertible<ServerCoreModel.JobCountFilter>
    {     
        /// <summary>
        /// FutureExtension
        /// </summary>
        [DataMember]
        public short JobStatusFilter { get; set; }

        /// <summary>
        /// FutureExtension
        /// </summary>
        [DataMember]
        public short JobTypeFilter { get; set; }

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
        /// <returns>JobCountFilter</returns>
        public ServerCoreModel.JobCountFilter ConvertToCoreModel()
        {
            // Both filters are copied as raw shorts with no enum mapping, unlike the other job
            // filters.
            return new ServerCoreModel.JobCountFilter
            {
                JobStatusFilter = JobStatusFilter,
                JobTypeFilter = JobTypeFilter
            };
        }

        /// <summary>
        /// Converts the Server App Core model into Proxy data contract
        /// </summary>
        /// <param name="coreModelObject">JobCountFilter</param>
        /// <returns>JobCountFilter</returns>
        public void ConvertFromCoreModel(ServerCoreModel.JobCountFilter coreModelObject)
        {
            // The two filter values are copied straight across; apart from the null check on the
            // argument, nothing is validated.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            JobStatusFilter = coreModelObject.JobStatusFilter;
            JobTypeFilter = coreModelObject.JobTypeFilter;
        }
    }
}
