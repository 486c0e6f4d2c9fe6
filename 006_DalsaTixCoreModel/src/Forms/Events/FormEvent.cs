using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
	/// <summary>
	/// Class to define Form event type and FormActionCollection. 
	/// </summary>
	[DataContract]
	public class FormEvent
	{
		/// <summary>
		/// Initialize FormEvent Class.
		/// </summary>
		public FormEvent()
		{
			Initialize();
		}

		/// <summary>
		/// Identifies Field/Form/Page Event types.
		/// </summary>
		[DataMember]
		public FormEventType EventType { get; set; }
		/// <summary>
		/// Get or Set FormActionCollection to determine on what action does Event fire on.
		/// </summary>
		[DataMember]
		public FormActionSummaryCollection Actions { get; set; }

		/// <summary>
		/// Gets selected or execution FormActionSummary.
		/// </summary>
		/// <param name="actionName">FormAction Name string.</param>
		/// <param name="actionType">FormAction Type enumeration.</param>
		/// <returns>The matching FormActionSummary, or null if none matches.</returns>
		public FormActionSummary GetFormAction(string actionName, FormActionType actionType)
		{
			// The first item matching both name (ordinal, case-sensitive) and type wins. Every
			// item needs a non-null Identity.
			foreach (FormActionSummary item in Actions)
			{
				if (item.Identity.Name == actionName && item.Identity.ActionType == actionType)
				{
					return item;
				}
			}
			return null;
		}

		private void Initialize()
		{
			Actions = new FormActionSummaryCollection();
		}

		/// <summary>
		/// Deserialization skips the constructor, so this hook recreates the empty Actions
		/// collection. Without it, a payload that omits Actions leaves it null and GetFormAction
		/// throws.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
