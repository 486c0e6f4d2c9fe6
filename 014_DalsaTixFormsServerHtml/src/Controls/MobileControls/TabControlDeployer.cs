/*
 * Mobile variant of the tab control deployer. It reuses the desktop deployer's whole Deploy
 * pipeline and then adds event code and server-side events for the control, which must be a
 * TouchTabControl. It rebuilds the tab item deployers the same way the base constructor does. It
 * emits margins through SetMobileMarginJS without calling the base margin code, and it keeps the
 * base rule that the first usable tab becomes active.
 */
using System;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    public class TabControlDeployer : DalsaTix.FormsServer.Html.Controls.TabControlDeployer
    {
        #region Constants
        
        
        #region Designer Constants
        
        /// <summary>
        /// The base class keeps its copy of this format private, so the SetActiveTab override needs
        /// its own; {0} is the control variable and {1} the zero-based tab index.
        /// </summary>
        private readonly string SetActiveTabJS = @"{0}.setActiveTabNumber({1});" + Environment.NewLine;

        #endregion

        #endregion

        public TabControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection controlEvents, DalsaTix.Core.Model.Forms.Form form, DalsaTix.Core.Model.Forms.Theme theme, FormTargetDevice formTargetDevice) 
            : base(cellOrientation, formControl, controlEvents, form, theme, formTargetDevice)
        {
            var control = (TabControl)FormControl;
            // Replaces the collection the base constructor already built. Tab names come out the
            // same, e.g. a control named Tabs with three tabs gives Tabs_1, Tabs_2 and Tabs_3.
            this.TabControlItems = new TabItemControlDeployerCollection();
            if (control.Tabs != null)
            {
                int i = 1;
                foreach (var formControl1 in control.Tabs)
                {
                    formControl1.Name = control.Name + "_" + i.ToString(CultureInfo.InvariantCulture);
                    this.TabControlItems.Add(new TabItemControlDeployer(cellOrientation, formControl1, controlEvents, form, theme, formTargetDevice));
                    i++;
                }
            }
        }
        
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // Throws InvalidCastException unless the model control is a TouchTabControl, although
            // the constructor only needed a TabControl.
            var control = (TouchTabControl)FormControl;

            var formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            // These calls run only after the base pipeline has produced the tab control's code and
            // merged its tab items.
            DeployClientSideEventCode(control, formOutput, formTargetDevice);
            DeployServerSideEvents(formOutput, control);
            
            return formOutput;
        }
        
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // After the control variable, margins are passed in top, right, bottom, left order,
            // each formatted with the invariant culture, and emitted as a code statement at indent
            // level eight.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,this.SetMobileMarginJS, ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.Eight);
        }

        protected override void SetActiveTab(TabControl control, FormControlDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("control", control);
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Set only for multiple tabs and Active tab is set when the form is initialized
            if (control.Tabs != null && control.Tabs.Count > 1)
            {
                // Same selection rule as the base class. If no tab is visible and enabled, no
                // active tab is set.
                int index = 0;
                foreach (TabControlItem tab in control.Tabs)
                {
                    if (tab.Visible && tab.Enabled)
                    {
                        break;
                    }
                    index++;
                }

                // Example: tabs [hidden, disabled, visible and enabled] stop the loop at index 2
                // and emit setActiveTabNumber(2); if no tab qualifies, index ends equal to Count
                // and nothing is emitted.
                if (index < control.Tabs.Count)
                {
                    formOutput.ClientSideCode.AddInitializeStatement(
                        string.Format(CultureInfo.InvariantCulture, this.SetActiveTabJS, ControlVariableName, index.ToString(CultureInfo.InvariantCulture)), IndentLevel.Eight);
                }
            }
        }
    }
}
