/*
 * Chooses the deployer for a value from its data type name and source. The checks run in a fixed
 * order, so the first evaluator that accepts the type wins: simple, enumerated, complex, simple
 * array, complex array. The new deployer gets the form passed in.
 */
namespace DalsaTix.FormsServer.Html.Deployer.Events.TypeDeployers
{
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;

    public static class TypeDeployerFactory
    {
        public static TypeDeployer CreateTypeDeployer(string dataType, ParameterSource source, Form form)
        {
            // Stays null when no evaluator accepts the type, so callers must handle a null result
            // or pass only supported types.
            TypeDeployer deployer = null;

            if (ParameterTypeEvaluator.IsSimpleDataType(dataType))
            {
                deployer = new SimpleTypeDeployer(form);
            }
            else if (ParameterTypeEvaluator.IsEnumeratedType(dataType, source))
            {
                deployer = new EnumTypeDeployer(form);
            }
            else if (ParameterTypeEvaluator.IsComplexType(dataType))
            {
                deployer = new ClassTypeDeployer(form);
            }
            else if (ParameterTypeEvaluator.IsSimpleArrayType(dataType))
            {
                deployer = new SimpleArrayTypeDeployer(form);
            }
            else if (ParameterTypeEvaluator.IsComplexArrayType(dataType))
            {
                deployer = new ClassArrayTypeDeployer(form);
            }

            return deployer;
        }
    }
}
