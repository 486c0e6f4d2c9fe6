/*
 * Wraps a single retry count for caching and moves it between this serializable shape and the core
 * CacheSettings by plain copies in both directions.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// Cache settings entity
    /// </summary>
    [DataContract(Name = "CacheSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CacheSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.CacheSettings>
    {
        /// <summary>
        /// Count of an item retries to cache
        /// </summary>
        [DataMember(Name = "AutoRetryCount", Order = 1, IsRequired = false)]
        public short AutoRetryCount { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Server.CacheSettings ConvertToCoreModel()
        {
            // The count is copied as is; a payload that omits AutoRetryCount deserializes as 0,
            // and 0 is then what the core object receives.
            return new DalsaTix.Core.Model.Server.CacheSettings
            {
                AutoRetryCount = this.AutoRetryCount
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.CacheSettings coreModelObject)
        {
            // The argument is checked by ArgumentValidator before the count is copied.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.AutoRetryCount = coreModelObject.AutoRetryCount;
        }
    }
}
