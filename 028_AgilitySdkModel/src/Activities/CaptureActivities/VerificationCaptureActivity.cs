using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// This class represents the verification capture activity node. This class inherits ActivityNode.
    /// </summary>
    [DataContract(Name = "VerificationCaptureActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VerificationCaptureActivity : ActivityNode, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        /// <summary>
        /// Initializes a new instance of the VerificationCaptureActivity class.
        /// </summary>
        public VerificationCaptureActivity()
        {
            NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.VerificationCaptureActivity;
            // The properties below cast ActivitySettings to VerificationCaptureActivitySettings,
            // so it must keep that type or they throw InvalidCastException.
            ActivitySettings = new VerificationCaptureActivitySettings();
            NodeColorGroup = 2;
        }

        /// <summary>
        /// Initializes a new instance of the VerificationCaptureActivity class.
        /// </summary>
        /// <param name="process">A ProcessSummary object.</param>
        public VerificationCaptureActivity(ProcessSummary process)
            : base(process)
        {
            NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.VerificationCaptureActivity;
            // The base constructor runs first; its settings are replaced here, matching the
            // parameterless constructor.
            ActivitySettings = new VerificationCaptureActivitySettings();
            NodeColorGroup = 2;
        }

        /// <summary>
        /// A flag to indicate if complete activity is allowed even when there are invalid fields.
        /// </summary>
        [DataMember(Name = "AllowCompleteActivityWithInvalidFields", Order = 4, IsRequired = false)]
        public bool AllowCompleteActivityWithInvalidFields
        {
            get
            {
                return ((VerificationCaptureActivitySettings)ActivitySettings).AllowCompleteActivityWithInvalidFields;
            }

            // Like DefaultDisplayPageRendition, this setter raises a change notification.
            set
            {
                ((VerificationCaptureActivitySettings)ActivitySettings).AllowCompleteActivityWithInvalidFields = value;
                OnPropertyChanged("AllowCompleteActivityWithInvalidFields");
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
                return ((VerificationCaptureActivitySettings)ActivitySettings).DefaultDisplayPageRendition;
            }

            set
            {
                ((VerificationCaptureActivitySettings)ActivitySettings).DefaultDisplayPageRendition = value;
                OnPropertyChanged("DefaultDisplayPageRendition");
            }
        }

        /// <summary>
        /// Maps the properties of otherNode to this node.
        /// </summary>
        /// <param name="nodeToMap">The other Activity node whose properties needs to be mapped to this node.</param>
        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            // This hides the base method rather than overriding it, so calls through the base type
            // skip the null check.
            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Converts SDK VerificationCaptureActivity node to Core model.
        /// </summary>
        /// <returns>Core model object Node.</returns>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            var node = NodeFactory.CreateNode(
                (DalsaTix.Core.Model.Enumerations.NodeType)NodeType,
                Process.ConvertToCoreModel(),
                null) as DalsaTix.Core.Model.Activities.CaptureActivities.VerificationCaptureActivity;

            // Base node fields are converted first, then the settings are assigned, so the
            // settings conversion decides the final core settings.
            node = (DalsaTix.Core.Model.Activities.CaptureActivities.VerificationCaptureActivity)ConvertToCoreModel(node);
            node.ActivitySettings = (DalsaTix.Core.Model.Activities.ActivitySettings)((VerificationCaptureActivitySettings)ActivitySettings).ConvertToCoreModel();

            return node;
        }

        /// <summary>
        /// Converts Core model VerificationCaptureActivity node to SDK.
        /// </summary>
        /// <param name="coreModelObject">Core model object Node.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A core node of another type gives null here and makes the settings conversion below
            // throw.
            var verificationCaptureActivity = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.VerificationCaptureActivity;

            base.ConvertFromCoreModel(coreModelObject);
            ActivitySettings.ConvertFromCoreModel(verificationCaptureActivity.ActivitySettings);
        }
    }
}
