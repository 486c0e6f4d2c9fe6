/*
 * Describes a target device by its user agent string and device type for the service contract,
 * with a collection type for lists of such settings.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ComponentModel.DataAnnotations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Common;
    using Agility.Common.Validation;
    using Cm = DalsaTix.Core.Model;
    
    [DataContract(Name = "DeviceSetting", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public partial class DeviceSetting : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.DeviceSetting>
    {
        /// <summary>
        /// With IsRequired=false, a message that omits this member still deserializes and leaves
        /// the property null.
        /// </summary>
        [DataMember(Name = "UserAgentString", IsRequired = false, Order = 1)]
        public string UserAgentString { get; set; }

        /// <summary>
        /// The higher Order value places this member after UserAgentString when the contract is
        /// serialized.
        /// </summary>
        [DataMember(Name = "DeviceType", IsRequired = false, Order = 2)]
        public FormTargetDevice DeviceType { get; set; }

        /// <summary>
        /// Keeps members the contract does not declare, so they are written back out when the
        /// object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DeviceSetting> Members

        public Cm.Server.DeviceSetting ConvertToCoreModel()
        {
            Cm.Server.DeviceSetting local_cm = new Cm.Server.DeviceSetting();

            return local_cm;
        }

        public void ConvertFromCoreModel(Cm.Server.DeviceSetting coreModelObject)
        {
        }

        #endregion
    }

    [CollectionDataContract(Name = "DeviceSettingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public partial class DeviceSettingCollection : BaseCollection<DeviceSetting, Cm.Server.DeviceSetting>
    {
    }
}
