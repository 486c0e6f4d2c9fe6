using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Holds values that can be used to update a process instance
	/// </summary>
	[DataContract]
	public class TakeActivityProcessActivityHelper
	{
		/// <summary>
		/// Gets or sets the process identity.
		/// </summary>
		/// <value>The process identity.</value>
		[DataMember]
		public ProcessIdentity ProcessIdentity { get; set; }

		/// <summary>
		/// Gets or sets the activity.
		/// </summary>
		/// <value>The activity.</value>
		[DataMember]
		public NodeIdentity Activity { get; set; }

		/// <summary>
		/// Gets or sets the input variables.
		/// </summary>
		/// <value>The input variables.</value>
		[DataMember]
		public VariableCollection InputVariables { get; set; }

		/// <summary>
		/// Gets or sets the output variables.
		/// </summary>
		/// <value>The output variables.</value>
		[DataMember]
		public VariableCollection OutputVariables { get; set; }

		/// <summary>
		/// Gets or sets the server variables.
		/// </summary>
		/// <value>The server variables.</value>
		[DataMember]
		public VariableSummaryCollection ServerVariables { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this activity is a multi-view capture activity. 
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is multiview capture activity; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool IsMultiviewActivity { get; set; }

		/// <summary>
		/// Gets or sets the scan VRS profile identity.
		/// </summary>
		/// <value>The scan VRS profile identity.</value>
		[DataMember]
		public ScanVrsProfileIdentity ScanVrsProfileIdentity { get; set; }

		/// <summary>
		/// Gets or sets the form identity.
		/// </summary>
		/// <value>The form identity.</value>
		[DataMember]
		public FormIdentity FormIdentity { get; set; }

		/// <summary>
		/// Gets or sets the Category identity.
		/// </summary>
		/// <value>The identity of the Category.</value>
		[DataMember]
		public CategoryIdentity CategoryIdentity { get; set; }
	}
}
