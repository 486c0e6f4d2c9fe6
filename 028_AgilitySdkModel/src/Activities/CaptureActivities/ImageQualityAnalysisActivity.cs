using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;


namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// Data contract for the image-quality capture step. The contract name and namespace are part
    /// of the wire format, so renaming either breaks clients that exchange this node with the
    /// service.
    /// </summary>
    [DataContract(Name = "ImageQualityAnalysisActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Dependency upon SDK, Core model, Server model, EPF, Validation classes")]
    public class ImageQualityAnalysisActivity : ActivityNode
    {
        #region Public Constructors
        /// <summary>
        /// The default constructor sets the properties to a well known value.
        /// </summary>
        public ImageQualityAnalysisActivity()
        {
            // This node always has a type of ImageQualityAnalysisActivity
            NodeType = (Int16)DalsaTix.Core.Model.Enumerations.NodeType.ImageQualityAnalysisActivity;

            // Construct the default activity settings deriving type for this activity
            this.ActivitySettings = new ImageQualityAnalysisActivitySettings();
            
            // Default icon color group 
            NodeColorGroup = NodeColorGroupType.Applications;
        }

        /// <summary>
        /// Constructs a ImageQualityAnalysisActivity without a GUID
        /// </summary>
        /// <param name="process">The process owning this instance of a ImageQualityAnalysisActivity (null is an error)</param>
        public ImageQualityAnalysisActivity(ProcessSummary process)
            : base(process)
        {
            // This node always has a type of ImageQualityAnalysisActivity
            NodeType = (Int16)DalsaTix.Core.Model.Enumerations.NodeType.ImageQualityAnalysisActivity;

            // Construct the default activity settings deriving type for this activity
            this.ActivitySettings = new ImageQualityAnalysisActivitySettings();
            
            // Default icon color group 
            NodeColorGroup = NodeColorGroupType.Applications;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Each threshold property is a pass-through to the typed settings object, so the node and
        /// its ActivitySettings always hold the same value and only the settings copy is converted
        /// to the core model.
        /// </summary>
        [DataMember(Name = "BlurThreshold", Order = 0, IsRequired = false)]
        public short BlurThreshold
        {
            // The cast relies on the constructors installing ImageQualityAnalysisActivitySettings;
            // if ActivitySettings is replaced with another settings type, this throws
            // InvalidCastException.
            get { return ((ImageQualityAnalysisActivitySettings)ActivitySettings).BlurThreshold; }
            set { ((ImageQualityAnalysisActivitySettings)ActivitySettings).BlurThreshold = value; }
        }

        /// <summary>
        /// Order values must stay unique and stable, because the data contract serializer writes
        /// members in this order and existing clients expect it.
        /// </summary>
        [DataMember(Name = "BlurPercentThreshold", Order = 1, IsRequired = false)]
        public short BlurPercentThreshold
        {
            get { return ((ImageQualityAnalysisActivitySettings)ActivitySettings).BlurPercentThreshold; }
            set { ((ImageQualityAnalysisActivitySettings)ActivitySettings).BlurPercentThreshold = value; }
        }

        [DataMember(Name = "UnderSaturationThreshold", Order = 2, IsRequired = false)]
        public short UnderSaturationThreshold
        {
            get { return ((ImageQualityAnalysisActivitySettings)ActivitySettings).UnderSaturationThreshold; }
            set { ((ImageQualityAnalysisActivitySettings)ActivitySettings).UnderSaturationThreshold = value; }
        }

        [DataMember(Name = "UnderSaturationPercentThreshold", Order = 3, IsRequired = false)]
        public short UnderSaturationPercentThreshold
        {
            get { return ((ImageQualityAnalysisActivitySettings)ActivitySettings).UnderSaturationPercentThreshold; }
            set { ((ImageQualityAnalysisActivitySettings)ActivitySettings).UnderSaturationPercentThreshold = value; }
        }

        [DataMember(Name = "OversaturationThreshold", Order = 4, IsRequired = false)]
        public short OversaturationThreshold
        {
            get { return ((ImageQualityAnalysisActivitySettings)ActivitySettings).OversaturationThreshold; }
            set { ((ImageQualityAnalysisActivitySettings)ActivitySettings).OversaturationThreshold = value; }
        }

        [DataMember(Name = "OversaturationPercentThreshold", Order = 5, IsRequired = false)]
        public short OversaturationPercentThreshold
        {
            get { return ((ImageQualityAnalysisActivitySettings)ActivitySettings).OversaturationPercentThreshold; }
            set { ((ImageQualityAnalysisActivitySettings)ActivitySettings).OversaturationPercentThreshold = value; }
        }

        /// <summary>
        /// Carried as a short on the wire and cast to RejectDocumentsOnExceptionsType in the core
        /// model, so the number must match a member of that enumeration.
        /// </summary>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 6, IsRequired = false)]
        public short RejectDocumentsOnExceptions
        {
            get { return ((ImageQualityAnalysisActivitySettings)ActivitySettings).RejectDocumentsOnExceptions; }
            set { ((ImageQualityAnalysisActivitySettings)ActivitySettings).RejectDocumentsOnExceptions = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>   
        /// let this class manage the node's exposed properties
        /// </summary>
        /// <param name="nodeToMap"></param>
        public void MapProperties(Node nodeToMap)
        {
            // A null node is rejected here before the base mapping runs.
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Returns this object converted to a Core model object
        /// </summary>
        /// <returns>A Core object representative of this object</returns>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // The core node is built from NodeType, which the constructors fix, so the factory
            // receives the image-quality node type. Process must be set, otherwise
            // Process.ConvertToCoreModel() dereferences null.
            DalsaTix.Core.Model.Nodes.Node retVal = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)NodeType, Process.ConvertToCoreModel());

            // The base conversion maps the shared node fields; the cast assumes the factory
            // returned the core image-quality type for this NodeType.
            DalsaTix.Core.Model.Activities.CaptureActivities.ImageQualityAnalysisActivity convertedRetval = (DalsaTix.Core.Model.Activities.CaptureActivities.ImageQualityAnalysisActivity)ConvertToCoreModel(retVal);
            // set properties here that are exposed on this derived object
            convertedRetval.ActivitySettings = (DalsaTix.Core.Model.Activities.ActivitySettings)(((ImageQualityAnalysisActivitySettings)this.ActivitySettings).ConvertToCoreModel());
            // Settings are converted separately and replace whatever the base conversion left on
            // the core node.
            return convertedRetval;
        }

        /// <summary>
        /// Initializes this object with the properties of the supplied Core model object.  The fields that are set to null on the Core model 
        /// object will be initialized to default values on this object.
        /// </summary>
        /// <param name="coreModelObject">A Core model object with data to be loaded into this object instance</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            // A null argument is rejected here, but a node of another type passes and turns the
            // cast below into null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // An "as" cast is used, so a non-matching core node becomes null and fails only when
            // its ActivitySettings are read below.
            DalsaTix.Core.Model.Activities.CaptureActivities.ImageQualityAnalysisActivity imageQualityAnalysisActivity = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.ImageQualityAnalysisActivity;

            // convert base
            base.ConvertFromCoreModel(coreModelObject);

            // Now convert the Activity settings
            this.ActivitySettings.ConvertFromCoreModel(imageQualityAnalysisActivity.ActivitySettings);
        }
        #endregion Public Methods
    }
}
