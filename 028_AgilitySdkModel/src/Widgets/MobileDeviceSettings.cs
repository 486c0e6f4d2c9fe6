/*
 * Maps mobile device settings between the data contract and the core model, but carries no data of
 * its own. ConvertToCoreModel returns a new, empty core object, and ConvertFromCoreModel only
 * checks its argument.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Widgets
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MobileDeviceSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Widgets.MobileDeviceSettings>
    {
        #region Properties

        /// <summary>
        /// extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Widgets.MobileDeviceSettings> Members

        /// <summary>
        /// converts to core model
        /// </summary>
        public DalsaTix.Core.Model.Widgets.MobileDeviceSettings ConvertToCoreModel()
        {
            // No state is copied, so the core object holds only what its own constructor sets.
            return new DalsaTix.Core.Model.Widgets.MobileDeviceSettings();
        }

        /// <summary>
        /// converts from core model
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Widgets.MobileDeviceSettings coreModelObject)
        {
            // Only the null check runs; this object is left unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        }

        #endregion
    }
}
