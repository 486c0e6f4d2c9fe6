#region Namespaces

using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Agility.Common.Validation;

#endregion

namespace DalsaTix.Scripting.ScriptAssembly
{
	/// <summary>
	/// Wrapperclass to transport input and output parameters between Runtime and workflow instance
	/// </summary>
    [Serializable]
    [System.Security.SecuritySafeCritical]
	public class ScriptParameters
	{
		#region Private Field(s)

		/// <summary>
		/// A collection of input parameters.
		/// </summary>
		private ParameterCollection inputParams;

		/// <summary>
		/// A collection of output parameters.
		/// </summary>
		private ParameterCollection outputParams;

		#endregion

		#region Constructor(s)

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ScriptParameters"/> class without parameters.
		/// </summary>
        public ScriptParameters()
		{
            // Both collections are null here, so readers of InputVariables and OutputVariables
            // must handle null.
            inputParams = null;
            outputParams = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ScriptParameters"/> class.
		/// </summary>
        public ScriptParameters(ParameterCollection inputParameters, ParameterCollection outputParameters)
		{
            // The collections are stored by reference, so the script's changes to output values
            // are visible to the caller.
            inputParams = inputParameters;
            outputParams = outputParameters;
		}

		#endregion

        #region Public Properties

        /// <summary>
        /// Gets  the input variables in this instance.
        /// </summary>
        /// <value>
        /// An instance of ParameterCollection representing  input variables .
        /// </value>

        public ParameterCollection InputVariables
        {
            get { return inputParams; }
        }

        /// <summary>
        /// Gets the output variables in this instance.
        /// </summary>
        /// <value>
        /// An instance of ParameterCollection representing output variables.
        /// </value>
        public ParameterCollection OutputVariables
        {
            get { return outputParams; }
        }

        #endregion
    }
}
