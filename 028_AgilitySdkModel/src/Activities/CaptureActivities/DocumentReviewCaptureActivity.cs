using Agility.Common.Validation;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using DalsaTix.Core.Model.Factories;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// A container for Document Review capture activities.
    /// </summary>
    [DataContract(Name = "DocumentReviewCaptureActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentReviewCaptureActivity : ActivityNode, INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        #region Constructors

        /// <summary>
        /// The parameterless constructor uses the DocumentReviewCaptureActivity node type, while
        /// the process constructor uses the V2 type. ConvertToCoreModel builds its node from this
        /// value, so the constructor chosen decides which server node type is created.
        /// </summary>
        public DocumentReviewCaptureActivity()
        {
            NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.DocumentReviewCaptureActivity;
            // Every property on this class casts ActivitySettings to
            // DocumentReviewCaptureActivitySettings, so the settings must exist and be of that
            // type before any property is read.
            ActivitySettings = new DocumentReviewCaptureActivitySettings();
            NodeColorGroup = (byte)DalsaTix.Core.Model.Enumerations.NodeColorGroup.CaptureActivity;
        }

        public DocumentReviewCaptureActivity(ProcessSummary process)
            : base(process)
        {
            // Nodes created for a process get the V2 node type, unlike nodes built by the
            // parameterless constructor.
            NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.DocumentReviewCaptureActivityV2;
            ActivitySettings = new DocumentReviewCaptureActivitySettings();

            NodeColorGroup = (byte)DalsaTix.Core.Model.Enumerations.NodeColorGroup.CaptureActivity;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the classification group identity.
        /// </summary>
        /// <value>
        /// The classification group identity.
        /// </value>
        [DataMember(Name = "ClassificationGroup", Order = 1, IsRequired = false)]
        public ClassificationGroupIdentity ClassificationGroup
        {
            get
            {
                // These properties are only views onto the settings object. They store nothing
                // themselves, so replacing ActivitySettings changes every value they return.
                return (((DocumentReviewCaptureActivitySettings)ActivitySettings).ClassificationGroup);
            }
            set
            {
                ((DocumentReviewCaptureActivitySettings)ActivitySettings).ClassificationGroup = value;
                // Only some setters raise PropertyChanged. ProcessLevel, ClassificationGroupLevel
                // and ClassificationGroupVarId change silently.
                OnPropertyChanged("ClassificationGroup");
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether Classification of the group 
        /// applies to the whole process or only the same document.
        /// </summary>
        /// <value>
        /// True-whole process, False-current document.
        /// </value>
        [DataMember(Name = "ProcessLevel", Order = 2, IsRequired = false)]
        public bool? ProcessLevel
        {
            get
            {
                return (((DocumentReviewCaptureActivitySettings)ActivitySettings).ProcessLevel);
            }
            set
            {
                ((DocumentReviewCaptureActivitySettings)ActivitySettings).ProcessLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether classification of the group applies to all the 
        /// documents in the process level or only the same document.
        /// </summary>
        /// <value>
        /// The classification group level.
        /// </value>
        [DataMember(Name = "ClassificationGroupLevel", Order = 3, IsRequired = false)]
        public short ClassificationGroupLevel
        {
            get
            {
                return (((DocumentReviewCaptureActivitySettings)ActivitySettings).ClassificationGroupLevel);
            }
            set
            {
                ((DocumentReviewCaptureActivitySettings)ActivitySettings).ClassificationGroupLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the default display page rendition when user clicks the page.
        /// </summary>
        /// <value>
        /// The default display page rendition.
        /// </value>
        [DataMember(Name = "DefaultDisplayPageRendition", Order = 4, IsRequired = false)]
        public short DefaultDisplayPageRendition
        {
            get
            {
                return (((DocumentReviewCaptureActivitySettings)ActivitySettings).DefaultDisplayPageRendition);
            }
            set
            {
                ((DocumentReviewCaptureActivitySettings)ActivitySettings).DefaultDisplayPageRendition = value;
                OnPropertyChanged("DefaultDisplayPageRendition");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether document's modify setting is inherited from the process's level.
        /// </summary>
        /// <value>
        /// <c>true</c> if inherit document modify settings; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "InheritDocumentModifySettings", Order = 5, IsRequired = false)]
        public bool InheritDocumentModifySettings
        {
            get
            {
                return (((DocumentReviewCaptureActivitySettings)ActivitySettings).InheritDocumentModifySettings);
            }
            set
            {
                ((DocumentReviewCaptureActivitySettings)ActivitySettings).InheritDocumentModifySettings = value;
                OnPropertyChanged("InheritDocumentModifySettings");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether split/merge/delete documents is enable for documents
        /// imported to process prior to current activity-- pass the documents through this activity. 
        /// </summary>
        /// <value>
        /// <c>true</c> if allow split merge delete imported document; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "AllowSplitMergeDeleteImportedDocument", Order = 6, IsRequired = false)]
        public bool AllowSplitMergeDeleteImportedDocument
        {
            get
            {
                return (((DocumentReviewCaptureActivitySettings)ActivitySettings).AllowSplitMergeDeleteImportedDocument);
            }
            set
            {
                ((DocumentReviewCaptureActivitySettings)ActivitySettings).AllowSplitMergeDeleteImportedDocument = value;
                OnPropertyChanged("AllowSplitMergeDeleteImportedDocument");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether rotate/reorder images is enable for documents 
        /// imported to process prior to current activity-- pass the documents through this activity.
        /// </summary>
        /// <value>
        /// <c>true</c> if allow rotate reorder imported images; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "AllowRotateReorderImportedImages", Order = 7, IsRequired = false)]
        public bool AllowRotateReorderImportedImages
        {
            get
            {
                return (((DocumentReviewCaptureActivitySettings)ActivitySettings).AllowRotateReorderImportedImages);
            }
            set
            {
                ((DocumentReviewCaptureActivitySettings)ActivitySettings).AllowRotateReorderImportedImages = value;
                OnPropertyChanged("AllowRotateReorderImportedImages");
            }
        }

        /// <summary>
        /// Gets or sets the VarId of the destination variable
        /// that receives the selected classification group
        /// when <see cref="DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivity"/> is configured
        /// to "Create a new job based on document class."
        /// </summary>
        /// <value>
        /// The VarId of the destination classification group variable.
        /// </value>
        [DataMember(Name = "ClassificationGroupVarId", Order = 8, IsRequired = false)]
        public string ClassificationGroupVarId
        {
            get
            {
                return (((DocumentReviewCaptureActivitySettings)ActivitySettings).ClassificationGroupVarId);
            }
            set
            {
                ((DocumentReviewCaptureActivitySettings)ActivitySettings).ClassificationGroupVarId = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Validates the argument and then hands the mapping to the base class; this class adds no
        /// members of its own.
        /// </summary>
        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

            base.MapProperties(nodeToMap);
        }

        #region ICoreModelConvertible

        /// <summary>
        /// The node comes from NodeFactory using the current NodeType, and the result is cast to
        /// DocumentReviewCaptureActivity. If the factory returns another type for NodeType, the
        /// cast throws InvalidCastException.
        /// </summary>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Nodes.Node node = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)NodeType, Process.ConvertToCoreModel(), null);

            // The object built here is replaced on the next line, so its constructor only runs
            // Process.ConvertToCoreModel once more.
            DalsaTix.Core.Model.Activities.CaptureActivities.DocumentReviewCaptureActivity activity = new DalsaTix.Core.Model.Activities.CaptureActivities.DocumentReviewCaptureActivity(Process.ConvertToCoreModel(), null);

            activity = (DalsaTix.Core.Model.Activities.CaptureActivities.DocumentReviewCaptureActivity)this.ConvertToCoreModel(node);
            // The settings are converted after the base mapping, so they replace whatever settings
            // the base conversion assigned.
            activity.ActivitySettings = (DalsaTix.Core.Model.Activities.CaptureActivities.DocumentReviewCaptureActivitySettings)ActivitySettings.ConvertToCoreModel();

            return activity;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A node that is not a DocumentReviewCaptureActivity becomes null here, and reading
            // its ActivitySettings below then throws.
            DalsaTix.Core.Model.Activities.CaptureActivities.DocumentReviewCaptureActivity documentReviewCaptureActivity = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.DocumentReviewCaptureActivity;

            base.ConvertFromCoreModel(coreModelObject);

            // Settings are filled in place, so ActivitySettings must already hold a
            // DocumentReviewCaptureActivitySettings; both constructors ensure this.
            ActivitySettings.ConvertFromCoreModel(documentReviewCaptureActivity.ActivitySettings);
        }

        #endregion

        #endregion
    }
}
