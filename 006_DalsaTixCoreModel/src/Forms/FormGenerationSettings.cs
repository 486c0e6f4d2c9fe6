using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Represents Form generation settings for Standard Screens
	/// </summary>
	[DataContract]
	public class FormGenerationSettings
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FormGenerationSettings"/> class.
		/// </summary>
		public FormGenerationSettings()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FormGenerationSettings"/> class.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		public FormGenerationSettings(ProcessIdentity processIdentity)
			: this()
		{
			// this() has already run, so identity exists. The argument is validated before any of
			// its members are read.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			// Values are copied into the instance owned here rather than adopting the caller's
			// object, so later changes to processIdentity do not reach these settings.
			identity.Id = processIdentity.Id;
			identity.Name = processIdentity.Name;
			identity.Version = processIdentity.Version;
		}

		#endregion

		/// <summary>
		/// Gets and sets identity
		/// </summary>
		[DataMember]
		public ProcessIdentity Identity
		{
			get { return identity; }
			set { identity = value; }
		}
		private ProcessIdentity identity;

		/// <summary>
		/// Get and sets NodeIdentity
		/// </summary>
		[DataMember]
		public NodeIdentity NodeIdentity
		{
			get { return nodeIdentity; }
			set { nodeIdentity = value; }
		}
		private NodeIdentity nodeIdentity;

		/// <summary>
		/// Gets or sets a value indicating whether to update the associated filename.
		/// </summary>
		/// <value><c>true</c> if [update associated file]; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool UpdateAssociatedFile
		{
			get { return updateAssociatedFile; }
			set { updateAssociatedFile = value; }
		}

		private bool updateAssociatedFile;

		/// <summary>
		/// Gets or sets the name of the associated file.
		/// </summary>
		/// <value>The name of the associated file.</value>
		[DataMember]
		public string AssociatedFileName
		{
			get { return associatedFileName; }
			set { associatedFileName = value; }
		}

		private string associatedFileName;

		#region Standard Screen Properties

		/// <summary>
		/// Gets or sets a value indicating whether [use manual logon].
		/// </summary>
		/// <value><c>true</c> if [use manual logon]; otherwise, <c>false</c>.</value>
		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Logon", Justification = "Ok")]
		public bool UseManualLogon { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [use password].
		/// </summary>
		/// <value><c>true</c> if [use password]; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool UsePassword { get; set; }

		/// <summary>
		/// Gets or sets the type of the log on form.
		/// </summary>
		/// <value>The type of the log on form.</value>
		[DataMember]
		public LogOnFormType LogOnFormType { get; set; }
		#endregion

		private void Initialize()
		{
			// Identities start as empty instances and the file name as an empty string, so readers
			// never see null for these four members. The logon settings are not set here and keep
			// their type defaults.
			identity = new ProcessIdentity();
			nodeIdentity = new NodeIdentity();
			updateAssociatedFile = false;
			associatedFileName = string.Empty;
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips constructors, so defaults are applied here. Values present in
			// the payload then overwrite them.
			Initialize();
		}
	}
}
