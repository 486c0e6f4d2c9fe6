/*
 * Serializable entry for one job list action: its action type, whether it is displayed, and its
 * confirmation message.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{
	using DalsaTix.Core.Model.Enumerations;
	
	using System.Runtime.Serialization;

	[DataContract]
	public class JobListActionItem
	{
		[DataMember]
		public JobActionType ActionType { get; set; }

		[DataMember]
		public bool Display { get; set; }

		[DataMember]
		public string ConfirmationMessage { get; set; }
	}
}
