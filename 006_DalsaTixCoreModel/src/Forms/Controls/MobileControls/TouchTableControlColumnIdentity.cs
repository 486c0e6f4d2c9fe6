/*
 * Holds a touch table column's string Id as a data contract. Id starts unset, and Initialize, run
 * from the constructor and the deserialization hook, sets nothing.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
	[DataContract(Name = "TouchTableControlColumnIdentity")]
	public class TouchTableControlColumnIdentity
	{
		public TouchTableControlColumnIdentity()
		{
			Initialize();
		}

		#region DataMembers

		[DataMember]
		public string Id { get; set; }

		#endregion

		#region Private Methods
		private void Initialize()
		{
		}

		#endregion

		#region DataMember Event Handlers
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
		#endregion
	}
}
