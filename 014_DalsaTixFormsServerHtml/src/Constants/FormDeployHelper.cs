using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.FormsServer.Html.Constants
{
    /// <summary>
    /// Tells what kind of target a form is deployed for.
    /// </summary>
    public static class FormDeployHelper
    {
        /// <summary>
        /// Tells whether the form is deployed for the designer (the workflow designer), whose
        /// events do not write their outputs back into their inputs.
        /// </summary>
        public static bool IsDesignerTarget(FormType formType)
        {
            return formType == FormType.WorkFlowDesigner;
        }
    }
}
