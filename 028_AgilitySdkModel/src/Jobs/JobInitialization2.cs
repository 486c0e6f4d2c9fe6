using Agility.Common.Validation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.Variables;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Job initialization. It is used when creating non-document processes which contain a job identifier.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobInitialization2 : JobInitialization
    {
        /// <summary>
        /// Gets or sets the job identity.
        /// </summary>
        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>ProcessInitialization</returns>
        public new ProcessInitialization ConvertToCoreModel()
        {
            // The base fills the shared start settings first, and only the job identity is added
            // here.
            var core = base.ConvertToCoreModel();
            // JobIdentity is not created by any constructor, so this throws if a caller never set
            // it.
            core.JobIdentity = JobIdentity.ConvertToCoreModel();
            return core;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="System.ArgumentNullException">coreModelObject</exception>
        public new void ConvertFromCoreModel(ProcessInitialization coreModelObject)
        {
            // Throws on null before the base class reads the object.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            base.ConvertFromCoreModel(coreModelObject);

            //If JobIdentity is not null, we will convert it to Model.
            if (coreModelObject.JobIdentity != null)
            {
                // A missing JobIdentity, for example one a deserialized message left out, is
                // created on demand.
                if (JobIdentity == null)
                {
                    JobIdentity = new JobIdentity();
                }
                // With no server job identity, any JobIdentity already here is kept unchanged.
                JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            }
        }
    }
}
