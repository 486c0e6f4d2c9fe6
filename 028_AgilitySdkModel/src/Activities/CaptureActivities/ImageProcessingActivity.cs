namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Capture.Scanning;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Nodes;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Variables;

    /// <summary>Represents the Image Processing Step Node in the DalsaTix.</summary>
    [DataContract(Name = "ImageProcessingActivity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ImageProcessingActivity : ActivityNode, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        #region Constructors
        /// <summary>Initializes a new instance of the <see cref="ImageProcessingActivity"/> class.</summary>
        public ImageProcessingActivity()
        {
            // ConvertToCoreModel has the factory build the core node from this type and casts it to
            // the core ImageProcessingActivity.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.ImageProcessing;
            // The typed properties of this class cast ActivitySettings to
            // ImageProcessingActivitySettings, so it must always hold that type or every getter
            // and setter throws InvalidCastException.
            this.ActivitySettings = new ImageProcessingActivitySettings();
            // The settings constructor already sets PageRenditionLevel to 1; this writes the same
            // value through the node property.
            this.PageRenditionLevel = 1;

            // Step nodes get Green color coding.
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup._4_STEP_NODE;
        }

        /// <summary>Initializes a new instance of the <see cref="ImageProcessingActivity"/> class.</summary>
        /// <param name="process">The parent business process.</param>
        public ImageProcessingActivity(ProcessSummary process)
            : base(process)
        {
            // Both constructors must set the same fields; a node built for a process must match
            // one built empty.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.ImageProcessing;
            // This replaces any settings object the base constructor may have created, so the
            // casts in the properties below hold.
            this.ActivitySettings = new ImageProcessingActivitySettings();
            this.PageRenditionLevel = 1;

            // Step nodes get Green color coding.
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup._4_STEP_NODE;
        }
        #endregion

        #region Public Properties

        /// <summary>Gets or sets the scan vrs profile.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember(Name = "ScanVrsProfiles", Order = 1, IsRequired = false)]
        public ScanVrsProfileIdentity ScanVrsProfile
        {
            get
            {
                // The value is held in the settings object, not in this node, so it travels with
                // ActivitySettings during conversion.
                return ((ImageProcessingActivitySettings)this.ActivitySettings).ScanVrsProfile;
            }
            set
            {
                ((ImageProcessingActivitySettings)this.ActivitySettings).ScanVrsProfile = value;
            }
        }

        /// <summary>Gets or sets the scan vrs profile variable.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember(Name = "ScanVrsProfileVariable", Order = 2, IsRequired = false)]
        public VariableIdentity2 ScanVrsProfileVariable
        {
            get
            {
                return ((ImageProcessingActivitySettings)this.ActivitySettings).ScanVrsProfileVariable;
            }
            set
            {
                ((ImageProcessingActivitySettings)this.ActivitySettings).ScanVrsProfileVariable = value;
            }
        }

        /// <summary> Gets or sets the toggle for the 'Convert to Graphic File(s)' option.</summary>
        [DataMember(Name = "ConvertPageImagesToTiff", Order = 3, IsRequired = false)]
        public bool ConvertPageImagesToTiff
        {
            get
            {
                return ((ImageProcessingActivitySettings)this.ActivitySettings).ConvertPageImagesToTiff;
            }
            set
            {
                ((ImageProcessingActivitySettings)this.ActivitySettings).ConvertPageImagesToTiff = value;
            }
        }

        /// <summary> Gets or sets the toggle for the 'Generate Image Thumbnails' option.</summary>
        [DataMember(Name = "GenerateImageThumbnails", Order = 4, IsRequired = false)]
        public bool GenerateImageThumbnails
        {
            get
            {
                return ((ImageProcessingActivitySettings)this.ActivitySettings).GenerateImageThumbnails;
            }
            set
            {
                ((ImageProcessingActivitySettings)this.ActivitySettings).GenerateImageThumbnails = value;
            }
        }

        /// <summary> Gets or sets the toggle for the 'Rendition Level' option.</summary>
        [DataMember(Name = "PageRenditionLevel", Order = 5, IsRequired = false)]
        public short PageRenditionLevel
        {
            get
            {
                // The rendition level is a short that is cast to the server RenditionLevel
                // enumeration during conversion; 1 is the starting value.
                return ((ImageProcessingActivitySettings)this.ActivitySettings).PageRenditionLevel;
            }
            set
            {
                ((ImageProcessingActivitySettings)this.ActivitySettings).PageRenditionLevel = value;
            }
        }

        /// <summary> Gets or sets the toggle for the 'Save Input Image(s) As New Rendition(s)' option.</summary>
        [DataMember(Name = "BackupInputImageAsPageRendition", Order = 6, IsRequired = false)]
        public bool BackupInputImageAsPageRendition
        {
            get
            {
                return ((ImageProcessingActivitySettings)this.ActivitySettings).BackupInputImageAsPageRendition;
            }
            set
            {
                ((ImageProcessingActivitySettings)this.ActivitySettings).BackupInputImageAsPageRendition = value;
            }
        }

        /// <summary> Gets or sets the unmodified input image rendition.</summary>
        /// <remarks> This value is stored as an integer since the Rendition Types are userdefinable.</remarks>
        [DataMember(Name = "InputImagePageRendition", Order = 7, IsRequired = false)]
        public short InputImagePageRendition
        {
            get
            {
                // The value is copied to and from the core PageRendition property with no cast,
                // unlike PageRenditionLevel.
                return ((ImageProcessingActivitySettings)this.ActivitySettings).InputImagePageRendition;
            }
            set
            {
                ((ImageProcessingActivitySettings)this.ActivitySettings).InputImagePageRendition = value;
            }
        }

        /// <summary> Gets or sets the toggle for saving Page PDF Data.</summary>
        [DataMember(Name = "SavePagePdfData", Order = 8, IsRequired = false)]
        public bool SavePagePdfData
        {
            get
            {
                return ((ImageProcessingActivitySettings)this.ActivitySettings).SavePagePdfData;
            }
            set
            {
                ((ImageProcessingActivitySettings)this.ActivitySettings).SavePagePdfData = value;
            }
        }

        /// <summary>Gets or sets the RejectDocumentsOnExceptions value.</summary>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 9, IsRequired = false)]
        public short RejectDocumentsOnExceptions
        {
            get
            {
                // The value is a short that is cast to and from a server enumeration, so it should
                // hold only values that enumeration defines.
                return ((ImageProcessingActivitySettings)this.ActivitySettings).RejectDocumentsOnExceptions;
            }
            set
            {
                ((ImageProcessingActivitySettings)this.ActivitySettings).RejectDocumentsOnExceptions = value;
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
        /// Adds the sdk default static scanVRSProfileIdentity. Note this selects the item by its static id, which should not change.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "VRS", Justification = "This is OK")]
        public void AddDefaultScanVRSProfileIdentity()
        {
            // The Id must match the server's static default profile, because the profile is found
            // by Id. It is the same Id DocumentConversionActivity uses, with a different identity
            // type.
            this.ScanVrsProfile = new ScanVrsProfileIdentity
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
            DalsaTix.Core.Model.Activities.CaptureActivities.ImageProcessingActivity coreNode =
                new DalsaTix.Core.Model.Activities.CaptureActivities.ImageProcessingActivity(this.Process.ConvertToCoreModel());

            // The cast requires the factory to return a core ImageProcessingActivity for this node
            // type, or it throws InvalidCastException.
            coreNode = (DalsaTix.Core.Model.Activities.CaptureActivities.ImageProcessingActivity)ConvertToCoreModel(baseNode);

            // The settings are converted last so they overwrite whatever settings the base
            // conversion placed on the core node.
            coreNode.ActivitySettings = (DalsaTix.Core.Model.Activities.CaptureActivities.ImageProcessingActivitySettings)this.ActivitySettings.ConvertToCoreModel();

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
            var coreNode = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.ImageProcessingActivity;

            // Convert the base properties.
            base.ConvertFromCoreModel(coreModelObject);

            this.ActivitySettings.ConvertFromCoreModel(coreNode.ActivitySettings);
        }
        #endregion
    }
}
