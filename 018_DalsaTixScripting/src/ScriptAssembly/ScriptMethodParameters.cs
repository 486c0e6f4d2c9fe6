namespace DalsaTix.Scripting.ScriptAssembly
{
    #region Using Namespace
    using System;
    using System.Security.Permissions;
	#endregion

	/// <summary>
	/// Wrapper class to transport Script Method variables
	/// This is used in both Runtime and Designtime
	/// </summary>
    [Serializable]
    [System.Security.SecuritySafeCritical]
	public class ScriptMethodParameters
	{

		/// <summary>
		/// Gets or Sets the Script Type  
		/// </summary>
        public short ScriptType { get; set; }

		/// <summary>
		/// Gets or Sets the Script Assembly Name
		/// </summary>
        public string ScriptAssemblyName { get; set; }

		/// <summary>
		/// Gets or Sets the Class name
		/// </summary>
        public string ClassName { get; set; }

		/// <summary>
		/// Gets or Sets the Start Method
		/// </summary>
        public string StartMethod { get; set; }

		/// <summary>
		/// Gets or Sets the Input Parameter
		/// </summary>
        public object InputParameter { get; set; }

		/// <summary>
		/// Gets or Sets the Output Parameter
		/// </summary>
        public object OutputParameter { get; set; }

		/// <summary>
		/// Gets or Sets the Script Source
		/// </summary>
        public string ScriptSource { get; set; }

		/// <summary>
		/// Gets Sets the references.
		/// </summary>
        public object References { get; set; }

		/// <summary>
		/// Gets or Sets the Script Method Variables
		/// </summary>
        public ScriptMethodVariables ScriptMethodVariables { get; set; }

        /// <summary>
        /// Has no constructor parameter and is left for callers to fill in.
        /// </summary>
        public string ErrorMessage { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ScriptMethodParameters"/> class.
		/// </summary>
		/// <param name="scriptType">The script type.</param>
		/// <param name="scriptAssemblyName">Name of the script assembly.</param>
		/// <param name="className">The ScriptType Fully Qualified Name(i.e INamespace.ClassName)</param>
		/// <param name="startMethod">The start method.</param>
		/// <param name="inputParameter">The input parameter.</param>
		/// <param name="outputParameter">The output parameter.</param>
		/// <param name="scriptSource">The script source.</param>
		/// <param name="references">The references.</param>
        public ScriptMethodParameters(short scriptType, string scriptAssemblyName, string className, string startMethod, object inputParameter, object outputParameter, string scriptSource, object references)
        {
            this.ScriptType = scriptType;
            this.ScriptAssemblyName = scriptAssemblyName;
            this.ClassName = className;
            this.StartMethod = startMethod;
            this.InputParameter = inputParameter;
            this.OutputParameter = outputParameter;
            this.ScriptSource = scriptSource;
            this.References = references;
            // Only this constructor creates ScriptMethodVariables. The parameterless one leaves it
            // null, and ExecuteCompiledScript would then fail.
            this.ScriptMethodVariables = new ScriptMethodVariables();
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ScriptMethodParameters"/> class.
		/// </summary>
        public ScriptMethodParameters()
        {
        }

		/// <summary>
		/// Resets the Script State
		/// </summary>
		public void Reset()
		{
            // Clearing the assembly means the next run needs loadAssembly set to true, or it fails
            // without an assembly to call.
            if (this.ScriptMethodVariables != null)
            {
                this.ScriptMethodVariables.ScriptAssembly = null;
            }
		}
    }
}
