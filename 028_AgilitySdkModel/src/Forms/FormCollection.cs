/*
 * Data-contract collection of SDK Form items, built on BaseCollection with the core Forms.Form
 * type as its paired second type argument.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Forms;
namespace Agility.Sdk.Model.Forms {	
	[CollectionDataContract(Name = "FormCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class FormCollection : BaseCollection<Form, DalsaTix.Core.Model.Forms.Form> {
		public FormCollection () : base() {
		}
	}
}
