using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Wraps the server's job type as a short value plus display text.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobType : BaseEnum, ICoreModelConvertible<Server.Core.Model.Enumerations.JobType>
    {
        public JobType()
        {

        }

        public ExtensionDataObject ExtensionData
        { get; set; }

        public Server.Core.Model.Enumerations.JobType ConvertToCoreModel()
        {
            // Cast directly; values with no enum member are not rejected.
            return (Server.Core.Model.Enumerations.JobType)Value;
        }

        public void ConvertFromCoreModel(Server.Core.Model.Enumerations.JobType coreModelObject)
        {
            Value = (short)coreModelObject;
            // Display text comes from the enum description.
            FormattedAsText = Server.Core.Model.EnumDescriptor.GetDescription(coreModelObject);
        }
    }
}
