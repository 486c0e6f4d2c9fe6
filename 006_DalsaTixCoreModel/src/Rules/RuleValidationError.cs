/*
 * Describes one rule validation failure: a message plus the identities of the process, form, form
 * action, node and skin where it occurred, all serialized as data members. The constructor
 * pre-creates the process, node, skin and form identities, but the form action identity stays null
 * until set. A matching collection type holds a list of such errors.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;

#endregion

namespace DalsaTix.Core.Model.Rules
{
	[DataContract]
	public class RuleValidationError
	{
		#region Constructors

		public RuleValidationError()
		{
			this.ProcessIdentity = new ProcessIdentity();
			this.NodeIdentity = new NodeIdentity();
			this.SkinIdentity = new SkinIdentity();
			this.FormIdentity = new FormIdentity();
		}

		#endregion

		#region Public Properties

		[DataMember]
		public ProcessIdentity ProcessIdentity
		{
			get;
			set;
		}

		[DataMember]
		public FormIdentity FormIdentity
		{
			get;
			set;
		}

		[DataMember]
		public FormActionIdentity FormActionIdentity
		{
			get;
			set;
		}

		[DataMember]
		public NodeIdentity NodeIdentity
		{
			get;
			set;
		}

		[DataMember]
		public SkinIdentity SkinIdentity
		{
			get;
			set;
		}

		[DataMember]
		public String ErrorMessage
		{
			get;
			set;
		}

		#endregion
	}

	#region RuleValidationErrorCollection

	[CollectionDataContract]
	public class RuleValidationErrorCollection : BaseCollection<RuleValidationError>
	{
	}

	#endregion
}
