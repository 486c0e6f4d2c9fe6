/*
 * Represents a PDF generation capture step of a process as a serializable data contract and
 * converts it to and from the core node model. Both constructors put a PdfActivitySettings object
 * in ActivitySettings. The profile, document-info and flag properties are thin views that cast
 * that object and read or write its fields, so those values live in the settings and not in this
 * class. The job process, mapped variables, selected variable and the two short codes are held
 * directly on the node. ConvertToCoreModel builds a core node through the factory and the base
 * class and then copies each non-null part across, while ConvertFromCoreModel runs the base
 * mapping first and then fills the existing members in place.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Capture.PdfGeneration;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Factories;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    [DataContract(Name = "PDFGenerationCaptureActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
    public class PDFGenerationCaptureActivity : ActivityNode, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        
        /// <summary>
        /// Sets the defaults that give every instance non-null settings, job process, variable
        /// collections and selected variable; the settings must be a PdfActivitySettings because
        /// every wrapping property below casts to it.
        /// </summary>
        public PDFGenerationCaptureActivity()
        {
            NodeType = 41;
            ActivitySettings = new PdfActivitySettings();
            CreateJobProcess = new ProcessIdentity();
            InputMappedVariables = new VariableMappingCollection();
            OutputMappedVariables = new VariableMappingCollection();
            SelectedVariable = new VariableIdentity();
            NodeColorGroup = 4;
        }

        /// <summary>
        /// Passes the owning process summary to the base class and then applies the same defaults
        /// as the parameterless constructor, so the two lists must be kept identical when a member
        /// is added.
        /// </summary>
        public PDFGenerationCaptureActivity(ProcessSummary process)
            : base(process)
        {
            NodeType = 41;
            ActivitySettings = new PdfActivitySettings();
            CreateJobProcess = new ProcessIdentity();
            InputMappedVariables = new VariableMappingCollection();
            OutputMappedVariables = new VariableMappingCollection();
            SelectedVariable = new VariableIdentity();
            NodeColorGroup = 4;
        }

        /// <summary>
        /// Stored on the shared settings object, not on this node; if ActivitySettings holds
        /// another settings type the accessors throw InvalidCastException, and if it is null they
        /// throw NullReferenceException.
        /// </summary>
        [DataMember(Name = "PdfProfileId", Order = 1, IsRequired = false)] 
        public PdfGenerationProfileIdentity PdfProfileId
        {
            get { return ((PdfActivitySettings)ActivitySettings).PdfProfileId; }
            set
            {
                ((PdfActivitySettings)ActivitySettings).PdfProfileId = value;
            }
        }

        /// <summary>
        /// The document-info strings go one level deeper, through a holder's PropertyValue, so the
        /// holder must be non-null as well as the settings; the same holds for Subject, Author,
        /// Keywords, Application and Producer.
        /// </summary>
        [DataMember(Name = "Title", Order = 2, IsRequired = false)] 
        public string Title
        {
            get { return ((PdfActivitySettings)ActivitySettings).Title.PropertyValue; }
            set { ((PdfActivitySettings)ActivitySettings).Title.PropertyValue = value; }
        }

        [DataMember(Name = "Subject", Order = 3, IsRequired = false)] 
        public string Subject
        {
            get { return ((PdfActivitySettings)ActivitySettings).Subject.PropertyValue; }
            set { ((PdfActivitySettings)ActivitySettings).Subject.PropertyValue = value; }
        }

        [DataMember(Name = "Author", Order = 4, IsRequired = false)] 
        public string Author
        {
            get { return ((PdfActivitySettings)ActivitySettings).Author.PropertyValue; }
            set { ((PdfActivitySettings)ActivitySettings).Author.PropertyValue = value; }
        }

        [DataMember(Name = "Keywords", Order = 5, IsRequired = false)] 
        public string Keywords
        {
            get { return ((PdfActivitySettings)ActivitySettings).Keywords.PropertyValue; }
            set { ((PdfActivitySettings)ActivitySettings).Keywords.PropertyValue = value; }
        }

        [DataMember(Name = "Application", Order = 6, IsRequired = false)] 
        public string Application
        {
            get { return ((PdfActivitySettings)ActivitySettings).Application.PropertyValue; }
            set { ((PdfActivitySettings)ActivitySettings).Application.PropertyValue = value; }
        }

        [DataMember(Name = "Producer", Order = 7, IsRequired = false)] 
        public string Producer
        {
            get { return ((PdfActivitySettings)ActivitySettings).Producer.PropertyValue; }
            set { ((PdfActivitySettings)ActivitySettings).Producer.PropertyValue = value; }
        }

        /// <summary>
        /// Unlike the wrapped members above, this and the next five are plain auto-properties on
        /// the node itself, and ConvertToCoreModel copies each of them separately from the
        /// settings.
        /// </summary>
        [DataMember(Name = "CreateJobProcess", Order = 8, IsRequired = false)] 
        public ProcessIdentity CreateJobProcess { get; set; }

        [DataMember(Name = "InputMappedVariables", Order = 9, IsRequired = false)] 
        public VariableMappingCollection InputMappedVariables { get; set; }

        [DataMember(Name = "OutputMappedVariables", Order = 10, IsRequired = false)]
        public VariableMappingCollection OutputMappedVariables { get; set; }

        [DataMember(Name = "SelectedVariable", Order = 11, IsRequired = false)]
        public VariableIdentity SelectedVariable { get; set; }

        /// <summary>
        /// Kept as a short and cast to the core CreateJobType enumeration on conversion; the cast
        /// does not check that the number names a defined member.
        /// </summary>
        [DataMember(Name = "CreateJobType", Order = 12, IsRequired = false)] 
        public short CreateJobType { get; set; }

        [DataMember(Name = "ReferenceType", Order = 13, IsRequired = false)]
        public short ReferenceType { get; set; }

        /// <summary>
        /// These three flags and RejectDocumentsOnExceptions live on the settings object, so they
        /// reach the core model through ActivitySettings.ConvertToCoreModel and not by separate
        /// assignments.
        /// </summary>
        [DataMember(Name = "DeletePagePdfDataOnSuccess", Order = 14, IsRequired = false)] 
        public bool DeletePagePdfDataOnSuccess
        {
            get { return ((PdfActivitySettings)ActivitySettings).DeletePagePdfDataOnSuccess; }
            set { ((PdfActivitySettings)ActivitySettings).DeletePagePdfDataOnSuccess = value; }
        }

        [DataMember(Name = "MergePagePdfData", Order = 15, IsRequired = false)] 
        public bool MergePagePdfData
        {
            get { return ((PdfActivitySettings)ActivitySettings).MergePagePdfData; }
            set { ((PdfActivitySettings)ActivitySettings).MergePagePdfData = value; }
        }

        [DataMember(Name = "RetainOriginalPdfMetadata", Order = 16, IsRequired = false)] 
        public bool RetainOriginalPdfMetadata
        {
            get { return ((PdfActivitySettings)ActivitySettings).RetainOriginalPdfMetadata; }
            set { ((PdfActivitySettings)ActivitySettings).RetainOriginalPdfMetadata = value; }
        }

        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 17, IsRequired = false)] 
        public short RejectDocumentsOnExceptions
        {
            get { return ((PdfActivitySettings)ActivitySettings).RejectDocumentsOnExceptions; }
            set { ((PdfActivitySettings)ActivitySettings).RejectDocumentsOnExceptions = value; }
        }

        /// <summary>
        /// Runs ArgumentValidator.ValidateForNotNull on the node before handing it to the base
        /// mapping; nothing specific to PDF generation is mapped here.
        /// </summary>
        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            base.MapProperties(nodeToMap);           
        }

        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {                             
            // The factory builds a core node from the NodeType number cast to the core enumeration
            // and from the converted process.
            DalsaTix.Core.Model.Nodes.Node genericNode = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)NodeType, Process.ConvertToCoreModel(), null);
            var pdfgenerationCaptureactivity = new DalsaTix.Core.Model.Activities.CaptureActivities.PDFGenerationCaptureActivity(Process.ConvertToCoreModel());
            // The base conversion fills the shared node fields into the factory's node; the cast
            // succeeds only if the factory produced the core PDF generation type for this
            // NodeType.
            pdfgenerationCaptureactivity = (DalsaTix.Core.Model.Activities.CaptureActivities.PDFGenerationCaptureActivity)ConvertToCoreModel(genericNode);
            // Each part below is copied only when non-null, so a null member leaves whatever the
            // core object already holds and does not fail.
            if (ActivitySettings != null)
            {
                pdfgenerationCaptureactivity.ActivitySettings = (DalsaTix.Core.Model.Activities.PdfActivitySettings)ActivitySettings.ConvertToCoreModel();
            }
            if (CreateJobProcess != null)
            {
                pdfgenerationCaptureactivity.CreateJobProcess = (DalsaTix.Core.Model.Processes.ProcessIdentity)CreateJobProcess.ConvertToCoreModel();
            }
            // Mapped variables are appended one at a time to the core object's existing
            // collections, which must therefore already exist on it; the collections are not
            // replaced.
            if (InputMappedVariables != null)
            {
                foreach (var inputmappedvariable in InputMappedVariables.ConvertToCoreModel())
                {
                    pdfgenerationCaptureactivity.InputMappedVariables.Add(inputmappedvariable);
                }
            }
            if (OutputMappedVariables!=null)
            {
                foreach (var outputmappedvariables in OutputMappedVariables.ConvertToCoreModel())
                {
                    pdfgenerationCaptureactivity.OutputMappedVariables.Add(outputmappedvariables);
                }
            }
            if (SelectedVariable != null)
            {
                pdfgenerationCaptureactivity.SelectedVariable = (DalsaTix.Core.Model.Variables.VariableIdentity)SelectedVariable.ConvertToCoreModel();
            }
            // Example: CreateJobType 2 becomes core enumeration value 2 whether or not a named
            // member has that value.
            pdfgenerationCaptureactivity.CreateJobType = (DalsaTix.Core.Model.Enumerations.CreateJobType)CreateJobType;
            pdfgenerationCaptureactivity.ReferenceType = ReferenceType;
            return pdfgenerationCaptureactivity;
        }

        /// <summary>
        /// Maps the shared node fields through the base class first, then fills this node's
        /// existing members in place, so it relies on the settings, job process, variable
        /// collections and selected variable being non-null as the constructors leave them.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            var pdfgenerationCaptureactivity = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.PDFGenerationCaptureActivity;
            if (pdfgenerationCaptureactivity.ActivitySettings != null)
            {
                // Writes into the same PdfActivitySettings object that the wrapping properties
                // read, so after this call they report the core node's profile, strings and flags.
                this.ActivitySettings.ConvertFromCoreModel(pdfgenerationCaptureactivity.ActivitySettings);
            }
            if (pdfgenerationCaptureactivity.CreateJobProcess != null)
            {
                this.CreateJobProcess.ConvertFromCoreModel(pdfgenerationCaptureactivity.CreateJobProcess);
            }
            if (pdfgenerationCaptureactivity.InputMappedVariables != null)
            {
                InputMappedVariables.ConvertFromCoreModel(pdfgenerationCaptureactivity.InputMappedVariables);
            }
            if (OutputMappedVariables != null)
            {
                OutputMappedVariables.ConvertFromCoreModel(pdfgenerationCaptureactivity.OutputMappedVariables);
            }
            if (pdfgenerationCaptureactivity.SelectedVariable != null)
            {
                SelectedVariable.ConvertFromCoreModel((DalsaTix.Core.Model.Variables.VariableIdentity)pdfgenerationCaptureactivity.SelectedVariable);
            }
            // Turns the enumeration back into its short number, the reverse of the cast in
            // ConvertToCoreModel.
            CreateJobType = (short)pdfgenerationCaptureactivity.CreateJobType;
            ReferenceType = pdfgenerationCaptureactivity.ReferenceType;
        }
    }
}
