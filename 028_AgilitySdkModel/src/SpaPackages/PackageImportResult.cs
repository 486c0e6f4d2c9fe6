using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Package;
using System;
using System.Linq;
using Core_Model_SpaPackages = DalsaTix.Core.Model.SpaPackages;

namespace Agility.Sdk.Model.SpaPackages
{
    /// <summary>
    /// The SDK DTO object for PackageImportResult.
    /// </summary>
    [DataContract(Name = "PackageImportResult", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class PackageImportResult : IExtensibleDataObject, ICoreModelConvertible<Core_Model_SpaPackages.PackageImportResult>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageImportResult" /> class.
        /// </summary>
        public PackageImportResult()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// ImportSucceeded
        /// </summary>
        [DataMember(Name = "ImportSucceeded", Order = 1, IsRequired = false)]
        public System.Boolean ImportSucceeded { get; set; }

        /// <summary>
        /// ErrorInfo
        /// </summary>
        [DataMember(Name = "ErrorInfo", Order = 2, IsRequired = false)]
        public System.String ErrorInfo { get; set; }

        /// <summary>
        /// RollbackLog
        /// </summary>
        [DataMember(Name = "RollbackLog", Order = 3, IsRequired = false)]
        public RollbackLog RollbackLog { get; set; }

        #endregion

        #region IExtensibleDataObject Member

        /// <summary>
        /// Gets or sets extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Conversion Methods

        /// <summary>
        /// Converts the current instance to the core model.
        /// </summary>
        /// <returns>A new instance of <see cref="Core_Model_SpaPackages.PackageImportResult" />.</returns>
        public Core_Model_SpaPackages.PackageImportResult ConvertToCoreModel()
        {
            var coreModelObject = new Core_Model_SpaPackages.PackageImportResult();

            coreModelObject.ImportSucceeded = this.ImportSucceeded;
            coreModelObject.ErrorInfo = this.ErrorInfo;
            // RollbackLog is converted only when present; a null one is left unassigned on the
            // core object.
            if (this.RollbackLog != null)
            {
                coreModelObject.RollbackLog = this.RollbackLog.ConvertToCoreModel();
            }

            return coreModelObject;
        }


        /// <summary>
        /// Updates the current instance with values from the core model.
        /// </summary>
        /// <param name="coreModelObject">
        ///     The instance of <see cref="Core_Model_SpaPackages.PackageImportResult" /> model from which to update the SDK instance.
        ///     </param>
        ///     <exception cref="ArgumentNullException">
        ///         The core model object is null.
        ///     </exception>
        public void ConvertFromCoreModel(Core_Model_SpaPackages.PackageImportResult coreModelObject)
        {
            // This throws ArgumentNullException before any property is touched, so a null argument
            // leaves this instance unchanged.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.ImportSucceeded = coreModelObject.ImportSucceeded;
            this.ErrorInfo = coreModelObject.ErrorInfo;
            // A null core RollbackLog leaves the current RollbackLog in place rather than clearing
            // it.
            if (coreModelObject.RollbackLog != null)
            {
                // This always swaps in a new RollbackLog instead of updating the old one, so
                // references to the previous instance keep the old values.
                this.RollbackLog = new RollbackLog();
                this.RollbackLog.ConvertFromCoreModel(coreModelObject.RollbackLog);
            }
        }
        #endregion

    }
}
