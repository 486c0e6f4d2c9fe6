/*
 * Extends the job initialization with a runtime document and a StoreFolderAndDocuments flag, and
 * converts to the core ProcessWithDocumentInitialization. ConvertToCoreModel builds the core
 * object itself from the input variables, start date, document and flag, without going through the
 * base conversion. ConvertFromCoreModel restores only the document and the flag.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobWithDocumentInitialization : JobInitialization, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessWithDocumentInitialization>
    {
        public JobWithDocumentInitialization()
        {
            // Document is created here so ConvertFromCoreModel can convert into it without a null
            // check.
            Document = new RuntimeDocument2();
        }

        /// <summary>
        /// The document to place in the first activity of the process instance
        /// </summary>
        [DataMember(Name = "RuntimeDocument2", Order = 0, IsRequired = false)]
        public RuntimeDocument2 Document { get; set; }

        /// <summary>
        /// The Document property is written under the element name RuntimeDocument2, and both
        /// members follow the base class members on the wire.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false)]
        public bool StoreFolderAndDocuments { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Processes.ProcessWithDocumentInitialization ConvertToCoreModel()
        {
            var core = new DalsaTix.Core.Model.Processes.ProcessWithDocumentInitialization();
            // A null InputVariables leaves the core list as its constructor made it.
            if (this.InputVariables != null)
            {
                foreach (var t in this.InputVariables.ConvertToCoreModel())
                {
                    core.InputVariables.Add(t);
                }
            }
            core.StartDate = this.StartDate;
            if (this.Document != null)
                ((DalsaTix.Core.Model.Processes.ProcessWithDocumentInitialization)core).Document = this.Document.ConvertToCoreModel();
            core.StoreFolderAndDocuments = this.StoreFolderAndDocuments;
            return core;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessWithDocumentInitialization coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Document.ConvertFromCoreModel(coreModelObject.Document);
            this.StoreFolderAndDocuments = coreModelObject.StoreFolderAndDocuments;
        }
    }
}
