/*
 * Data-contract collection of FormColumn items, built on BaseCollection with the core
 * Forms.FormColumn type as its paired model type; it adds no members.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms;
namespace Agility.Sdk.Model.Forms {
	[CollectionDataContract(Name = "FormColumnCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class FormColumnCollection : BaseCollection<FormColumn, DalsaTix.Core.Model.Forms.FormColumn> {		
		
		#region Constructor(s)
		
		public FormColumnCollection () : base () {}
		
		#endregion
	}
}
