/*
 * Carries two host names, one for the live environment and one for the dev environment, and maps
 * them to and from the core model type. ConvertToCoreModel builds a new core object from the two
 * strings. ConvertFromCoreModel rejects a null argument and then overwrites both properties on
 * this instance.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ServerModel = DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
    public class DataCenterHostNames : IExtensibleDataObject, ICoreModelConvertible<ServerModel.DataCenterHostNames>
    {
        #region IExtensibleDataObject implementation
        /// <summary>
        /// Holds incoming members that this type does not declare, so they are written back out on
        /// a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        [DataMember(Name = "LiveHostName", IsRequired = false, Order = 1)]
        public String LiveHostName { get; set; }

        [DataMember(Name = "DevHostName", IsRequired = false, Order = 2)]
        public String DevHostName { get; set; }

        public ServerModel.DataCenterHostNames ConvertToCoreModel()
        {
            return new ServerModel.DataCenterHostNames()
            {
                LiveHostName= LiveHostName,
                DevHostName = DevHostName
            };
        }
        public void ConvertFromCoreModel(ServerModel.DataCenterHostNames coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            LiveHostName = coreModelObject.LiveHostName;
            DevHostName = coreModelObject.DevHostName;
        }
    }
}
