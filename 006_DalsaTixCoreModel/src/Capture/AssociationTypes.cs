using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ServiceModel;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Capture {
	/// <summary>
	/// Business rules association
	/// </summary>
	[DataContract]
	public class BusinessRuleAssociation {
		/// <summary>
		/// Constructor.
		/// </summary>
		public BusinessRuleAssociation() {
			// Only RuleIdentity gets a starting value. ProcessIdentity and AssociationInfo start
			// null.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the identitity of the process.
		/// </summary>
		[DataMember]
		public ProcessIdentity ProcessIdentity { get; set; }


		/// <summary>
		/// Gets or sets the identity of the rule.
		/// </summary>
		[DataMember]
		public BusinessRuleIdentity RuleIdentity { get; set; }

		/// <summary>
		/// Gets or sets association info.
		/// </summary>
		[DataMember]
		public string AssociationInfo { get; set; }


		/// <summary>
		/// Initializes instance variables to their default values.
		/// </summary>
		private void Initialize() {
			// An empty rule identity lets callers set its members directly on a new association
			// without a null check.
			this.RuleIdentity = new BusinessRuleIdentity();
		}

		/// <summary>
		/// Called by the WCF runtime to deserialize our object.  We need this because DataContractSerializer
		/// does not call the default constructor.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context) {
			// A message that omits the rule identity still yields an empty one rather than null.
			Initialize();
		}
	}


	/// <summary>
	/// Folder type association
	/// </summary>
	[DataContract]
	public class FolderTypeAssociations {

		/// <summary>
		/// Constructor.
		/// </summary>
		public FolderTypeAssociations() {
			// Both collections start empty, so a folder type with no rules or formatters
			// serializes empty lists rather than null.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the list of associated business rules.
		/// </summary>
		[DataMember]
		public BusinessRuleAssociationCollection AssociatedRules { get; set; }

		/// <summary>
		/// Gets or sets the list of associed formatters.
		/// </summary>
		[DataMember]
		public FormatterAssociationCollection AssociatedFormatters { get; set; }


		/// <summary>
		/// Initializes instance variables to their default values.
		/// </summary>
		private void Initialize() {
			// Each instance needs its own collections, so adding to one association's list never
			// affects another's.
			this.AssociatedRules = new BusinessRuleAssociationCollection();
			this.AssociatedFormatters = new FormatterAssociationCollection();
		}

		/// <summary>
		/// Called by the WCF runtime to deserialize our object.  We need this because DataContractSerializer
		/// does not call the default constructor.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context) {
			// Collections missing from the message stay empty after deserialization.
			Initialize();
		}
	}
}
