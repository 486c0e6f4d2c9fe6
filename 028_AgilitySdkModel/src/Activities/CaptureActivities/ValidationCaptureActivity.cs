using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// This class represents the validation capture activity node. This class inherits ActivityNode.
    /// </summary>
    [DataContract(Name = "ValidationCaptureActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ValidationCaptureActivity : ActivityNode, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        /// <summary>
        /// Initializes a new instance of the ValidationCaptureActivity class.
        /// </summary>
        public ValidationCaptureActivity()
        {
            NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.ValidationCaptureActivity;
            // Every property below casts ActivitySettings to ValidationCaptureActivitySettings, so
            // this must stay that type; replacing it with another settings type makes every getter
            // and setter throw InvalidCastException.
            ActivitySettings = new ValidationCaptureActivitySettings();
            // Both constructors set the same node type, settings object and color group, so a
            // change to one must be repeated in the other.
            NodeColorGroup = 2;
        }

        /// <summary>
        /// Initializes a new instance of the ValidationCaptureActivity class.
        /// </summary>
        /// <param name="process">A ProcessSummary object.</param>
        public ValidationCaptureActivity(ProcessSummary process)
            : base(process)
        {
            NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.ValidationCaptureActivity;
            // The base constructor runs first, so any settings it assigns are replaced here by a
            // fresh ValidationCaptureActivitySettings.
            ActivitySettings = new ValidationCaptureActivitySettings();
            NodeColorGroup = 2;
        }

        /// <summary>
        /// A parameter which defines Classification Group details
        /// </summary>
        [DataMember(Name = "ClassificationGroup", Order = 1, IsRequired = false)]
        public ClassificationGroupIdentity ClassificationGroup
        {
            get
            {
                // No value is stored on this object; the property reads and writes straight
                // through to the settings, so it serializes and converts with ActivitySettings.
                return ((ValidationCaptureActivitySettings)ActivitySettings).ClassificationGroup;
            }

            set
            {
                ((ValidationCaptureActivitySettings)ActivitySettings).ClassificationGroup = value;
                // Only some setters raise change notification; ProcessLevel,
                // ClassificationGroupLevel, AllowCompleteActivityWithInvalidFields and
                // ClassificationGroupVarId change silently, so bound listeners do not see those
                // edits.
                OnPropertyChanged("ClassificationGroup");
            }
        }

        /// <summary>
        /// Gets or sets whether the activity is configured at process level.
        /// </summary>
        [DataMember(Name = "ProcessLevel", Order = 2, IsRequired = false)]
        public bool? ProcessLevel
        {
            get
            {
                return ((ValidationCaptureActivitySettings)ActivitySettings).ProcessLevel;
            }

            // Null is passed through unchanged, so the settings can hold "not set" as distinct
            // from false.
            set
            {
                ((ValidationCaptureActivitySettings)ActivitySettings).ProcessLevel = value;
            }
        }

        /// <summary>
        /// A parameter which defines Classification Group Level.
        /// </summary>
        [DataMember(Name = "ClassificationGroupLevel", Order = 3, IsRequired = false)]
        public short ClassificationGroupLevel
        {
            get
            {
                return ((ValidationCaptureActivitySettings)ActivitySettings).ClassificationGroupLevel;
            }

            set
            {
                ((ValidationCaptureActivitySettings)ActivitySettings).ClassificationGroupLevel = value;
            }
        }

        /// <summary>
        /// A flag to indicate if complete activity is allowed even when there are invalid fields.
        /// </summary>
        [DataMember(Name = "AllowCompleteActivityWithInvalidFields", Order = 4, IsRequired = false)]
        public bool AllowCompleteActivityWithInvalidFields
        {
            get
            {
                return ((ValidationCaptureActivitySettings)ActivitySettings).AllowCompleteActivityWithInvalidFields;
            }

            set
            {
                ((ValidationCaptureActivitySettings)ActivitySettings).AllowCompleteActivityWithInvalidFields = value;
            }
        }

        /// <summary>
        /// Default display rendition.
        /// </summary>
        [DataMember(Name = "DefaultDisplayPageRendition", Order = 5, IsRequired = false)]
        public short DefaultDisplayPageRendition
        {
            get
            {
                return ((ValidationCaptureActivitySettings)ActivitySettings).DefaultDisplayPageRendition;
            }

            set
            {
                ((ValidationCaptureActivitySettings)ActivitySettings).DefaultDisplayPageRendition = value;
                OnPropertyChanged("DefaultDisplayPageRendition");
            }
        }

        /// <summary>
        /// Inherit documentmodify settings in assigned systemcategory.
        /// </summary>
        [DataMember(Name = "InheritDocumentModifySettings", Order = 12, IsRequired = false)]
        public bool InheritDocumentModifySettings
        {
            get
            {
                return ((ValidationCaptureActivitySettings)ActivitySettings).InheritDocumentModifySettings;
            }

            set
            {
                ((ValidationCaptureActivitySettings)ActivitySettings).InheritDocumentModifySettings = value;
                OnPropertyChanged("InheritDocumentModifySettings");
            }
        }

        /// <summary>
        /// Specify whether user is allowed to split/merge or delete imported documents.
        /// </summary>
        [DataMember(Name = "AllowSplitMergeDeleteImportedDocument", Order = 13, IsRequired = false)]
        public bool AllowSplitMergeDeleteImportedDocument
        {
            get
            {
                return ((ValidationCaptureActivitySettings)ActivitySettings).AllowSplitMergeDeleteImportedDocument;
            }

            set
            {
                ((ValidationCaptureActivitySettings)ActivitySettings).AllowSplitMergeDeleteImportedDocument = value;
                OnPropertyChanged("AllowSplitMergeDeleteImportedDocument");
            }
        }

        /// <summary>
        /// Specify whether user is allowed to rotate pages or reorder imported image.
        /// </summary>
        [DataMember(Name = "AllowRotateReorderImportedImages", Order = 14, IsRequired = false)]
        public bool AllowRotateReorderImportedImages
        {
            get
            {
                return ((ValidationCaptureActivitySettings)ActivitySettings).AllowRotateReorderImportedImages;
            }

            set
            {
                ((ValidationCaptureActivitySettings)ActivitySettings).AllowRotateReorderImportedImages = value;
                OnPropertyChanged("AllowRotateReorderImportedImages");
            }
        }
        
        /// <summary>
        /// A parameter which defines Classification GroupId from which stored reference data need to be loaded
        /// </summary>
        [DataMember(Name = "ClassificationGroupVarId", Order = 15, IsRequired = false)]
        public string ClassificationGroupVarId
        {
            get
            {
                return ((ValidationCaptureActivitySettings)ActivitySettings).ClassificationGroupVarId;
            }

            set
            {
                ((ValidationCaptureActivitySettings)ActivitySettings).ClassificationGroupVarId = value;
            }
        }
        
        /// <summary>
        /// Maps the properties of otherNode to this node.
        /// </summary>
        /// <param name="nodeToMap">The other Activity node whose properties needs to be mapped to this node.</param>
        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            // This hides the base method rather than overriding it, so a caller holding the base
            // type reaches base.MapProperties without the null check.
            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Converts SDK ValidationCaptureActivity node to Core model.
        /// </summary>
        /// <returns>Core model object Node.</returns>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // The factory builds the core node from the cast NodeType and the converted process;
            // Process must not be null here, or conversion throws before the node exists.
            var node = NodeFactory.CreateNode(
                (DalsaTix.Core.Model.Enumerations.NodeType)NodeType,
                Process.ConvertToCoreModel(),
                null) as DalsaTix.Core.Model.Activities.CaptureActivities.ValidationCaptureActivity;

            // Shared node fields are copied by the base conversion first; settings are assigned
            // afterwards, so any settings the base step set are overwritten.
            node = (DalsaTix.Core.Model.Activities.CaptureActivities.ValidationCaptureActivity)ConvertToCoreModel(node);
            // The settings must still be ValidationCaptureActivitySettings, whose conversion
            // yields the core settings stored on the node.
            node.ActivitySettings = (DalsaTix.Core.Model.Activities.ActivitySettings)((ValidationCaptureActivitySettings)ActivitySettings).ConvertToCoreModel();

            return node;
        }

        /// <summary>
        /// Converts Core model ValidationCaptureActivity node to SDK.
        /// </summary>
        /// <param name="coreModelObject">Core model object Node.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The as-cast gives null for any other core node type, and the settings call below
            // then throws NullReferenceException.
            var validationCaptureActivity = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.ValidationCaptureActivity;

            base.ConvertFromCoreModel(coreModelObject);
            // Settings are filled in place into the existing ActivitySettings object instead of
            // replacing it, so that object must not be null.
            ActivitySettings.ConvertFromCoreModel(validationCaptureActivity.ActivitySettings);
        }
    }
}
