/*
 * Wraps the core LogOnProtocol enumeration in a data-contract class. The class holds the numeric
 * code in Value and a readable description in FormattedAsText.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;

using DalsaTix.Core.Model.Enumerations;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility LogOnProtocol enumeration
    /// </summary>
    [DataContract(Name = "LogOnProtocol", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LogOnProtocol : BaseEnum, ICoreModelConvertible<DalsaTix.Core.Model.Enumerations.LogOnProtocol>
    {
        public DalsaTix.Core.Model.Enumerations.LogOnProtocol ConvertToCoreModel()
        {
            // Only Value is used here. FormattedAsText plays no part in converting back to the
            // core enum.
            return (DalsaTix.Core.Model.Enumerations.LogOnProtocol)this.Value;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Enumerations.LogOnProtocol coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Value = (Int16)coreModelObject;
            // The description is worked out from the same enum value, so the text matches the code
            // just stored in Value.
            this.FormattedAsText = EnumDescriptor.GetDescription(coreModelObject);
        }
    }
}
