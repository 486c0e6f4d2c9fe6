/*
 * Links a file name to a process activity identity, with an optional second, older activity
 * identity, for transfer. ConvertToCoreModel builds a core ProcessActivityAssociatedFile and
 * converts both identities through their own ConvertToCoreModel. ConvertFromCoreModel copies the
 * file name and fills the identities, reusing ProcessActivityIdentity objects already held and
 * creating them only when missing.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Processes;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ProcessActivityAssociatedFile", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivityAssociatedFile : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessActivityAssociatedFile>
    {
        #region Public properties

        [DataMember(Name = "ProcessActivity", Order = 1, IsRequired = false)]
        public ProcessActivityIdentity ProcessActivity { get; set; }
        [DataMember(Name = "AssociatedFile", Order = 2, IsRequired = false)]
        public string AssociatedFile { get; set; }
        /// <summary>
        /// Optional: each conversion handles it only when the source side holds one.
        /// </summary>
        [DataMember(Name = "OldProcessActivity", Order = 3, IsRequired = false)]
        public ProcessActivityIdentity OldProcessActivity { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<ProcessActivityAssociatedFile> Members

        public DalsaTix.Core.Model.Processes.ProcessActivityAssociatedFile ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.ProcessActivityAssociatedFile coreModelObject = new DalsaTix.Core.Model.Processes.ProcessActivityAssociatedFile();
            coreModelObject.AssociatedFile = AssociatedFile;
            // ProcessActivity must be non-null here, since it is converted without a null check.
            coreModelObject.ProcessActivity = this.ProcessActivity.ConvertToCoreModel();
            if (OldProcessActivity != null)
            {
                coreModelObject.OldProcessActivity = this.OldProcessActivity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model to the client implementation.
        /// </summary>
        /// <param name="coreModelObject">The core model instance to convert from.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="coreModelObject" /> cannot be a null reference (Nothing in Visual Basic)
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessActivityAssociatedFile coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The next step converts into the existing ProcessActivity when there is one and
            // creates it only if null, so any other holder of that instance sees the new values.
            AssociatedFile = coreModelObject.AssociatedFile;
            (this.ProcessActivity ?? (this.ProcessActivity = new ProcessActivityIdentity())).ConvertFromCoreModel(coreModelObject.ProcessActivity);
            // When the core object has no old activity, this branch is skipped and an
            // OldProcessActivity already held here keeps its previous value.
            if (coreModelObject.OldProcessActivity != null)
            {
                (this.OldProcessActivity ?? (this.OldProcessActivity = new ProcessActivityIdentity())).ConvertFromCoreModel(coreModelObject.OldProcessActivity);
            }
        }

        #endregion
    }
}
