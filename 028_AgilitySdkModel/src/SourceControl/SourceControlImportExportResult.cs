/*
 * Wraps the error list produced by source control import and export work and maps it to and from
 * the core result type. Both directions create a fresh collection only when the source side has
 * one. They then hand the element-by-element copy to the collection's own conversion methods, so a
 * null error list stays null instead of becoming empty.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.SourceControl;

namespace Agility.Sdk.Model.SourceControl
{
    /// <summary>
    /// Represents the outcome of the Import and Export operations on the source control items.
    /// </summary>
    [DataContract(Name = "SourceControlImportExportResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SourceControlImportExportResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SourceControl.SourceControlImportExportResult>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the collection of error objects, indicating the failure report while Importing or Exporting operations.
        /// </summary>
        [DataMember(Name = "Errors", Order = 0, IsRequired = false)]
        public SourceControlErrorCollection Errors { get; set; }
        #endregion

        #region IExtensibleDataObject Members
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members

        public DalsaTix.Core.Model.SourceControl.SourceControlImportExportResult ConvertToCoreModel()
        {
            DalsaTix.Core.Model.SourceControl.SourceControlImportExportResult sourceControlImportExportResult = new DalsaTix.Core.Model.SourceControl.SourceControlImportExportResult();
            // A null list is left null on the core object, so callers can tell an absent error
            // list from an empty one.
            if (this.Errors != null)
            {
                // The target collection is created here because ConvertCollectionToCoreModel is
                // given the collection to fill rather than returning one.
                sourceControlImportExportResult.Errors = new DalsaTix.Core.Model.SourceControl.SourceControlErrorCollection();
                this.Errors.ConvertCollectionToCoreModel(sourceControlImportExportResult.Errors);
            }
            return sourceControlImportExportResult;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.SourceControl.SourceControlImportExportResult coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
           // When the core list is null, Errors keeps whatever value it had before the call.
           if (coreModelObject.Errors != null)
            {
                Errors = new SourceControlErrorCollection();
                this.Errors.ConvertFromCoreModel(coreModelObject.Errors);
            }

        }
        #endregion
    }
}
