/*
 * Holds a core job status as the short number of its enum member plus that member's description.
 * JobInfo fills one from a job summary, and ConvertToCoreModel rebuilds the enum from the number.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobStatus : BaseEnum, ICoreModelConvertible<DalsaTix.Core.Model.Enumerations.JobStatus>
    {
        public JobStatus()
        {

        }

        public ExtensionDataObject ExtensionData
        { get; set; }

        public DalsaTix.Core.Model.Enumerations.JobStatus ConvertToCoreModel()
        {
            return (DalsaTix.Core.Model.Enumerations.JobStatus)Value;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Enumerations.JobStatus coreModelObject)
        {
            // For example, a member whose underlying value is 2 is stored as Value 2, and
            // converting back yields that member again.
            Value = (short)coreModelObject;
            FormattedAsText = DalsaTix.Core.Model.EnumDescriptor.GetDescription(coreModelObject);
        }
    }
}
