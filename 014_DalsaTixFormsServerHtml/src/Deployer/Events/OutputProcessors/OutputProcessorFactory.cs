/*
 * Chooses the output processor for one member or parameter by testing its data type in a fixed
 * order and returning the first kind that matches. Only the simple, data set, enumeration and
 * class processors receive the createdInsideClassArray flag. The two array processors are built
 * without it.
 */
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.FormsServer.Html.Deployer.Events.OutputProcessors
{
    public static class OutputProcessorFactory
    {
        public static OutputProcessor CreateOutputProcessor(string dataType, ParameterSource source, bool createdInsideClassArray)
        {
            // This value stays null when none of the checks match, and the caller receives null.
            OutputProcessor outputProcessor = null;

            // Order matters: the first true check wins. A type that passes more than one test
            // therefore gets the earlier processor.
            if (ParameterTypeEvaluator.IsSimpleDataType(dataType) == true)
            {
                outputProcessor = new SimpleTypeOutputProcessor(createdInsideClassArray);
            }

            else if (ParameterTypeEvaluator.IsDataSetType(dataType) == true)
            {
                outputProcessor = new DataSetOutputProcessor(createdInsideClassArray);
            }

            else if (ParameterTypeEvaluator.IsEnumeratedType(dataType, source) == true)
            {
                outputProcessor = new EnumOutputProcessor(createdInsideClassArray);
            }

            else if (ParameterTypeEvaluator.IsComplexType(dataType) == true)
            {
                outputProcessor = new ClassOutputProcessor(createdInsideClassArray);
            }

            else if (ParameterTypeEvaluator.IsSimpleArrayType(dataType) == true)
            {
                // Array processors do not take the flag, so anything nested under them starts
                // without the class-array behaviour.
                outputProcessor = new SimpleArrayOutputProcessor();
            }

            else if (ParameterTypeEvaluator.IsComplexArrayType(dataType) == true)
            {
                outputProcessor = new ClassArrayOutputProcessor();
            }

            return outputProcessor;
        }
    }
}
