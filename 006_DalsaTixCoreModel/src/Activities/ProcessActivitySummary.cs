namespace DalsaTix.Core.Model.Activities
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// This is a DTO class.  
    /// This class is used to transfer the activities information for a process.
    /// </summary>
    [DataContract]
    public class ProcessActivitySummary
    {
        #region Fields

        private ProcessActivityIdentity processActivityIdentity = new ProcessActivityIdentity();
        private ActivityType activityType = ActivityType.OrdinaryActivity;
        private bool storeVariableHistory = true;
        private string associatedFile = string.Empty;
        private VariableCollection inputVariables = new VariableCollection();
        private VariableCollection outputVariables = new VariableCollection();
        private CategoryIdentity categoryIdentity = new CategoryIdentity();
        #endregion

        #region Constructors

        /// <summary>
        /// This constructor will initialize the object.
        /// </summary>
        public ProcessActivitySummary()
        {
            this.Initialize();
        }
        #endregion

        #region Properties

        /// <summary>
        /// This property get/sets the identity of the activity.
        /// </summary>
        [DataMember]
        public ProcessActivityIdentity ProcessActivityIdentity
        {
            get
            {
                return this.processActivityIdentity;
            }

            set
            {
                processActivityIdentity = value;
            }
        }

        /// <summary>
        /// This property get/sets the activity type.
        /// </summary>
        [DataMember]
        public ActivityType ActivityType
        {
            get
            {
                return activityType;
            }

            set
            {
                activityType = value;
            }
        }

        /// <summary>
        /// This property get/sets a variable of StoreVariableHistory. 
        /// Specifies whether the changes to activity input and output variable values are stored in a history file.
        /// </summary>
        [DataMember]
        public bool StoreVariableHistory
        {
            get
            {
                return storeVariableHistory;
            }

            set
            {
                storeVariableHistory = value;
            }
        }

        /// <summary>
        /// This property get/sets the associated file.
        /// </summary>
        [DataMember]
        public string AssociatedFile
        {
            get
            {
                return associatedFile;
            }

            set
            {
                associatedFile = value;
            }
        }

        /// <summary>
        /// This property get/set an activity design time type.
        /// </summary>
        [DataMember]
        public short ActivityDesignTimeType { get; set; }

        /// <summary>
        /// This property get/sets the input variables for the activitiy.
        /// </summary>
        [DataMember]
        public VariableCollection InputVariables
        {
            get
            {
                return inputVariables;
            }

            set
            {
                inputVariables = value;
            }
        }

        /// <summary>
        /// This property get/sets the output variables for the activitiy.
        /// </summary>
        [DataMember]
        public VariableCollection OutputVariables
        {
            get
            {
                return outputVariables;
            }

            set
            {
                outputVariables = value;
            }
        }

        /// <summary>
        /// This property get/sets the identity of the category for the activity.
        /// </summary>
        [DataMember]
        public CategoryIdentity CategoryIdentity
        {
            get
            {
                return categoryIdentity;
            }

            set
            {
                categoryIdentity = value;
            }
        }

        /// <summary>
        /// This property get/set a BusinessProcessSettings XML string.
        /// </summary>
        [DataMember]
        public string BusinessProcessSettingsXmlString { get; set; }

        /// <summary>
        /// This property get/set a variable wheather an activity is MFP ready or not. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="MFP", Justification="This is keyword here")]
        [DataMember]
        public MFPReady MFPReady { get; set; }
        #endregion

        /// <summary>
        /// Deserialization bypasses the constructor and field initializers, so this restores the
        /// defaults that a payload may leave out. Anything missing would otherwise end up null,
        /// false or zero instead.
        /// </summary>
        private void Initialize()
        {
            // This goes through the property setter, while the other assignments write fields
            // directly; both reach the same field.
            this.ProcessActivityIdentity = new ProcessActivityIdentity();

            this.activityType = ActivityType.OrdinaryActivity;

            // StoreVariableHistory defaults to true, so a payload without the member still keeps
            // history. Without this reset a bool would read false after deserialization.
            this.storeVariableHistory = true;

            // This keeps the settings string non-null when the member is absent.
            this.BusinessProcessSettingsXmlString = string.Empty;
        }

        /// <summary>
        /// The variable collections, AssociatedFile and CategoryIdentity are not reset here, so
        /// after deserialization they are null unless the payload supplies them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
