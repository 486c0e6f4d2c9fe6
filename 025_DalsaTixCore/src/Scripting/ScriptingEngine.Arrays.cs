using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Scripting
{
    /// <summary>
    /// The rows of the engine's variables array, whose columns are the variables.
    /// </summary>
    internal enum ScriptArrayRowIndexer
    {
        Name = 0,
        ValueType = 1,
        Value = 2
    }

    public partial class ScriptingEngine
    {
        /// <summary>
        /// Flattens variables into the engine's 2D array: a column a variable, its rows the
        /// variable's id, type code and value.
        /// </summary>
        private object[,] GetArrayFromDataObjects(VariableCollection variables)
        {
            object[,] variablesArray = new object[3, variables.Count];
            for (int index = 0; index < variables.Count; index++)
            {
                variablesArray[(int)ScriptArrayRowIndexer.Name, index] = variables[index].Identity.Id;
                variablesArray[(int)ScriptArrayRowIndexer.ValueType, index] = (short)variables[index].VariableType;
                variablesArray[(int)ScriptArrayRowIndexer.Value, index] = variables[index].Value;
            }

            return variablesArray;
        }
    }
}
