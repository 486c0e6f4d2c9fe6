/*
 * Serializable record linking a variable, its parent variable and a node, with an association type
 * and usage. Construction and deserialization both call Initialize, so the three identity
 * properties start as empty objects rather than null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Variables
{
	[DataContract]
	public class VariableAssociation
	{

		public VariableAssociation() : base()
		{
			Initialize();
		}

		[DataMember]
		public string Id { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public AssociationType AssociationType { get; set; }
		[DataMember]
		public Usage Usage { get; set; }
		[DataMember]
		public VariableIdentity Identity { get; set; }
		[DataMember]
		public VariableIdentity ParentVariable { get; set; }
		[DataMember]
		public NodeIdentity NodeIdentity { get; set; }

		private void Initialize()
		{
			this.Identity = new VariableIdentity();
			this.NodeIdentity = new NodeIdentity();
			this.ParentVariable = new VariableIdentity();
		}

		/// <summary>
		/// DataContractSerializer skips constructors, so this hook supplies the same defaults;
		/// identities present in the payload then replace them.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
			
		}
	}
}
