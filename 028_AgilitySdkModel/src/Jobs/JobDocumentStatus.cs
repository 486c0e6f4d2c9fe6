/*
 * Wraps the core job document status enumeration as a serializable SDK value: ConvertFromCoreModel
 * stores the enum's numeric value and its description text, and ConvertToCoreModel casts the
 * stored number back to the enum.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Agility.Sdk.Model.Jobs
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobDocumentStatus : BaseEnum, ICoreModelConvertible<DalsaTix.Core.Model.Enumerations.JobDocumentStatus>
    {
        public JobDocumentStatus()
        {
        }

        public ExtensionDataObject ExtensionData
        { get; set; }

        public DalsaTix.Core.Model.Enumerations.JobDocumentStatus ConvertToCoreModel()
        {
            // The cast does not check the number, so a value with no matching member gives an
            // unnamed enum value.
            return (DalsaTix.Core.Model.Enumerations.JobDocumentStatus)this.Value;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Enumerations.JobDocumentStatus coreModelObject)
        {
            this.Value = (short)coreModelObject;
            this.FormattedAsText = DalsaTix.Core.Model.EnumDescriptor.GetDescription(coreModelObject);
        }
    }
}
