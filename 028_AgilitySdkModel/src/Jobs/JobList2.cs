/*
 * Extends the SDK job list with a collection of metadata field details that round-trips to the
 * core job list's MetaFieldDetails. In both directions the base conversion runs first, and this
 * class then adds or reads the metadata details.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;
using SdkJobMetaData = Agility.Sdk.Model.Jobs.MetaFieldDetails;

namespace Agility.Sdk.Model.Jobs
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobList2 : JobList
    {
        public JobList2()
        {
            JobMetaDetails = new MetaFieldDetailsCollection();
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this callback recreates the
        /// collection before members are read. When the message has no JobMetaDetails element, the
        /// collection stays empty instead of null, and ConvertToCoreModel relies on that when it
        /// enumerates it.
        /// </summary>
        [OnDeserializing]
        private void InitializeJobMetaDetailsOnDeserializing(StreamingContext context)
        {
            JobMetaDetails = new MetaFieldDetailsCollection();
        }

        [DataMember(Order = 3, IsRequired = false)]
        public MetaFieldDetailsCollection JobMetaDetails { get; set; }

        public new DalsaTix.Core.Model.Jobs.JobList ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Jobs.JobList createdCoreModel = base.ConvertToCoreModel();
            foreach (var coreModelJobMetaData in JobMetaDetails.ConvertToCoreModel())
            {
                createdCoreModel.MetaFieldDetails.Add(coreModelJobMetaData);
            }
            return createdCoreModel;
        }

        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobList coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            //If MetaFieldDetails is not null and Count is greater than 0, we will convert it to Model.
            if (coreModelObject.MetaFieldDetails != null && coreModelObject.MetaFieldDetails.Count > 0)
            {
                // Runs only for a non-empty core list; otherwise JobMetaDetails keeps its current
                // contents.
                JobMetaDetails.ConvertFromCoreModel(coreModelObject.MetaFieldDetails);
            }
        }
    }
}
