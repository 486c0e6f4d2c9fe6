using System;

namespace DalsaTix.Scripting.DotNetAssembly
{
    /// <summary>
    /// AssemblyMethodOutput.cs:  Defines my Assembly method output class that encapsulates all of the output data that would be returned from invoking an assembly method using reflection.
    /// </summary>
    [System.Serializable]
	[System.Security.SecuritySafeCritical]
	public class AssemblyOutput
    {
        #region Constructors
        /// <summary>
        /// AssemblyOutput constructor
        /// </summary>
        public AssemblyOutput()
        {
            //Any assignments could be done here.
            OutputVariables = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// This property is used to store the outputVariables after executing the method
        /// </summary>
        public Object OutputVariables
        {
            // Set to the three-row output table when the method produced outputs, otherwise to
            // whatever ClrCompOutputs already held.
            get;
            set;
        }

		/// <summary>
		/// This property is used to store any error messages from executing the method
		/// </summary>
		public string ErrorMessage
		{
			// Not set by the executor shown here; failures are thrown instead.
			get;
			set;
		}

        #endregion

    }
}
