#region Imports

using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;

#endregion Imports
namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Settings for a resource picker form control. It is sent as a data contract, so defaults that
    /// must hold for both new and deserialized instances are set in Initialize.
    /// </summary>
    [DataContract]
    public class ResourceTreeControl : FormControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceTreeControl" /> class.
        /// </summary>
        public ResourceTreeControl()
        {
            // Only the parameterless constructor applies the defaults. The form-identity
            // constructor leaves Label and Font null until they are assigned.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceTreeControl" /> class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public ResourceTreeControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.ResourceTree)
        {
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether [show categories].
        /// </summary>
        /// <value><c>true</c> if [show categories]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowCategories { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show groups].
        /// </summary>
        /// <value><c>true</c> if [show groups]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowGroups { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show workers].
        /// </summary>
        /// <value><c>true</c> if [show workers]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowWorkers { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show external users].
        /// </summary>
        /// <value><c>true</c> if [show external users]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowExternalUsers { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show roles].
        /// </summary>
        /// <value><c>true</c> if [show roles]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowRoles { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show role members].
        /// </summary>
        /// <value><c>true</c> if [show role members]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowRoleMembers { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [consume workers].
        /// </summary>
        /// <value><c>true</c> if [consume workers]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ConsumeWorkers { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [consume roles].
        /// </summary>
        /// <value><c>true</c> if [consume roles]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ConsumeRoles { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [consume role members].
        /// </summary>
        /// <value><c>true</c> if [consume role members]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ConsumeRoleMembers { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [consume external users].
        /// </summary>
        /// <value><c>true</c> if [consume external users]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ConsumeExternalUsers { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [consume groups].
        /// </summary>
        /// <value><c>true</c> if [consume groups]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ConsumeGroups { get; set; }

        /// <summary>
        /// Gets or sets the process identity.
        /// </summary>
        /// <value>The process identity.</value>
        [DataMember]
        public ProcessIdentity ProcessId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [IncludeAllCategory].
        /// </summary>
        /// <value><c>true</c> if [include all category]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IncludeAllCategory { get; set; }

        /// <summary>
        /// Gets or sets the supervisors only.
        /// </summary>
        /// <value>The supervisors only.</value>
        [DataMember]
        public bool SupervisorsOnly { get; set; }

        /// <summary>
        /// Gets or sets the supervisor level.
        /// </summary>
        /// <value>The supervisor level.</value>
        [DataMember]
        public SupervisorLevel SupervisorLevel { get; set; }

        /// <summary>
        /// Gets or sets the subordinates only.
        /// </summary>
        /// <value>The subordinates only.</value>
        [DataMember]
        public bool SubordinatesOnly { get; set; }

        /// <summary>
        /// Gets or sets the subordinate type.
        /// </summary>
        /// <value>The subordinate type.</value>
        [DataMember]
        public SubordinateType SubordinateType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show basic search].
        /// </summary>
        /// <value><c>true</c> if [show basic search]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowBasicSearch { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show advanced search].
        /// </summary>
        /// <value><c>true</c> if [show advanced search]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowAdvancedSearch { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show icons].
        /// </summary>
        /// <value><c>true</c> if [show icons]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowIcons { get; set; }
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        [DataMember]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [consume categories].
        /// </summary>
        /// <value><c>true</c> if [consume categories]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ConsumeCategories { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [include users only].
        /// </summary>
        /// <value><c>true</c> if [include users only]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IncludeUsersOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [multi select].
        /// </summary>
        /// <value><c>true</c> if [multi select]; otherwise, <c>false</c>.</value>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "Spelling is OK")]
        public bool MultiSelect { get; set; }
        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        [DataMember]
        public LabelControl Label { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show label].
        /// </summary>
        /// <value><c>true</c> if [show label]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowLabel { get; set; }
        /// <summary>
        /// Gets or sets the label position.
        /// </summary>
        /// <value>The label position.</value>
        [DataMember]
        public LabelPosition LabelPosition { get; set; }

        
        /// <summary>
        /// Gets or sets the type of the supervisor.
        /// </summary>
        /// <value>The type of the supervisor.</value>
        [DataMember]
        public SupervisorType SupervisorType { get; set; }
        /// <summary>
        /// Gets or sets the supervisor.
        /// </summary>
        /// <value>The supervisor.</value>
        [DataMember]
        public ResourceIdentity Supervisor { get; set; }
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [DataMember]
        public CategoryIdentity Category { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [show dynamic resources].
        /// </summary>
        /// <value><c>true</c> if [show dynamic resources]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ShowDynamicResources { get; set; }
        /// <summary>
        /// Gets or sets the dynamic resources filter type.
        /// </summary>
        /// <value>The dynamic resources filter type.</value>
        [DataMember]
        public DynamicResourceFilterType DynamicResourcesFilterType { get; set; }

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		/// <value>The font.</value>
		[DataMember]
        public FontInfo Font { get; set; }
        
        #endregion Properties

        #region Private Methods
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Label and Font are created here so a new control, or one whose stream omits these
            // members, never holds them as null.
            Label = new LabelControl();
            // Dynamic resources are off by default. The filter type below only matters once
            // ShowDynamicResources is turned on.
            ShowDynamicResources = false;
            DynamicResourcesFilterType = DynamicResourceFilterType.Resource;
			Font = new FontInfo();
        }
        #endregion Private Methods

        #region Event Handlers
        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer does not run constructors. Setting defaults before
            // members are read means any member missing from the stream, for example one written
            // by an older contract, keeps its default. Members present in the stream overwrite
            // these values.
            Initialize();
        }
        #endregion Event Handlers
    }
}
