using System.Runtime.Serialization;

using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNetCore;

namespace DalsaTix.Core.Model.DotNetCore
{
	/// <summary>
	/// This class provides the input to the Execution of .net Core
	/// </summary>
	[DataContract]
	public class DotNetCoreExecutionInput
	{
		/// <summary>
		/// Default Constructor for the DotNetCoreExecutionInput.
		/// </summary>
		public DotNetCoreExecutionInput()
			{
			}

		/// <summary>
		/// Represents the Input Parameters for running the Dot Net Activity.
		/// </summary>
		[DataMember]
		public VariableCollection InputParameters { get; set; }

		/// <summary>
		/// Represents the Dot Net Activity.
		/// </summary>
		[DataMember]
		public DotNetActivity Activity { get; set; }

		/// <summary>
		/// Indicates that whether s value that indicates whether the designer is in debug mode.
		/// </summary>
		[DataMember]
		public bool IsTestDebugMode { get; set; }

		/// <summary>
		/// Indicates whether an exception is to be shown back to the client.
		/// </summary>
		[DataMember]
		public bool ProcessException { get; set; }

		/// <summary>
		/// Represents the Output Parameters for running the Dot Net Activity. 
		/// </summary>
		[DataMember]
		public VariableCollection OutputParameters { get; set; }
	}
}
