using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using SdkModel = Agility.Sdk.Model;
using CoreModel = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Defines the available types for an activity.
    /// </summary>
    [DataContract(Name = "ActivityType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityType : BaseEnum, ICoreModelConvertible<CoreModel.ActivityType>
    {
        #region ICoreModelConvertible<CoreModel.ActivityType> Members

        /// <summary>
        /// Converts to the core model object.
        /// </summary>
        /// <returns>The core model object.</returns>
        public CoreModel.ActivityType ConvertToCoreModel()
        {
            // Value is taken as the enum's number directly. A number that names no member still
            // converts.
            return (CoreModel.ActivityType) Value;
        }

        /// <summary>
        /// Converts from the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert to this type.</param>
        public void ConvertFromCoreModel(CoreModel.ActivityType coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The number and its readable description are set together, so FormattedAsText always
            // describes the current Value.
            Value = (short) coreModelObject;
            FormattedAsText = DalsaTix.Core.Model.EnumDescriptor.GetDescription(coreModelObject);
        }

        #endregion
    }
}
