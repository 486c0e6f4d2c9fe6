using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
	/// <summary>
	/// A wrapper class that's meant to pair a form control variable with a unique variable identifier. For use in the runtime agent event execution
	/// process, so that the runtime can determine the control being executed, then link the control variable to the associated underlying Agility
	/// session variable.
	/// </summary>
	[DataContract]
	public class VariableMappedItem
	{
		/// <summary>
		/// The Agility identifier of a session variable being mapped to the particular control variable.
		/// </summary>
		[DataMember]
		public VariableIdentity Identity { get; set; }

		/// <summary>
		/// The control variable being mapped to the underlying Agility session variable.
		/// </summary>
		[DataMember]
		public MappedItem MappedItem { get; set; }
	}
}
