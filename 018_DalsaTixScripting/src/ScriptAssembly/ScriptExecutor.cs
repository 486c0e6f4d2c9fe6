/*
 * Runs a compiled script by reflection: ExecuteCompiledScript optionally loads the assembly from
 * its path, then SetVariableDataAsScriptParameter turns the input and output variable tables into
 * two ParameterCollections held in a ScriptParameters object. That object becomes the single
 * argument of the start method, which is located by class and method name, called on a new
 * instance of the class, and has its exceptions unwrapped. Every step reads and writes the shared
 * ScriptMethodVariables of the passed parameters, so ScriptAssembly must be set before invocation,
 * either here or by the caller.
 */
namespace DalsaTix.Scripting.ScriptAssembly
{
	#region Using Directives
	using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;

    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Scripting.Utilities;

	#endregion Using Directives

	/// <summary>
    /// Executes the start method of a compiled script assembly.
    /// </summary>
    [System.Security.SecuritySafeCritical]
	public class ScriptExecutor
    {
        /// <summary>
        /// Dimension index passed to GetLowerBound and GetUpperBound, so the second dimension is
        /// measured: each column of a variable table is one variable.
        /// </summary>
        private const int OneDimention = 1;

        /// <summary>
        /// Executes the compiled script.
        /// </summary>
        /// <param name="scriptMethodParameters">The script method parameters.</param>
        /// <param name="loadAssembly">if set to <c>true</c> [load assembly].</param>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "ok")]
		public void ExecuteCompiledScript(ScriptMethodParameters scriptMethodParameters, bool loadAssembly)
		{
            ArgumentValidator.ValidateForNotNull("scriptMethodParameters", scriptMethodParameters);

            if (loadAssembly)
            {
                 // When loadAssembly is false, ScriptAssembly must already hold the assembly
                 // loaded earlier, or the method lookup below has nothing to search.
                 scriptMethodParameters.ScriptMethodVariables.ScriptAssembly = Assembly.LoadFrom(scriptMethodParameters.ScriptMethodVariables.AssemblyNameAndLocation);
            }

			SetVariableDataAsScriptParameter(scriptMethodParameters);

            // The start method receives exactly one argument, the ScriptParameters built just
            // above.
            scriptMethodParameters.ScriptMethodVariables.ScriptParametersArray = new object[]
            {
                scriptMethodParameters.ScriptMethodVariables.ScriptParameters
            };

            try
            {
                MethodInfo method = AssemblyHelper.GetMethod(scriptMethodParameters.ScriptMethodVariables.ScriptAssembly, scriptMethodParameters.ClassName, scriptMethodParameters.StartMethod);
                object obj = scriptMethodParameters.ScriptMethodVariables.ScriptAssembly.CreateInstance(scriptMethodParameters.ClassName);
                method.Invoke(obj, scriptMethodParameters.ScriptMethodVariables.ScriptParametersArray);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the innermost exception so callers see the script's own error rather
                // than the reflection wrapper.
                throw ex.GetBaseException();
            }			
		}

		/// <summary>
		/// Sets the script parameters from the input/output variable data.
		/// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
        private void SetVariableDataAsScriptParameter(ScriptMethodParameters scriptMethodParameters)
		{
            ParameterCollection inputVariables = new ParameterCollection();
            ParameterCollection outputVariables = new ParameterCollection();

            //Map InputVariables
            inputVariables = this.GetVariableDataAsParameterCollection(scriptMethodParameters.ScriptMethodVariables.InputParameterArray);

            // Map output Variables if any
            outputVariables = this.GetVariableDataAsParameterCollection(scriptMethodParameters.ScriptMethodVariables.OutputParameterArray);

            scriptMethodParameters.ScriptMethodVariables.ScriptParameters = new ScriptParameters(inputVariables, outputVariables);
		}

		/// <summary>
		/// For array type values converting to respective Multi-Dimension Arrays. 
		/// </summary>
		/// <param name="variableData">Multi-Dimension Array containing input/output variables without any conversion</param>
		/// <returns>Paramater Collection</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private ParameterCollection GetVariableDataAsParameterCollection(object[,] variableData)
        {
            ParameterCollection scriptVariables = new ParameterCollection();
                      
            if (variableData != null)
            {
                int lowerBound = variableData.GetLowerBound(OneDimention);
                int upperBound = variableData.GetUpperBound(OneDimention);
                // For example, column bounds 0 to 2 give count 3; the loop below indexes from 0
                // regardless of the lower bound.
                int count = (upperBound + 1) - lowerBound;

                for (int i = 0; i < count; i++)
                {
                    // Row 2 of each column holds the variable's value and row 0 its name.
                    object value = variableData.GetValue(2, i);
                    if (value is Array)
                    {
                        // Rank 1 arrays are passed through unchanged; any higher rank is cast to
                        // object[,], so arrays of rank 3 or more, or with non-object elements,
                        // fail with InvalidCastException.
                        int rank = ((Array)value).Rank;
                        if (rank == 1)
                        {
                            // No need for any conversion
                        }
                        else
                        {
                            object[][] jaggedArray = AssemblyHelper.Convert2DArrayToJaggedArray((object[,])value);
                            value = jaggedArray;
                        }
                    }                   

                    // Names are stored upper-cased, so two names differing only in case collide
                    // and Hashtable.Add throws on the duplicate.
                    scriptVariables.Add((string)variableData.GetValue(0, i), value);
                }
                // After this, the script can only overwrite existing names through the indexer and
                // cannot add new ones; a null table skips this and returns an empty collection
                // that still accepts additions.
                scriptVariables.DisableAdd();
            }
            return scriptVariables;
        }
	}
}
