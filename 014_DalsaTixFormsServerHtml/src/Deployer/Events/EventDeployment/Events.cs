/*
 * Event deployers that produce client-side script for forced-valid events on tables and for
 * form-loaded events in validation and verification forms. The two forced-valid deployers filter
 * the field_forced_valid event by the row and col of the edited field identity: the cell deployer
 * returns early when both are -1, and the table deployer returns unless both are -1. Their filters
 * are complementary, so no event passes both. Both then pack evtObj and fieldCmp into a
 * Forms.Events.EventParams object named userData and build their success callback without layout
 * suspension. The two form-loaded deployers add nothing to ScanFormLoadedEventDeployer.
 */
using System.Globalization;
using DalsaTix.FormsServer.Common;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// TableCell Forced Event Deployer
    /// 
    /// </summary>
    public class TableCellForcedValidEventDeployer : FieldForcedValidEventDeployer
    {
        #region Consts
        /// <summary>
        /// {0} is ControlVariableName and {1} the control name; for grid and Tbl this gives
        /// grid.on('field_forced_valid', onCellForcedValid_Tbl, this);
        /// </summary>
        private const string EventHandler = "{0}.on('field_forced_valid', onCellForcedValid_{1}, this);";
        /// <summary>
        /// Must produce the same function name that EventHandler registers, or the registration
        /// would point to a function that is never generated.
        /// </summary>
        private const string EventHandlerMethodName = "onCellForcedValid_{0}";
        #endregion Consts

        //Constructor
        public TableCellForcedValidEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
            : base(controlName, controlId, formEvent, controlType)
        {
        }

        public override string GetEventHandler(string controlName)
        {
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Uses the same onCellForcedValid_ prefix as GetEventHandler, so the generated function
        /// and its registration agree.
        /// </summary>
        public override string GetEventHandlerMethodName(string controlName)
        {
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        public override string GetEventData()
        {
            var output = new DeployerOutput();

            output.ClientSideCode.AddCommentStatement("// If the force_field_valid is for a table, do not process", IndentLevel.Level4);
            // Row and col both -1 mark an event for the whole table, which
            // TableForcedValidEventDeployer handles instead.
            output.ClientSideCode.StartIf("evtObj.fieldEditOperation.fieldIdentity.row == -1 && evtObj.fieldEditOperation.fieldIdentity.col == -1", IndentLevel.Level4);
            output.ClientSideCode.AddCodeStatement("return;", IndentLevel.Level5);
            output.ClientSideCode.EndIf("Is forced_valid for entire table", IndentLevel.Level4);

            // evtObj and fieldCmp are referenced by name, so they must be in scope in the
            // generated handler function.
            output.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Level4);
            output.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.Level4);
            output.ClientSideCode.AddCodeStatement("userData.setFieldCmp(fieldCmp);", IndentLevel.Level4);

            // Returns only the accumulated code text, not the DeployerOutput.
            return output.ClientSideCode.Code;
        }

        /// <summary>
        /// Returns the callback code without layout suspension
        /// </summary>
        /// <returns>string</returns>
        public override string GetOnSuccessCallbackCode()
        {
            return GenerateCallbackCodeWithoutLayoutSuspension(true);
        }
    }

    /// <summary>
    /// Entire Table Forced Valid Event Deployer
    /// 
    /// </summary>
    public class TableForcedValidEventDeployer : FieldForcedValidEventDeployer
    {
        //Constructor
        public TableForcedValidEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
            : base(controlName, controlId, formEvent, controlType)
        {
        }

        /// <summary>
        /// Only the event data is overridden; handler registration and method name come from
        /// FieldForcedValidEventDeployer.
        /// </summary>
        public override string GetEventData()
        {
            var output = new DeployerOutput();

            output.ClientSideCode.AddCommentStatement("// If the force_field_valid is not for the table, do not process", IndentLevel.Level4);
            // Skips unless both row and col are -1; a mixed value such as row 2 with col
            // -1 is left to the cell handler.
            output.ClientSideCode.StartIf("evtObj.fieldEditOperation.fieldIdentity.row != -1 || evtObj.fieldEditOperation.fieldIdentity.col != -1", IndentLevel.Level4);
            output.ClientSideCode.AddCodeStatement("return;", IndentLevel.Level5);
            output.ClientSideCode.EndIf("Is forced_valid for table cell", IndentLevel.Level4);

            output.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Level4);
            output.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.Level4);
            output.ClientSideCode.AddCodeStatement("userData.setFieldCmp(fieldCmp);", IndentLevel.Level4);

            return output.ClientSideCode.Code;
        }

        /// <summary>
        /// Returns the callback code without layout suspension
        /// </summary>
        /// <returns>string</returns>
        public override string GetOnSuccessCallbackCode()
        {
            return GenerateCallbackCodeWithoutLayoutSuspension(true);
        }
    }

    /// <summary>
    /// ValidationFormLoadedEventDeployer
    /// 
    /// </summary>
    public class ValidationFormLoadedEventDeployer : ScanFormLoadedEventDeployer
    {
        /// <summary>
        /// Adds no behaviour; scan form-loaded deployment is reused unchanged.
        /// </summary>
        public ValidationFormLoadedEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }
    }

    /// <summary>
    /// VerificationFormLoadedEventDeployer
    /// 
    /// </summary>
    public class VerificationFormLoadedEventDeployer : ScanFormLoadedEventDeployer
    {
        /// <summary>
        /// Like ValidationFormLoadedEventDeployer, only forwards its arguments to
        /// ScanFormLoadedEventDeployer.
        /// </summary>
        public VerificationFormLoadedEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }
    }
}
