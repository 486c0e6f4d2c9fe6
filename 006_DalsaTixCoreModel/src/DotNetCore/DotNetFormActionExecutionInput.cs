using System.Reflection;

using DalsaTix.Core.Model.Component;

namespace DalsaTix.Core.Model.DotNetCore
{
	/// <summary>
	/// This class provides the input to the Execution of .netCore Dotnet Execution. 
	/// </summary>
	public class DotNetFormActionExecutionInput
	{
		/// <summary>
		/// Gets or sets the value Indicates whether to use the default proxy.
		/// </summary>
		public bool UseDefaultProxy { get; set; }

		/// <summary>
		/// Gets or sets the value that indicates the Assembly Location.
		/// </summary>
		public short AssemblyLocation { get; set; }

		/// <summary>
		/// Gets or sets the value that indicates the Assembly Name.
		/// </summary>
		public string AssemblyName { get; set; }

		/// <summary>
		/// Gets or sets the value that indicates the Class Name.
		/// </summary>
		public string ClassName { get; set; }

		/// <summary>
		/// Gets or sets the value that indicates the Method Name.
		/// </summary>
		public string MethodName { get; set; }

		/// <summary>
		/// Gets or sets the value that indicates the Parameter Xml for the Execution.
		/// </summary>
		public string ParameterXml { get; set; }

		/// <summary>
		/// Gets or sets Indicates the DuplicateMethodNo.
		/// </summary>
		public short DuplicateMethodNo { get; set; }

		/// <summary>
		/// Gets or sets the value that indicates the PropertyInfo.
		/// </summary>
		public short PropertyInfo { get; set; }

		/// <summary>
		/// Gets or sets the CLRCompInputs.
		/// </summary>
		public object CLRCompInputs { get; set; }
	}
}
