using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Represents a core form identity
	/// </summary>
	[DataContract]
	public class FormTypeIdentity
	{
		private short id;

		/// <summary>
		/// Initializes a new instance of the <see cref="FormTypeIdentity"/> class.
		/// </summary>
		/// <param name="id">The ID.</param>
		public FormTypeIdentity(short id)
		{
			Id = id;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FormTypeIdentity"/> class.
		/// </summary>
		public FormTypeIdentity()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets a ID.
		/// </summary>
		/// <value>The id.</value>
		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "FormTypeIdentity", Justification = "This is required for logging")]
		public short Id
		{
			get
			{
				// A non-positive id with a known name is resolved by name through the core form
				// service. Each read repeats the call until a positive id comes back.
				if (automaticallyPopulate && id <= 0 && !string.IsNullOrEmpty(Name))
				{
					DalsaTix.Common.Logging.Logger.LogMessage("FormTypeIdentity.Id - get Id via automaticallyPopulate", DalsaTix.Common.Logging.LogCategory.Diagnostic);
					using (var channelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
					{
						FormTypeIdentity formTypeIdentity = channelFactory.CreateChannel().GetFormTypeIdentity(GlobalSettings.SystemSessionId, this);
						if (formTypeIdentity != null)
						{
							// A null reply leaves the id unchanged.
							id = formTypeIdentity.id;
						}
					}
				}
				return id;
			}
			set
			{
				id = value;
			}
		}
		private bool automaticallyPopulate = true;

		/// <summary>
		/// Gets or sets a value indicating whether [automatically populate].
		/// </summary>
		/// <value><c>true</c> if [automatically populate]; otherwise, <c>false</c>.</value>
		public bool AutomaticallyPopulate
		{
			get { return automaticallyPopulate; }
			set { automaticallyPopulate = value; }
		}

		/// <summary>
		/// Get or sets the Name of the Form
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// Reads the field, not Id, so formatting never triggers a service lookup.
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}", id, Name, AutomaticallyPopulate);
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			// Stops Id from calling the service while the serializer reads it. The flag is not
			// reset afterwards, so this instance stays without lookup.
			automaticallyPopulate = false;
		}

		private void Initialize()
		{
			automaticallyPopulate = true;
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// AutomaticallyPopulate is not a data member, so a received copy always starts with
			// lookup enabled.
			Initialize();
		}
	}
}
