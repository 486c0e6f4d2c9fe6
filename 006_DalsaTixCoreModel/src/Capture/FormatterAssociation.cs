using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ServiceModel;
using DalsaTix.Core.Model.Capture.Formatting;

namespace DalsaTix.Core.Model.Capture {
	/// <summary>
	/// Formatter association.
	/// </summary>
	[DataContract]
	public class FormatterAssociation {

		/// <summary>
		/// Constructor.
		/// </summary>
		public FormatterAssociation() {
			// FormatterIdentity starts as an empty object, while AssociationInfo starts null.
			Initialize();
		}


		/// <summary>
		/// Gets or sets association info.
		/// </summary>
		[DataMember]
		public string AssociationInfo { get; set; }

		/// <summary>
		/// Gets or sets the identity of the formatter.
		/// </summary>
		[DataMember]
		public FormatterIdentity FormatterIdentity { get; set; }


		/// <summary>
		/// Initializes instance variables to their default values.
		/// </summary>
		private void Initialize() {
			// A fresh identity per instance keeps formatter associations independent of each
			// other.
			this.FormatterIdentity = new FormatterIdentity();
		}

		/// <summary>
		/// Called by the WCF runtime to deserialize our object.  We need this because DataContractSerializer
		/// does not call the default constructor.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context) {
			// Runs before members are read, so an omitted identity remains an empty object.
			Initialize();
		}
	}
}
