namespace DalsaTix.Core.Model.Capture
{
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.ImageRedaction;
    using DalsaTix.Core.Model.Capture.Validation;
	using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Capture.Verification;
    using Galtarix.CEBPM.ThinClient.DocumentServices;

	/// <summary>
	/// Represents a capture field.
	/// </summary>
	[XmlInclude(typeof(SimpleField))]
	[KnownType(typeof(SimpleField))]
	[XmlInclude(typeof(TableField))]
	[KnownType(typeof(TableField))]
	[DataContract]
	[DebuggerDisplay("Name = {Name}, Inherited = {IsInherited}, Id = {Identity.Id}")]
	public class CaptureField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CaptureField"/> class.
		/// </summary>
		public CaptureField()
		{
			// Sets collections and strings to non-null defaults. Flags start false.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CaptureField"/> class.
		/// </summary>
		/// <param name="field">Field document services.</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "field", Justification = "Required")]
		public CaptureField(Galtarix.CEBPM.ThinClient.DocumentServices.Field field)
		{
			// Sets only the Initialize defaults. Nothing is taken from the field argument.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CaptureField"/> class.
		/// </summary>
		/// <param name="id">Field id.</param>
		/// <param name="name">Field name.</param>
		public CaptureField(string id, string name)
		{
			// Skips Initialize. Description, Validators, Verification, FieldGroupName and
			// FieldGroupId stay null here, unlike the parameterless constructor.
			this.Identity = new FieldIdentity();
			this.Identity.Id = id;
			// Both names start equal. Identity.Name stays empty because it is not set from name.
			this.Name = DisplayName = name;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CaptureField"/> class.
		/// </summary>
		/// <param name="id">Field id.</param>
		/// <param name="name">Field name.</param>
		/// <param name="fieldType">Capture field type.</param>
		public CaptureField(string id, string name, CaptureFieldType fieldType)
			: this(id, name)
		{
			// Runs after the (id, name) constructor, so Initialize is skipped here as well.
			this.FieldType = fieldType;
		}

		/// <summary>
		/// Gets or sets capture field identity.
		/// </summary>
		[DataMember]
		public FieldIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets capture field name.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets capture field display name.
		/// </summary>
		[DataMember]
		public string DisplayName { get; set; }

		/// <summary>
		/// Gets or sets capture field description.
		/// </summary>
		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets capture field type.
		/// </summary>
		[DataMember]
		public CaptureFieldType FieldType { get; set; }

		/// <summary>
		/// Gets or sets capture field validators.
		/// </summary>
		[DataMember]
		public ValidatorIdentityCollection Validators { get; set; }

		/// <summary>
		/// Gets or sets standard field formatter.
		/// </summary>
		[DataMember]
		public FormatterIdentity Formatter { get; set; }

		/// <summary>
		/// Gets or sets capture field verification settings.
		/// </summary>
		[DataMember]
		public VerificationSettings Verification { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether capture field is inherited or not.
		/// </summary>
		[DataMember]
		public bool IsInherited { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether capture field requires manual confirmation.
		/// </summary>
		[DataMember]
		public bool RequireManualFieldConfirmation { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether capture field is always valid or not.
		/// </summary>
		[DataMember]
		public bool AlwaysValid { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the field is overridden.
		/// </summary>
		[DataMember]
		public bool IsOverridden { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the formatter is overridden.
		/// </summary>
		[DataMember]
		public bool IsFormatterOverridden { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the field should be monitored for automatic online learning or not.
		/// </summary>
		[DataMember]
		public bool MonitorForAutomaticOnlineLearning { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this field is editable.
		/// </summary>
		[DataMember]
		public bool Editable { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the field is optional or not.
		/// </summary>
		[DataMember]
		public bool IsOptional { get; set; }

		/// <summary>
		/// Gets or sets collection of business rule formatter inputs.
		/// </summary>
		[DataMember]
		public BusinessRuleFormatterInputCollection FormatterInputs { get; set; }

		/// <summary>
		/// Gets or sets the field group name this field is a part of.
		/// </summary>
		[DataMember]
		public string FieldGroupName { get; set; }

		/// <summary>
		/// Gets or sets the field group id this field is a part of.
		/// </summary>
		[DataMember]
		public string FieldGroupId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether field should be excluded from analytics.
		/// </summary>
		[DataMember]
		public bool ExcludeFromAnalytics { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to store all field changes.
		/// </summary>
		[DataMember]
		public bool AllFieldChanges { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to mask the field value in analytics.
		/// </summary>
		[DataMember]
		public bool MaskValueInAnalytics { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to mask image for the hidden field. 
		/// </summary>
		[DataMember]
		public bool MaskImageForHiddenField { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this field is a predefined column in review and approve UI.
		/// </summary>
		[DataMember]
		public bool IsPredefinedColumn { get; set; }

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		private void Initialize()
		{
			// Formatter stays null when no standard formatter is set. FormatterInputs is not set
			// here and keeps whatever value it had, which is null on a new object.
			this.Description = string.Empty;
			this.Formatter = null;
			this.Identity = new FieldIdentity();
			this.Name = string.Empty;
			this.DisplayName = string.Empty;
			this.AlwaysValid = false;
			this.RequireManualFieldConfirmation = false;
			this.Validators = new ValidatorIdentityCollection();
			this.Verification = new VerificationSettings();
			this.Editable = false;
			this.IsOptional = false;
			this.ExcludeFromAnalytics = false;
			this.AllFieldChanges = false;
			this.MaskValueInAnalytics = false;
			this.FieldGroupName = string.Empty;
			this.FieldGroupId = string.Empty;
			this.IsPredefinedColumn = false;
		}

		/// <summary>
		/// Called on object deserialization.
		/// </summary>
		/// <param name="context">Streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Members missing from the payload keep these defaults, so older payloads still get
			// non-null Validators and Verification.
			this.Initialize();
		}
	}
}
