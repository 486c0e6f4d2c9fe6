/*
 * Extends the job start inputs with runtime documents and folder-level fields, and converts them
 * to a core ProcessWithDocumentsInitialization. ConvertToCoreModel copies the inherited input
 * variables, StartDate and both collections into the lists of a new core object.
 * ConvertFromCoreModel reads only the documents and folder fields back. Its conversion methods and
 * ExtensionData hide those of JobInitialization, so which version runs depends on the declared
 * type of the reference.
 */
#region Namespaces

using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Agility.Common.Validation;

#endregion

namespace Agility.Sdk.Model.Jobs
{
    using RuntimeDocumentCollection = Agility.Sdk.Model.Capture.RuntimeDocumentCollection;
    using RuntimeFieldCollection = Agility.Sdk.Model.Capture.RuntimeFieldCollection;
    /// <summary>
    /// Contract Class for  JobWithDocumentsInitialization
    /// </summary>
    [DataContract(Name = "JobWithDocumentsInitialization", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class JobWithDocumentsInitialization : JobInitialization, IExtensibleDataObject, ICoreModelConvertible<ProcessWithDocumentsInitialization>
    {
        #region Constructor

        public JobWithDocumentsInitialization()
        {
            Documents = new RuntimeDocumentCollection();
            FolderFields = new RuntimeFieldCollection();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The wire name RuntimeDocumentCollection differs from the property name. Order 0 ranks it
        /// only among this class's members, because base-class members are serialized first.
        /// </summary>
        [DataMember(Name = "RuntimeDocumentCollection", IsRequired = false, Order = 0)]
        public RuntimeDocumentCollection Documents
        {
            get;
            set;
        }

        [DataMember(Name = "FolderFields", IsRequired = false, Order = 1)]
        public RuntimeFieldCollection FolderFields
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        #region public methods

        public ProcessWithDocumentsInitialization ConvertToCoreModel()
        {
            var jobWithDocumentsInitialization = new ProcessWithDocumentsInitialization();
            if (InputVariables != null)
            {
                // Items are appended to the core object's own InputVariables collection, which
                // must already exist; StartDate follows unchanged.
                foreach (var inputVariable in InputVariables.ConvertToCoreModel())
                {
                    jobWithDocumentsInitialization.InputVariables.Add(inputVariable);
                }
            }
            jobWithDocumentsInitialization.StartDate = StartDate;

            // Without braces the foreach is the body of the if, so a null Documents, or a null
            // FolderFields below, is simply skipped.
            if (Documents != null)
            foreach (var documentField in Documents.ConvertToCoreModel())
            {
                jobWithDocumentsInitialization.Documents.Add(documentField);
            }

            if (FolderFields != null)
            foreach (var folderField in FolderFields.ConvertToCoreModel())
            {
                jobWithDocumentsInitialization.FolderFields.Add(folderField);
            }

            return jobWithDocumentsInitialization;
        }

        public void ConvertFromCoreModel(ProcessWithDocumentsInitialization coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both collections are filled in place and rely on the constructor's instances; the
            // inherited InputVariables and StartDate are not read from the core object.
            Documents.ConvertFromCoreModel(coreModelObject.Documents);
            FolderFields.ConvertFromCoreModel(coreModelObject.FolderFields);
        }
        #endregion
    }
}
