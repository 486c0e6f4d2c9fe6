using System.Runtime.Serialization;
using DalsaTix.Core.Model.DotNet;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// Result of validating one class and method, carrying the capped error list.
	/// </summary>
	[DataContract]
	public class DotNetScriptValidationResult
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public DotNetScriptValidationResult() { }

		/// <summary>
		/// Gets or sets the name of the class being checked.
		/// </summary>
		[DataMember]
		public string ClassName { get; set; }

		/// <summary>
		/// Gets or sets the name of the method being checked.
		/// </summary>
		[DataMember]
		public string MethodName { get; set; }

		/// <summary>
		/// Gets or sets the validation error collection for the file.
		/// </summary>
		[DataMember]
		public DotNetScriptValidationErrorCollection ValidationErrors { get; set; }
	}
}
