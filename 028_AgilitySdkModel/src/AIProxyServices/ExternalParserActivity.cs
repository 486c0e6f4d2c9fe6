using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using CoreEnums = DalsaTix.Core.Model.Enumerations;
using CoreModel = DalsaTix.Core.Model.Activities;
using SdkModel = Agility.Sdk.Model;

namespace Agility.Sdk.Model.AIProxyServices
{
    /// <summary>
    /// Defines an urlproxy service.
    /// </summary>
    [DataContract(Name = "AIProxyService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIProxyService : IExtensibleDataObject,
                                  ICoreModelConvertible<DalsaTix.Core.Model.AIProxyServices.AIProxyService>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the AIProxyService class.
        /// </summary>
        public AIProxyService()
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        [DataMember(Name = "URL", IsRequired = false, Order = 0)]
        public string URL { get; set; }

        /// <summary>
        /// Gets or sets the Region.
        /// </summary>
        [DataMember(Name = "Region", IsRequired = false, Order = 1)]
        public string Region { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.AIProxyServices.AIProxyService> Members

        /// <summary>
        /// Converts the type to a core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public DalsaTix.Core.Model.AIProxyServices.AIProxyService ConvertToCoreModel()
        {
            // Builds a new core object on every call and copies both strings as they are. A null
            // URL or Region stays null, because neither member is required on the wire.
            return new DalsaTix.Core.Model.AIProxyServices.AIProxyService
            {
                URL = this.URL,
                Region = this.Region
            };
        }

        /// <summary>
        /// Converts from a core model object to this type.
        /// </summary>
        /// <param name="coreModelObject">A core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.AIProxyServices.AIProxyService coreModelObject)
        {
            // Throws before any property is touched, so a null argument leaves this instance
            // unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both values are overwritten, even with null, so this instance ends up mirroring the
            // core object rather than merging with it.
            this.URL = coreModelObject.URL;
            this.Region = coreModelObject.Region;
        }

        #endregion
    }

    /// <summary>
    /// Represents a collection of Proxies
    /// </summary>
    [CollectionDataContract(Name = "AIProxyServiceCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIProxyServiceCollection : BaseCollection<AIProxyService, DalsaTix.Core.Model.AIProxyServices.AIProxyService>
    {
        /// <summary>
        /// Initializes a new instance of the AIProxyServiceCollection class.
        /// </summary>
        public AIProxyServiceCollection()
        {
        }
    }
}
