/*
 * Carries a core job history status across the service boundary as a number plus text. Converting
 * from the core enum records both its numeric value and its description, and converting back casts
 * the number alone.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobHistoryStatus : BaseEnum, ICoreModelConvertible<DalsaTix.Core.Model.Enumerations.JobHistoryStatus>
    {
        public JobHistoryStatus()
        {

        }

        public ExtensionDataObject ExtensionData
        { get; set; }

        public DalsaTix.Core.Model.Enumerations.JobHistoryStatus ConvertToCoreModel()
        {
            return (DalsaTix.Core.Model.Enumerations.JobHistoryStatus)Value;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Enumerations.JobHistoryStatus coreModelObject)
        {
            Value = (short)coreModelObject;
            // The text is for display only; ConvertToCoreModel reads Value and ignores it.
            FormattedAsText = DalsaTix.Core.Model.EnumDescriptor.GetDescription(coreModelObject);
        }
    }
}
