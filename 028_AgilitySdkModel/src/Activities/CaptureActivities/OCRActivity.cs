using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;


namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// Data contract for the text-recognition capture step; the name and namespace identify it on
    /// the wire.
    /// </summary>
    [DataContract(Name = "OCRActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Dependency upon SDK, Core model, Server model, EPF, Validation classes")]
    public class OCRActivity : ActivityNode
    {
        #region Public Constructors
        /// <summary>
        /// The default constructor sets the properties to a well known value.
        /// </summary>
        public OCRActivity()
        {
            // This node always has a type of OCRActivity
            NodeType = (Int16)DalsaTix.Core.Model.Enumerations.NodeType.OCRActivity;

            // Construct the default activity settings deriving type for this activity
            this.ActivitySettings = new OCRActivitySettings();
            
            // Default icon color group 
            NodeColorGroup = NodeColorGroupType.Applications;
        }

        /// <summary>
        /// Constructs a OCRActivity without a GUID
        /// </summary>
        /// <param name="process">The process owning this instance of a OCRActivity (null is an error)</param>
        public OCRActivity(ProcessSummary process)
            : base(process)
        {
            // This node always has a type of OCRActivity
            NodeType = (Int16)DalsaTix.Core.Model.Enumerations.NodeType.OCRActivity;

            // Construct the default activity settings deriving type for this activity
            this.ActivitySettings = new OCRActivitySettings();
            
            // Default icon color group 
            NodeColorGroup = NodeColorGroupType.Applications;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Each option has a literal value and a matching Variable property; both are stored and
        /// converted, and nothing here chooses between them.
        /// </summary>
        [DataMember(Name = "DetectOrientation", Order = 0, IsRequired = false)]
        public bool DetectOrientation
        {
            // The cast relies on the constructors installing OCRActivitySettings as
            // ActivitySettings.
            get { return ((OCRActivitySettings)ActivitySettings).DetectOrientation; }
            set { ((OCRActivitySettings)ActivitySettings).DetectOrientation = value; }
        }

        [DataMember(Name = "DetectOrientationVariable", Order = 1, IsRequired = false)]
        public VariableIdentity2 DetectOrientationVariable
        {
            get { return ((OCRActivitySettings)ActivitySettings).DetectOrientationVariable; }
            set { ((OCRActivitySettings)ActivitySettings).DetectOrientationVariable = value; }
        }

        /// <summary>
        /// OCRMode crosses the wire as a short and is cast to the core OCRMode enumeration on
        /// conversion.
        /// </summary>
        [DataMember(Name = "OCRMode", Order = 2, IsRequired = false)]
        public short OCRMode  
        {
            get { return ((OCRActivitySettings)ActivitySettings).OCRMode; } 
            set { ((OCRActivitySettings)ActivitySettings).OCRMode = value; }
        }

        [DataMember(Name = "OCRModeVariable", Order = 3, IsRequired = false)]
        public VariableIdentity2 OCRModeVariable
        {
            get { return ((OCRActivitySettings)ActivitySettings).OCRModeVariable; }
            set { ((OCRActivitySettings)ActivitySettings).OCRModeVariable = value; }
        }

        [DataMember(Name = "Language", Order = 4, IsRequired = false)]
        public string Language
        {
            get { return ((OCRActivitySettings)ActivitySettings).Language; }
            set { ((OCRActivitySettings)ActivitySettings).Language = value; }
        }

        [DataMember(Name = "LanguageVariable", Order = 5, IsRequired = false)]
        public VariableIdentity2 LanguageVariable
        {
            get { return ((OCRActivitySettings)ActivitySettings).LanguageVariable; }
            set { ((OCRActivitySettings)ActivitySettings).LanguageVariable = value; }
        }

        /// <summary>
        /// This variable is declared before its literal CreatePerfectedImage (Order 6 then 7),
        /// unlike the other pairs; Order values fix the serialized sequence, so changing them
        /// alters the contract.
        /// </summary>
        [DataMember(Name = "CreatePerfectedImageVariable", Order = 6, IsRequired = false)]
        public VariableIdentity2 CreatePerfectedImageVariable
        {
            get { return ((OCRActivitySettings)ActivitySettings).CreatePerfectedImageVariable; }
            set { ((OCRActivitySettings)ActivitySettings).CreatePerfectedImageVariable = value; }
        }

        [DataMember(Name = "CreatePerfectedImage", Order = 7, IsRequired = false)]
        public bool CreatePerfectedImage
        {
            get { return ((OCRActivitySettings)ActivitySettings).CreatePerfectedImage; }
            set { ((OCRActivitySettings)ActivitySettings).CreatePerfectedImage = value; }
        }

        /// <summary>
        /// ProviderName and Language are passed through as given; null or empty strings are not
        /// checked here.
        /// </summary>
        [DataMember(Name = "ProviderName", Order = 8, IsRequired = false)]
        public string ProviderName
        {
            get { return ((OCRActivitySettings)ActivitySettings).ProviderName; }
            set { ((OCRActivitySettings)ActivitySettings).ProviderName = value; }
        }

        [DataMember(Name = "StoreRawJsonResults", Order = 9, IsRequired = false)]
        public bool StoreRawJsonResults
        {
            get { return ((OCRActivitySettings)ActivitySettings).StoreRawJsonResults; }
            set { ((OCRActivitySettings)ActivitySettings).StoreRawJsonResults = value; }
        }

        [DataMember(Name = "StoreRawJsonResultsVariable", Order = 10, IsRequired = false)]
        public VariableIdentity2 StoreRawJsonResultsVariable
        {
            get { return ((OCRActivitySettings)ActivitySettings).StoreRawJsonResultsVariable; }
            set { ((OCRActivitySettings)ActivitySettings).StoreRawJsonResultsVariable = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Returns this object converted to a Core model object
        /// </summary>
        /// <returns>A Core object representative of this object</returns>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // Process must be non-null, because its core conversion is called to build the node.
            DalsaTix.Core.Model.Nodes.Node retVal = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)NodeType, Process.ConvertToCoreModel());

            // The cast assumes the factory returns the core OCR node for the fixed NodeType.
            DalsaTix.Core.Model.Activities.CaptureActivities.OCRActivity convertedRetval = (DalsaTix.Core.Model.Activities.CaptureActivities.OCRActivity)ConvertToCoreModel(retVal);
            // set properties here that are exposed on this derived object
            convertedRetval.ActivitySettings = (DalsaTix.Core.Model.Activities.ActivitySettings)(((OCRActivitySettings)this.ActivitySettings).ConvertToCoreModel());
            // The settings are assigned after the base mapping, so the converted OCR settings are
            // what the core node carries.
            return convertedRetval;
        }

        /// <summary>
        /// Initializes this object with the properties of the supplied Core model object.  The fields that are set to null on the Core model 
        /// object will be initialized to default values on this object.
        /// </summary>
        /// <param name="coreModelObject">A Core model object with data to be loaded into this object instance</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            // Only null is rejected; a node of another type is handled by the "as" cast below.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A non-OCR core node yields null here and throws when its ActivitySettings are read.
            DalsaTix.Core.Model.Activities.CaptureActivities.OCRActivity oCRActivity = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.OCRActivity;

            // convert base
            base.ConvertFromCoreModel(coreModelObject);

            // Now convert the Activity settings
            this.ActivitySettings.ConvertFromCoreModel(oCRActivity.ActivitySettings);
        }
        #endregion Public Methods
    }
}
