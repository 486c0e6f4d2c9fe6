using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    /// <summary>
    /// Wraps ServerSettings with primary and backup licence servers and product licences. The
    /// constructor creates all five parts so both conversions work on a new instance;
    /// deserialization skips it, so parts absent from the message stay null.
    /// </summary>
    [DataContract(
        Name = "ServerSettings2",
        Namespace = "http://www.galtarix.com/agility/services/sdk"
        )]
    public class ServerSettings2 : Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Server.ServerSettings2>, IExtensibleDataObject
    {
        public ServerSettings2()
        {
            this.ServerSettings = new Server.ServerSettings();
            PrimaryLicenseServer = new License.LicenseServer();
            BackupLicenseServer = new License.LicenseServer();
            BackupProductLicenses = new License.ProductLicenses();
            PrimaryProductLicenses = new License.ProductLicenses();

        }
        /// <summary>
        /// Gets or sets the server settings.
        /// </summary>
        /// <value>
        /// The server settings.
        /// </value>
        [DataMember(Name = "ServerSettings", IsRequired = false, Order = 1)]
        public Server.ServerSettings ServerSettings
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the primary license server.
        /// </summary>
        /// <value>
        /// The primary license server.
        /// </value>
        [DataMember(Name = "PrimaryLicenseServer", IsRequired = false, Order = 2)]
        public License.LicenseServer PrimaryLicenseServer
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the backup license server.
        /// </summary>
        /// <value>
        /// The backup license server.
        /// </value>
        [DataMember(Name = "BackupLicenseServer", IsRequired = false, Order = 3)]
        public License.LicenseServer BackupLicenseServer
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the primary product licenses.
        /// </summary>
        /// <value>
        /// The primary product licenses.
        /// </value>
        [DataMember(Name = "PrimaryProductLicenses", IsRequired = false, Order = 4)]
        public License.ProductLicenses PrimaryProductLicenses
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the backup product licenses.
        /// </summary>
        /// <value>
        /// The backup product licenses.
        /// </value>
        [DataMember(Name = "BackupProductLicenses", IsRequired = false, Order = 5)]
        public License.ProductLicenses BackupProductLicenses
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
        /// Returns a converted core model.
        /// </returns>
        public DalsaTix.Core.Model.Server.ServerSettings2 ConvertToCoreModel()
        {
            // No null checks: all five properties must be non-null here, and a null one throws
            // before any core object is returned. ConvertFromCoreModel, by contrast, skips nulls
            // on either side.
            return new DalsaTix.Core.Model.Server.ServerSettings2
            {
                ServerSettings = this.ServerSettings.ConvertToCoreModel(),
                PrimaryLicenseServer = this.PrimaryLicenseServer.ConvertToCoreModel(),
                BackupLicenseServer = this.BackupLicenseServer.ConvertToCoreModel(),
                PrimaryProductLicenses = this.PrimaryProductLicenses.ConvertToCoreModel(),
                BackupProductLicenses = this.BackupProductLicenses.ConvertToCoreModel()
            };


        }
        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ServerSettings2 coreModelObject)
        {
             Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
             // Each part is updated in place only when both sides are non-null; otherwise the
             // current value is kept, so a null local part is never created from the core value.
             if (coreModelObject.ServerSettings != null && this.ServerSettings != null)
             {
                            this.ServerSettings.ConvertFromCoreModel(coreModelObject.ServerSettings);
             }

             if (coreModelObject.PrimaryLicenseServer != null && this.PrimaryLicenseServer != null)
             {
                 this.PrimaryLicenseServer.ConvertFromCoreModel(coreModelObject.PrimaryLicenseServer);
             }
             if (coreModelObject.BackupLicenseServer != null && this.BackupLicenseServer != null)
             {
                 this.BackupLicenseServer.ConvertFromCoreModel(coreModelObject.BackupLicenseServer);
             }
             if (coreModelObject.BackupProductLicenses != null && this.BackupProductLicenses != null)
             {
                 this.BackupProductLicenses.ConvertFromCoreModel(coreModelObject.BackupProductLicenses);
             }
             if (coreModelObject.PrimaryProductLicenses != null && this.PrimaryProductLicenses != null)
             {
                 this.PrimaryProductLicenses.ConvertFromCoreModel(coreModelObject.PrimaryProductLicenses);
             }
        }
    }
}
