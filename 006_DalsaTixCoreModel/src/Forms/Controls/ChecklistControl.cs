/*
 * Data contract for a checklist form control that carries the checklist value, an all-checked flag
 * and an error message. The parameterless constructor and the pre-deserialization hook both run
 * Initialize, which sets nothing. The FormIdentity constructor skips Initialize and tags the
 * control as a Checklist.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{
	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Categories;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Forms.Events;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Queries;
	
	[DataContract]
	public class ChecklistControl : FormControl
	{
		public ChecklistControl() : base()
		{
			this.Initialize();
		}

		public ChecklistControl(FormIdentity formIdentity)
			: base(formIdentity, FormControlType.Checklist)
		{
		}

		[DataMember]
		public string ChecklistValue { get; set; }

		[DataMember]
		public bool AllChecked { get; set; }

		[DataMember]
		public string ErrorMessage { get; set; }




		private void Initialize()
		{
		}

		#region Deserialization

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion
	}
}
