/*
 * Wraps a COM scripting engine object so scripts can be validated and run with job variables.
 * Parameters travel to the engine as object[,] tables, whose first index is a field row taken from
 * ScriptArrayRowIndexer (name, value type, value) and whose second index is one variable per
 * column. ExecuteScript converts both collections to such tables and turns jagged array values
 * into 2-D arrays before running the script. It then reads the returned table back into
 * ScriptVariable objects and copies their values into the matching output parameters, and an empty
 * language id defaults to the upper-case Boo name.
 */
using System;
using System.Data;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using CodeSecurityPolicy = System.Security.Policy;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;


namespace DalsaTix.Core.Scripting
{
    [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "ignored for porting")]
    public partial class ScriptingEngine
    {
        public ScriptingEngine()
        {
            // Each instance creates its own COM engine, and the property setter lets a different
            // engine be put in its place.
            this.ScriptEngine = new AwScriptingEngineLib.ScriptingEngine();
        }

        public AwScriptingEngineLib.ScriptingEngine ScriptEngine { get; set; }

        /// <summary>
        /// Validates script execution.
        /// </summary>
        /// <param name="scriptProgId">Script program id.</param>
        /// <param name="mainScript">Contents of the main script.</param>
        /// <param name="succeeded">succeeded? true or false.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="lineNumber">Line during script exception.</param>
        /// <param name="charPosition">Position during script exception.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "version", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "ignored for porting")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "required for port")]
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need object types here instead generics")]
        public void ValidateScript(string scriptProgId, string mainScript, ref object succeeded, ref object errorMessage, ref object lineNumber, ref object charPosition)
        {
            // The four ref arguments must be non-null objects on entry; the engine call writes the
            // outcome back into them.
            ArgumentValidator.ValidateForNotNull("succeeded", succeeded);
            ArgumentValidator.ValidateForNotNull("errorMessage", errorMessage);
            ArgumentValidator.ValidateForNotNull("lineNumber", lineNumber);
            ArgumentValidator.ValidateForNotNull("charPosition", charPosition);

            try
            {
                // A null or empty id becomes the upper-case name of the Boo language value, "BOO".
                if (string.IsNullOrEmpty(scriptProgId)) scriptProgId = ScriptActivityLanguageType.Boo.ToString().ToUpper(CultureInfo.InvariantCulture);
                this.ScriptEngine.ValidateScript(scriptProgId, mainScript, ref succeeded, ref errorMessage, ref lineNumber, ref charPosition);
            }
            catch (COMException)
            {
                throw;
            }
        }

        /// <summary>
        /// Executes a script.
        /// </summary>
        /// <param name="scriptProgId">Script program id.</param>
        /// <param name="mainScript">Contents of the main script.</param>
        /// <param name="usePreloadScript">Use supporting script : true or false.</param>
        /// <param name="preloadScript">Contents of the supporting script.</param>
        /// <param name="inputParameters">Input parameters.</param>
        /// <param name="outputParameters">Output parameters.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "version", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "ignored for porting")]
        public void ExecuteScript(string scriptProgId, string mainScript, bool usePreloadScript, string preloadScript,
            VariableCollection inputParameters, VariableCollection outputParameters)
        {
            ArgumentValidator.ValidateForNotNull("inputParameters", inputParameters);
            ArgumentValidator.ValidateForNotNull("outputParameters", outputParameters);

            try
            {
                object[,] variablesInputArray = this.GetArrayFromDataObjects(inputParameters);
                object[,] variablesOutputArray = this.GetArrayFromDataObjects(outputParameters);
                // The output table is boxed into an object so the engine can hand back a new table
                // through the ref argument; results are read from this variable, not from
                // variablesOutputArray.
                object variablesOutputReturnArray = variablesOutputArray;
                if (string.IsNullOrEmpty(scriptProgId)) scriptProgId = ScriptActivityLanguageType.Boo.ToString().ToUpper(CultureInfo.InvariantCulture);
                //if the scipt type is AWVB
                if (string.Compare(scriptProgId, ScriptActivityLanguageType.Boo.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The comparison ignores case, so the defaulted upper-case id matches too. For
                    // this language any caller-supplied preload setting is replaced by a fixed
                    // script that declares SParms and a SetSParms function storing the object it
                    // is given.
                    usePreloadScript = true;
                    preloadScript = "Dim SParms\r\n Function SetSParms(ScriptObject)\r\n Set SParms = ScriptObject \r\n End Function";
                }
                // converting Jagged arrays in the variables array (inputparameters) & outputparameters to 2d arrays
                this.ConvertJaggedArrayVariableValueTo2DArrayInVariablesArray(variablesInputArray);
                this.ConvertJaggedArrayVariableValueTo2DArrayInVariablesArray(variablesOutputArray);
                this.ScriptEngine.ExecuteScript(scriptProgId, mainScript, usePreloadScript, preloadScript, variablesInputArray, ref variablesOutputReturnArray);

                // Passing this element type makes GetDataObjectsFromArray create a
                // ScriptVariable[], which is what lets the cast succeed.
                System.Type type = new ScriptVariable().GetType();
                ScriptVariable[] scriptVariables = (ScriptVariable[])this.GetDataObjectsFromArray(variablesOutputReturnArray, type);
                // Values are written into the existing output variables in place; the collection
                // itself is not replaced.
                this.UpdateOutputParametersWithValues(scriptVariables, ref outputParameters);
            }
            catch (COMException)
            {
                throw;
            }
        }
        /// <summary>
        /// Function to convert Jagged arrays in the variables array to be a 2d array.
        /// </summary>
        /// <param name="variablesArray">variables array</param>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "because")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "because")]
        private void ConvertJaggedArrayVariableValueTo2DArrayInVariablesArray(object[,] variablesArray)
        {
            // GetLength(1) is the number of variables; only entries typed as Array whose value is
            // a jagged object[][] are rewritten, and all others are left as they are.
            int variablesArrayLength = variablesArray.GetLength(1);
            for (int index = 0; index < variablesArrayLength; index++)
            {
                // The ValueType cell must hold a boxed short, or the unboxing cast throws.
                if (((short)variablesArray[(int)ScriptArrayRowIndexer.ValueType, index]) == (short)VariableType.Array && variablesArray[(int)ScriptArrayRowIndexer.Value, index] is object[][])
                {
                    variablesArray[(int)ScriptArrayRowIndexer.Value, index] = (object[,])VariableConverter.ConvertJaggedArrayTo2DArray((object[][])variablesArray[(int)ScriptArrayRowIndexer.Value, index]);
                }
            }
        }
        private void UpdateOutputParametersWithValues(ScriptVariable[] scriptVariables, ref VariableCollection outputParameters)
        {
            ArgumentValidator.ValidateForNotNull("scriptVariables", scriptVariables);
            ArgumentValidator.ValidateForNotNull("outputParameters", outputParameters);

            // Each script variable goes to the first output parameter whose Identity.Id equals its
            // Name, compared case-sensitively. Script variables without a match are ignored, and
            // outputs without a match keep their previous value.
            int count = outputParameters.Count;
            foreach (ScriptVariable scriptVar in scriptVariables)
            {
                bool isFound = false;
                for (int index = 0; !isFound && index < count; index++)
                {
                    if (scriptVar.Name == outputParameters[index].Identity.Id)
                    {
                        outputParameters[index].Value = scriptVar.Value;
                        isFound = true;
                    }
                }
            }
        }

        private object[] GetDataObjectsFromArray(object dataArray, Type classType)
        {
            // A null returned table gives a null result. Rows are the fields and columns the
            // variables, so each column i is copied into its own row-length array and turned into
            // one ScriptVariable.
            object[,] arrayData = (object[,])dataArray;
            object[] dataObject = null;
            if (arrayData != null)
            {
                int columns = arrayData.GetLength(1);
                int rows = arrayData.GetLength(0);
                // Array.CreateInstance builds an array typed as classType, but each element is
                // built and cast as a ScriptVariable, so classType must be that type.
                dataObject = (object[])Array.CreateInstance(classType, columns);
                for (int i = 0; i < columns; i++)
                {
                    ScriptVariable scriptVariable = (ScriptVariable)Activator.CreateInstance(classType);
                    object[] tempObject = new object[rows];
                    for (int j = 0; j < rows; j++)
                    {
                        tempObject.SetValue(arrayData.GetValue(j, i), j);
                    }
                    this.SetFieldDataFromArray(tempObject, ref scriptVariable);
                    dataObject.SetValue(scriptVariable, i);
                }
            }
            return dataObject;
        }

        /// <summary>
        /// Setting the properties of the script variable using the data array passed.
        /// </summary>
        private void SetFieldDataFromArray(object[] data, ref ScriptVariable dataObject)
        {
            // The Name and ValueType cells must hold a string and a boxed short, or these casts
            // throw.
            dataObject.Name = (string)data[(int)ScriptArrayRowIndexer.Name];
            dataObject.ValueType = (short)data[(int)ScriptArrayRowIndexer.ValueType];
            // One-dimensional array values are kept as object[], and any other array is treated as
            // 2-D and turned into a jagged array, reversing the conversion made before the engine
            // call; non-array values pass through unchanged.
            Array temp = data[(int)ScriptArrayRowIndexer.Value] as Array;
            if(temp != null)
            {
                if(temp.Rank == 1)
                {
                    dataObject.Value = (object[])data[(int)ScriptArrayRowIndexer.Value];
                }
                else
                {
                    dataObject.Value = (object[][])VariableConverter.Convert2DArrayToJaggedArray((object[,])data[(int)ScriptArrayRowIndexer.Value]);
                }
            }
            else
            {
                dataObject.Value = data[(int)ScriptArrayRowIndexer.Value];
            }
            
            
        }

    }
}
