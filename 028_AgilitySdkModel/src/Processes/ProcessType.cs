using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Common;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Numeric process-type value sent on the wire. Its members come from BaseEnum.
    /// </summary>
    [DataContract(Name = "ProcessType", Namespace = Constants.Namespace)]
    public class ProcessType : BaseEnum, ICoreModelConvertible<Server.Core.Model.Enumerations.ProcessType>
    {
        public ProcessType() { }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Plain cast of Value to the core enum. C# does not check enum casts, so a number with no
        /// named member passes through unchanged.
        /// </summary>
        public  Server.Core.Model.Enumerations.ProcessType ConvertToCoreModel()
        {
            return (Server.Core.Model.Enumerations.ProcessType)this.Value;
        }

        public void ConvertFromCoreModel(Server.Core.Model.Enumerations.ProcessType coreModelObject)
        {
            this.Value = (short)coreModelObject;
            // FormattedAsText is filled only in this direction. ConvertToCoreModel reads Value
            // alone.
            FormattedAsText = Server.Core.Model.EnumDescriptor.GetDescription(coreModelObject);
        }
        
    }
}
