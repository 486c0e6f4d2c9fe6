// Stands in for the interop of the script engine's COM server (AwScriptingEngineLib), which is
// not in the tree; COM can't run here. Creating it fails as creating an unregistered COM class does;
// the members are the ones the core's scripting wrapper (025) calls.
using System.Runtime.InteropServices;

namespace AwScriptingEngineLib
{
    public class ScriptingEngine
    {
        public ScriptingEngine()
        {
            throw new COMException("The script engine's COM class is not registered.", unchecked((int)0x80040154));
        }

        public void ValidateScript(string scriptProgId, string mainScript, ref object succeeded, ref object errorMessage, ref object lineNumber, ref object charPosition)
        {
        }

        public void ExecuteScript(string scriptProgId, string mainScript, bool usePreloadScript, string preloadScript, object[,] inputVariables, ref object outputVariables)
        {
        }
    }
}
