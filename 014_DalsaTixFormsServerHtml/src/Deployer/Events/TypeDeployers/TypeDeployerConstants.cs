/*
 * Holds the string.Format templates and fixed strings that the type deployers paste into generated
 * code. The EventInput templates produce JavaScript statements that declare an Input variable, set
 * its properties and add it to an action's input data, each ending with a new line. The selection
 * mode strings come in a client form, naming Forms.Constants.SELECTION_MODE values, and a server
 * form, naming SelectionMode members for generated C#.
 */
namespace DalsaTix.FormsServer.Html.Deployer.Events.TypeDeployers
{
    using System;

    public static class TypeDeployerConstants
    {
        /// <summary>
        /// {0} completes the variable name after "Input", {1} is the field name, {2} a member of
        /// Forms.Constants.TYPE and {3} the data type; doubled braces produce the literal braces of
        /// the object literal.
        /// </summary>
        public static readonly string EventInputDeclare =
            "var Input{0} = Ext.create('Forms.Events.EventInput', {{name: '{1}', inputType: Forms.Constants.TYPE.{2}, dataType: '{3}'}}); " +
            Environment.NewLine;

        public static readonly string EventInputSetName =
            "Input{0}.setName('{1}'); " + 
            Environment.NewLine;

        public static readonly string EventInputSetType =
            "Input{0}.setInputType(Forms.Constants.TYPE.{1}); " +
            Environment.NewLine;

        /// <summary>
        /// {1} is the field name passed to thisForm.dataHelper.isNullable in the generated script.
        /// </summary>
        public static readonly string EventInputNullable =
            "Input{0}.setIsNullable(thisForm.dataHelper.isNullable('{1}'));" +
            Environment.NewLine;

        public static readonly string EventInputSetDataType =
            "Input{0}.setDataType('{1}');" +
            Environment.NewLine;

        /// <summary>
        /// {1} takes one of the SELECTION_MODE strings below, pasted unquoted as a JavaScript
        /// expression.
        /// </summary>
        public static readonly string EventInputSetSelectionMode =
            "Input{0}.setSelectionMode({1}); " +
            Environment.NewLine;

        public static readonly string SelectionModeNone =
            "Forms.Constants.SELECTION_MODE.NONE";

        public static readonly string SelectionModeActive =
            "Forms.Constants.SELECTION_MODE.ACTIVE";

        public static readonly string SelectionModeSelected =
            "Forms.Constants.SELECTION_MODE.SELECTED";

        public static readonly string SelectionModeAll =
            "Forms.Constants.SELECTION_MODE.ALL";

        /// <summary>
        /// Pasted as the last argument of serverEventExecutor calls in generated C#, not into
        /// JavaScript.
        /// </summary>
        public static readonly string SelectionModeServerEnumNone =
            "SelectionMode.None";

        public static readonly string SelectionModeServerEnumActive =
            "SelectionMode.Active";

        public static readonly string SelectionModeServerEnumSelected =
            "SelectionMode.Selected";

        public static readonly string SelectionModeServerEnumAll =
            "SelectionMode.All";

        /// <summary>
        /// {0} completes the action's input data variable name and {1} the Input variable to
        /// register.
        /// </summary>
        public static readonly string EventInputAdd =
            "event{0}InputData.addEventInput(Input{1}); " +
            Environment.NewLine;
    }
}
