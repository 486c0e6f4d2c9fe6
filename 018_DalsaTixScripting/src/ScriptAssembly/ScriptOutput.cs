namespace DalsaTix.Scripting.ScriptAssembly
{
    #region Using Namespace
    using System;
    using System.Collections;
    using System.Security.Permissions;
    #endregion

	/// <summary>
	/// Wrapper class to transport output variables between  Runtime and workflow instance
	/// </summary>
    [Serializable]
    [System.Security.SecuritySafeCritical]
    public class ScriptOutput
    {
		/// <summary>
		/// Gets or Sets Output Variables
		/// </summary>
        public Hashtable OutputVariables { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ScriptOutput"/> class.
        /// </summary>
        public ScriptOutput()
        {
            // Starts empty rather than null, so callers can add entries right away.
            OutputVariables = new Hashtable();
        }


    }
}
