/*
 * Maps a tenant's development environment, made up of an identity, a separate-database flag, a
 * licence set and a database version, to and from the core model. The constructor creates the
 * identity and licence objects because ConvertFromCoreModel fills those existing instances rather
 * than replacing them. Both directions skip the licences when the source value is null, while the
 * identity is converted every time.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.License;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ServerModel = DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    public class TenantDevEnvironment: IExtensibleDataObject, ICoreModelConvertible<ServerModel.TenantDevEnvironment>
    {
        /// <summary>
        /// SeparateDatabase starts false and DevelopmentDBVersion stays null until set.
        /// </summary>
        public TenantDevEnvironment()
        {
            Identity = new DevEnvironmentIdentity();
            SeparateDatabase = false;
            DevelopmentLicenses = new Agility.Sdk.Model.License.ProductLicenses();
        }

        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember(Name = "Identity", IsRequired = false, Order = 1)]
        public DevEnvironmentIdentity Identity { get; set; }

        [DataMember(Name = "SeparateDatabase", IsRequired = false, Order = 2)]
        public Boolean SeparateDatabase { get; set; }

        [DataMember(Name = "DevelopmentLicenses", IsRequired = false, Order = 2)]
        public ProductLicenses DevelopmentLicenses { get; set; }

        [DataMember]
        public String DevelopmentDBVersion { get; set; }
        public ServerModel.TenantDevEnvironment ConvertToCoreModel()
        {
            ServerModel.TenantDevEnvironment devEnvironment = new ServerModel.TenantDevEnvironment();
            devEnvironment.Identity = Identity.ConvertToCoreModel();
            devEnvironment.SeparateDatabase = SeparateDatabase;
            // A null licence set means this method never assigns DevelopmentLicenses on the core
            // object.
            if (DevelopmentLicenses != null)
            {
                devEnvironment.DevelopmentLicenses = DevelopmentLicenses.ConvertToCoreModel();
            }
            devEnvironment.DevelopmentDBVersion = DevelopmentDBVersion;
            return devEnvironment;
        }

        public void ConvertFromCoreModel(ServerModel.TenantDevEnvironment coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Fills the Identity instance made by the constructor instead of assigning a new one.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            SeparateDatabase = coreModelObject.SeparateDatabase;
            // When the core object has no licences, the existing DevelopmentLicenses here is left
            // as it is rather than cleared.
            if (coreModelObject.DevelopmentLicenses != null)
            {
                DevelopmentLicenses.ConvertFromCoreModel(coreModelObject.DevelopmentLicenses);
            }
            DevelopmentDBVersion = coreModelObject.DevelopmentDBVersion;
        }
    }

    public class TenantDevEnvironmentCollection : Agility.Sdk.Model.BaseCollection<TenantDevEnvironment, DalsaTix.Core.Model.Tenants.TenantDevEnvironment>
    {
    }
}
