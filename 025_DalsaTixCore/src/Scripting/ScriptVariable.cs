using System;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common;

namespace DalsaTix.Core.Scripting
{
    /// <summary>
    /// Used to transfer data to the Script Engine.
    /// </summary>
    public class ScriptVariable
    {
        /// <summary>
        /// A parameterless constructor is needed because objects are created through
        /// Activator.CreateInstance.
        /// </summary>
        public ScriptVariable()
        {
        }

        public string Name { get; set; }
        /// <summary>
        /// A short type code, matching the VariableType values read back from the engine array.
        /// </summary>
        public short ValueType { get; set; }
        public object Value { get; set; }

    }
}
