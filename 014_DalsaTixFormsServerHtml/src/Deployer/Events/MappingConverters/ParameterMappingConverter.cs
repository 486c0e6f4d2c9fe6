namespace DalsaTix.FormsServer.Html.Deployer.Events.MappingConverters
{
    using Agility.Common;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;
    using Agility.Common.Validation;

    using CoreEnum = DalsaTix.Core.Model.Enumerations;
    using CoreForm = DalsaTix.Core.Model.Forms;    

    /// <summary>
    /// Represents the parameter mapping converter of form actions.
    /// </summary>
    public class ParameterMappingConverter
    {
        /// <summary>
        /// Converts the parameter mappings.
        /// </summary>
        /// <param name="formEvent">The form event.</param>
        /// <param name="form">The form.</param>
        public void ConvertParameterMappings(FormAction formEvent, Form form)
        {
            // Both arguments are checked up front because they are used inside the loop and handed
            // to every converter.
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("form", form);

            // Make sure the action should have mapping.
            if ((formEvent.Identity.ActionType == CoreEnum.FormActionType.FormLoad) ||
                (formEvent.Identity.ActionType == CoreEnum.FormActionType.AfterSubmit) ||
                (formEvent.Identity.ActionType == CoreEnum.FormActionType.BeforeEachSubmit) ||
                (formEvent.Identity.ActionType == CoreEnum.FormActionType.BeforeSubmit) ||
                (formEvent.Identity.ActionType == CoreEnum.FormActionType.FilterItems) ||
                (formEvent.Identity.ActionType == CoreEnum.FormActionType.ValidateForm))
            {
                // Iterate through each of the parameters
                foreach (Parameter parameter in formEvent.Method.Parameters)
                {
                    // Only the listed action types are rewritten; others keep their design-time
                    // mappings. A parameter type the factory does not recognise returns null and
                    // is skipped here.
                    MappingConverter converter = MappingConverterFactory.CreateMappingConverter(parameter.DataType,
                        parameter.ParamSource, form);

                    // Convert the mapping based on the type
                    if (converter != null)
                    {
                        converter.ConvertMapping(parameter);
                    }
                }
            }            
        }
    }
}
