using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

using CoreModel = DalsaTix.Core.Model.Enumerations;
using SdkModel = Agility.Sdk.Model;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Defines the available status properties for an activity.
    /// </summary>
    [DataContract(Name = "ActivityStatus", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityStatus : BaseEnum, ICoreModelConvertible<CoreModel.LiveActivityStatus>
    {
        #region ICoreModelConvertible<CoreModel.LiveActivityStatus> Members

        /// <summary>
        /// Converts to a core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public CoreModel.LiveActivityStatus ConvertToCoreModel()
        {
            // Value is taken as the enum's number directly. A number that names no member still
            // converts.
            return (CoreModel.LiveActivityStatus) this.Value;
        }

        /// <summary>
        /// Converts from a core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert.</param>
        public void ConvertFromCoreModel(CoreModel.LiveActivityStatus coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The number and its readable description are set together, so clients get display
            // text that matches Value.
            this.Value = (short) coreModelObject;
            this.FormattedAsText = DalsaTix.Core.Model.EnumDescriptor.GetDescription(coreModelObject);
        }

        #endregion
    }
}
