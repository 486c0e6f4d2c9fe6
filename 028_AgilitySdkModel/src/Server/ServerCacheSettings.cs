using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    /// <summary>
    /// Location and type of the server cache. Plain auto-properties with no change notification and
    /// no validation of host, port or name.
    /// </summary>
    [DataContract(
        Name = "ServerCacheSettings",
        Namespace = "http://www.galtarix.com/agility/services/sdk"
        )]
    public class ServerCacheSettings : ICoreModelConvertible<DalsaTix.Core.Model.Server.ServerCacheSettings>, System.Runtime.Serialization.IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the name of the host.
        /// </summary>
        /// <value>
        /// The name of the host.
        /// </value>
        [DataMember(Name = "HostName", IsRequired = false, Order = 1)]
        public string HostName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        [DataMember(Name = "Port", IsRequired = false, Order = 2)]
        public int Port
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the cache.
        /// </summary>
        /// <value>
        /// The name of the cache.
        /// </value>
        [DataMember(Name = "CacheName", IsRequired = false, Order = 3)]
        public string CacheName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the cache.
        /// </summary>
        /// <value>
        /// The type of the cache.
        /// </value>
        [DataMember(Name = "CacheType", IsRequired = false, Order = 4)]
        public short CacheType
        {
            get;
            set;
        }

        /// <summary>
        /// <see cref="IExtensibleDataObject"/>
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to coremodel.
        /// </summary>
        /// <returns>
        /// Returns converted core model object.
        /// </returns>
        public DalsaTix.Core.Model.Server.ServerCacheSettings ConvertToCoreModel()
        {
            // Straight copy; CacheType is cast to DalsaTix.Common.CacheType without a range
            // check, and Port is passed on as given, even zero or negative.
            return new DalsaTix.Core.Model.Server.ServerCacheSettings()
            {
                HostName = this.HostName,
                Port = this.Port,
                CacheName = this.CacheName,
                CacheType = (DalsaTix.Common.CacheType)this.CacheType,
            };
        }

        /// <summary>
        /// Converts from coremodel.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ServerCacheSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Every value is overwritten, nulls included.
            this.HostName = coreModelObject.HostName;
            this.Port = coreModelObject.Port;
            this.CacheName = coreModelObject.CacheName;
            // The enum is narrowed back to short to match the wire type, so the round trip keeps a
            // value only if it fits a short.
            this.CacheType = (short)coreModelObject.CacheType;
        }
    }
}
