namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Capture.Import;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Nodes;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Variables;

    /// <summary>Represents the Document Conversion Step Node in the DalsaTix.</summary>
    [DataContract(Name = "DocumentConversionActivity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DocumentConversionActivity : ActivityNode, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="DocumentConversionActivity"/> class.</summary>
        public DocumentConversionActivity()
        {
            // ConvertToCoreModel has the factory build the core node from this type and casts it to
            // the core DocumentConversionActivity.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.DocumentConversion;
            // The typed properties of this class cast ActivitySettings to
            // DocumentConversionCaptureActivitySettings, so it must always hold that type or every
            // getter and setter throws InvalidCastException.
            this.ActivitySettings = new DocumentConversionCaptureActivitySettings();
            
            // Step nodes get Green color coding.
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup._4_STEP_NODE;
        }

        /// <summary>Initializes a new instance of the <see cref="DocumentConversionActivity"/> class.</summary>
        /// <param name="process">The parent business process.</param>
        public DocumentConversionActivity(ProcessSummary process)
            : base(process)
        {
            // Both constructors must set the same fields; a node built for a process must match
            // one built empty, apart from the process passed to the base constructor.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.DocumentConversion;
            // This replaces any settings object the base constructor may have created, so the
            // casts in the properties below hold.
            this.ActivitySettings = new DocumentConversionCaptureActivitySettings();
            
            // Step nodes get Green color coding.
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup._4_STEP_NODE;
        }
        #endregion

        #region Public Properties

        /// <summary>Gets or sets the document conversion profile.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember(Name = "DocumentConversionProfile", Order = 1, IsRequired = false)]
        public DocumentConversionProfileIdentity DocumentConversionProfile
        {
            get
            {
                // The value is held in the settings object, not in this node, so it travels with
                // ActivitySettings when that object is converted or swapped.
                return ((DocumentConversionCaptureActivitySettings)this.ActivitySettings).DocumentConversionProfile;
            }
            set
            {
                ((DocumentConversionCaptureActivitySettings)this.ActivitySettings).DocumentConversionProfile = value;
            }
        }

        /// <summary>Gets or sets the document conversion profile variable.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember(Name = "DocumentConversionProfileVariable", Order = 2, IsRequired = false)]
        public VariableIdentity2 DocumentConversionProfileVariable
        {
            get
            {
                // This data member is named DocumentConversionProfileVariable here, but the
                // settings class serializes the same value as ScanVrsProfileVariable; the two
                // contracts differ on the wire.
                return ((DocumentConversionCaptureActivitySettings)this.ActivitySettings).DocumentConversionProfileVariable;
            }
            set
            {
                ((DocumentConversionCaptureActivitySettings)this.ActivitySettings).DocumentConversionProfileVariable = value;
            }
        }

        /// <summary>Returns true if pages PDF data should be stored.</summary>
        [DataMember(Name = "SavePagePdfData", Order = 3, IsRequired = false)]
        public bool SavePagePdfData
        {
            get
            {
                return ((DocumentConversionCaptureActivitySettings)this.ActivitySettings).SavePagePdfData;
            }
            set
            {
                ((DocumentConversionCaptureActivitySettings)this.ActivitySettings).SavePagePdfData = value;
            }
        }

        /// <summary>Gets or sets RejectDocumentsOnExceptions value</summary>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 4, IsRequired = false)]
        public short RejectDocumentsOnExceptions
        {
            get
            {
                // The value is a short that is cast to and from a server enumeration during
                // conversion, so it should hold only values that enumeration defines.
                return ((DocumentConversionCaptureActivitySettings)this.ActivitySettings).RejectDocumentsOnExceptions;
            }
            set
            {
                ((DocumentConversionCaptureActivitySettings)this.ActivitySettings).RejectDocumentsOnExceptions = value;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Maps the properties of the Business Process for one object to another.
        /// </summary>
        /// <param name="nodeToMap">The business process to copy to.</param>
        public void MapProperties(Node nodeToMap)
        {
            // A null argument is rejected here, before the base mapping can dereference it.
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Adds the sdk default static document conversion profile identity. Note this selects the item by its static id, which should not change.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "VRS", Justification = "This is OK")]
        public void AddDefaultScanVRSProfileIdentity()
        {
            // The Id must match the server's static default profile, because the profile is found
            // by Id; changing it leaves the step pointing at a profile that does not exist. The
            // same Id is used by ImageProcessingActivity.
            this.DocumentConversionProfile = new DocumentConversionProfileIdentity
            {
                Name = "Default",
                Id = "C525FA863EB74348961543C740ED00A0"
            };
        }
        #endregion

        #region ICoreModelConvertible implementation
        /// <summary>
        /// Converts the custom node model to the core model node.
        /// </summary>
        /// <returns>A DalsaTix core model object of the Node..</returns>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // The factory builds the base node from the node type and process; the base conversion
            // then copies the common node fields onto it.
            var baseNode = DalsaTix.Core.Model.Factories.NodeFactory.CreateNode(
                (DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, 
                this.Process.ConvertToCoreModel(), 
                (DalsaTix.Core.Model.Skins.SkinIdentity)null);

            // This instance is replaced on the next line, so only the cast result of the base
            // conversion is returned.
            DalsaTix.Core.Model.Activities.CaptureActivities.DocumentConversionActivity coreNode = 
                new DalsaTix.Core.Model.Activities.CaptureActivities.DocumentConversionActivity(this.Process.ConvertToCoreModel());
            
            // The cast requires the factory to return a core DocumentConversionActivity for this
            // node type, or it throws InvalidCastException.
            coreNode = (DalsaTix.Core.Model.Activities.CaptureActivities.DocumentConversionActivity)ConvertToCoreModel(baseNode);

            // The settings are converted last so they overwrite whatever settings the base
            // conversion placed on the core node.
            coreNode.ActivitySettings = (DalsaTix.Core.Model.Activities.CaptureActivities.DocumentConversionCaptureActivitySettings)this.ActivitySettings.ConvertToCoreModel();

            return coreNode;
        }

        /// <summary>
        /// Converts the core model node to custom node model.
        /// </summary>
        /// <param name="coreModelObject">DalsaTix core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A core node of any other type gives null here, and the settings call below then
            // throws NullReferenceException.
            var coreNode = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.DocumentConversionActivity;

            // Convert the base properties.
            base.ConvertFromCoreModel(coreModelObject);

            // The core node's settings are passed to ActivitySettings.ConvertFromCoreModel, which
            // requires them to be non-null.
            this.ActivitySettings.ConvertFromCoreModel(coreNode.ActivitySettings);
        }
        #endregion
    }
}
