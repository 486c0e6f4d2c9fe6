/*
 * Describes the import outcome for one file: its name, a process identity, and collections of
 * warning groups and error groups. The constructor gives every member a starting value: an empty
 * name, a new identity and empty lists. Both conversions use those members without null checks.
 * ConvertToCoreModel builds a new core ProcessImportError and fills its Errors, Warnings and
 * Process. ConvertFromCoreModel fills the existing members from a core object.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ProcessImportError", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessImportError : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessImportError>
    {
        #region Public properties

        [DataMember(Name = "FileName", Order = 1, IsRequired = false)]
        public string FileName { get; set; }
        [DataMember(Name = "ProcessIdentity", Order = 2, IsRequired = false)]
        public ProcessIdentity ProcessIdentity { get; set; }
        [DataMember(Name = "Warnings", Order = 3, IsRequired = false)]
        public ImportWarningsInfoCollection Warnings { get; set; }
        /// <summary>
        /// The wire name is ErrorsInfo while the property is Errors; renaming either side changes
        /// the contract.
        /// </summary>
        [DataMember(Name = "ErrorsInfo", Order = 4, IsRequired = false)]
        public ImportErrorsInfoCollection Errors { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        public ProcessImportError()
        {
            // Deserialized objects skip this constructor, so these members stay null unless the
            // message carries them.
            Errors = new ImportErrorsInfoCollection();
            Warnings = new ImportWarningsInfoCollection();
            FileName = string.Empty;
            this.ProcessIdentity=new ProcessIdentity();
        }

        #region ICoreModelConvertible<ProcessImportError> Members

        public DalsaTix.Core.Model.Processes.ProcessImportError ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.ProcessImportError coreModelObject = new DalsaTix.Core.Model.Processes.ProcessImportError();
            coreModelObject.FileName = FileName;
            Errors.ConvertCollectionToCoreModel(coreModelObject.Errors);
            // The core side names this member Process. It receives a new object from
            // ProcessIdentity.ConvertToCoreModel rather than the one held here.
            coreModelObject.Process = ProcessIdentity.ConvertToCoreModel();
            Warnings.ConvertCollectionToCoreModel(coreModelObject.Warnings);
            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model to the client implementation.
        /// </summary>
        /// <param name="coreModelObject">The Core Model instance to convert from.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="coreModelObject" /> cannot be a null reference (Nothing in Visual Basic)
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessImportError coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            FileName = coreModelObject.FileName;
            // Each member is filled in place, so any reference to Errors, ProcessIdentity or
            // Warnings held elsewhere sees the new contents.
            Errors.ConvertFromCoreModel(coreModelObject.Errors);
            this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.Process);
            Warnings.ConvertFromCoreModel(coreModelObject.Warnings);
        }
        #endregion
    }
}
