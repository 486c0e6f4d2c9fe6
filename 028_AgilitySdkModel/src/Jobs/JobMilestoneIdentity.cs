using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ServerCoreModel = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// JobMilestoneIdentity
    /// </summary>
    [DataContract(Name = "JobMilestoneIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobMilestoneIdentity : IExtensibleDataObject, ICoreModelConvertible<ServerCoreModel.JobMilestoneIdentity>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobMilestoneIdentity()
        {
        }
        /// <summary>
        /// Name
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the extension data bag for this class. 
        /// </summary>
        public ExtensionDataObject ExtensionData 
        {
            get;
            set;
        }

        /// <summary>
        /// Converts To CoreModel
        /// </summary>
        /// <returns></returns>
        public ServerCoreModel.JobMilestoneIdentity ConvertToCoreModel()
        {
            // Name is copied without validation, so a null or empty name passes through unchanged.
            return new ServerCoreModel.JobMilestoneIdentity
            {
                Name = Name
            };
        }

        /// <summary>
        /// Converts Core Model
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(ServerCoreModel.JobMilestoneIdentity coreModelObject)
        {
            // Only the argument itself is checked. A null Name on the core object is accepted.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Name = coreModelObject.Name;
        }
    }
}
