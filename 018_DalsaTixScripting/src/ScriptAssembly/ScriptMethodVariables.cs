namespace DalsaTix.Scripting.ScriptAssembly
{

	#region Using Namespace
	using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
	#endregion

	/// <summary>
    /// Wrapper class to transport Script Method variables between runtime and workflow instance
	/// This class contains all the variables needed for a script.
	/// </summary>
    [Serializable]
    [System.Security.SecuritySafeCritical]
	public class ScriptMethodVariables
    {
        /// <summary>
        /// A new instance has no assembly and no variable tables. ExecuteCompiledScript replaces
        /// the empty ScriptParameters with one built from the tables.
        /// </summary>
        public ScriptMethodVariables()
        {
            this.ScriptAssembly = null;
            this.InputParameterArray = null;
            this.OutputParameterArray = null;
            this.AssemblyReferences = null;
            this.ScriptParameters = new ScriptParameters();
            this.ScriptParametersArray = null;
        }
        /// <summary>
        /// Gets or Sets the Script Assembly
        /// </summary>
        public Assembly ScriptAssembly { get; set; }

        /// <summary>
        /// Gets or Sets the InputParameterArray 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member", Justification = "ok")]
        public object[,] InputParameterArray { get; set; }

        /// <summary>
        /// Gets or Sets the OutputParameterArray 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Params", Justification = "ok")]
        public object[,] OutputParameterArray { get; set; }

        /// <summary>
        /// Gets or Sets the references
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "ok")]
        public string[] AssemblyReferences { get; set; }

        /// <summary>
        /// Gets or Sets the Assembly Name And its location
        /// </summary>
        public string AssemblyNameAndLocation { get; set; }

        /// <summary>
        /// Gets or Sets the Script Parameters. InutVariables and OutputVariables
        /// </summary>
        public ScriptParameters ScriptParameters { get; set; }

        /// <summary>
        /// Gets or Sets the Script Parameters Array. Script Type should be Compiled
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "ok")]
        public object[] ScriptParametersArray { get; set; }
    }
}
