using System;
using System.Reflection;


namespace DalsaTix.Scripting.DotNetAssembly
{
	[Serializable]
	[System.Security.SecuritySafeCritical]
	public class AssemblyMethodVariables
	{
		#region Constructors
		/// <summary>
		/// Starts with no outputs and no return; both counters are built up during input and output
		/// processing.
		/// </summary>
		public AssemblyMethodVariables()
		{
			ObjCreated = null;
			NumberOfOutputs = 0;
			HasReturn = false;
			MethodOutputs = null;
			MethodInformation = null;
			MethodInputs = null;
			ParametersInfo = null;
			Assembly = null;
			AssemblyType = null;
			AssemblyTypes = null;
			WebServiceExecutionMode = false;
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// This is just a general variable holder, right now just used to store the Assembly Object that was created 
		/// </summary>
		public Object ObjCreated
		{
			get;
			set;
		}

		/// <summary>
		/// This is just used by the exexution logic to build the Output and Return mapped variables
		/// </summary>
		public int NumberOfOutputs
		{
			// Incremented once per by-ref parameter during input processing and once more for a
			// return value, which then sizes the output table.
			get;
			set;
		}

		/// <summary>
		/// This is just used by the exexution logic to build the Output and Return mapped variables
		/// </summary>
		public Boolean HasReturn
		{
			get;
			set;
		}

		/// <summary>
		/// This is just used by the exexution logic to build the Output and Return mapped variables
		/// </summary>
		public Object MethodOutputs
		{
			// Holds the raw return value of the invoke, later replaced by its 64-bit adjusted
			// form.
			get;
			set;
		}

		/// <summary>
		/// This is just the method information for the assembly method that we will be calling
		/// </summary>
		public MethodInfo MethodInformation
		{
			get;
			set;
		}

		/// <summary>
		/// This is just the method inputs for the assembly method that we will be calling
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "ok")]
		public Object[] MethodInputs
		{
			// After the invoke, by-ref slots hold the values the method wrote back, which become
			// the outputs.
			get;
			set;
		}

		/// <summary>
		/// This is just the method meta data for the assembly method that we will be calling
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "ok")]
		public ParameterInfo[] ParametersInfo
		{
			get;
			set;
		}

		/// <summary>
		/// This is just the in memory assembly itself
		/// </summary>
		public Assembly Assembly
		{
			get;
			set;
		}

		/// <summary>
		/// This is just the Type used to create an instance of the assembly
		/// </summary>
		public Type AssemblyType
		{
			get;
			set;
		}

		/// <summary>
		/// This is just the Types used to create an instance of the assembly
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "ok")]
		public Type[] AssemblyTypes
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether the method is executed as a web service
		/// </summary>
		public bool WebServiceExecutionMode
		{
			get;
			set;
		}
		#endregion Properties

		#region methods
		/// <summary>
		/// This method is used to reset local properties used during scripting node execution
		/// </summary>
		public void Reset()
		{
            // NumberOfOutputs, HasReturn, MethodOutputs and WebServiceExecutionMode are not
            // cleared, so a reused instance keeps counting outputs from earlier runs unless they
            // are reset elsewhere.
            ObjCreated = null;
            MethodInformation = null;
            MethodInputs = null;
            Assembly = null;
            AssemblyType = null;
            AssemblyTypes = null;
            ParametersInfo = null;
        }
		#endregion methods
	}
}
