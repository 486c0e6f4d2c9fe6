/*
 * Checks the MFP client code that FormLevelEventDeployer writes for a form's events, and the code
 * that the MFP scan action's own deployer writes. ScanningMFPForm builds the fixture every test
 * starts from: an MFP take-activity form whose events are created, with a scan action added to its
 * actions and referenced from the Start-button event by identity. The last test ties the two
 * outputs together. It reads which event names the form code subscribes the scan handlers to, and
 * requires the scan action's code to fire exactly those names.
 */
using System.Text.RegularExpressions;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
using DalsaTix.FormsServer.Html.Events;
using DalsaTix.FormsServer.Html.Forms;
using Xunit;

namespace Tests.FormsServerHtml
{
    public class MFPFormEventDeployTests
    {
        // An MFP take-activity form whose Start key runs the MFP scan action, as the MFP take-activity builder wires it.
        private static Form ScanningMFPForm(out MFPScanAction scan)
        {
            Form form = FormFactory.CreateForm(FormType.MFPTakeActivityForm, "Approve");
            form.FormIdentity.Id = "5F0C2D7A9B";
            // FormEvents is searched for the MFPStartButtonPressed event below, so the events have
            // to exist before the action is attached.
            form.CreateEvents();
            // The scan action carries one language entry, "Default".
            scan = new MFPScanAction { Languages = new EventLanguageCollection { new EventLanguage { Id = "Default", Language = "Default" } } };
            scan.Identity.Id = "A1";
            scan.Identity.Name = "Scan";
            form.Actions.Add(scan);
            // The event holds only a FormActionSummary with the scan's Identity, not the action
            // object, so the identity set above is what ties them together.
            form.FormEvents.Find(e => e.EventType == FormEventType.MFPStartButtonPressed).Actions.Add(new FormActionSummary { Identity = scan.Identity });
            return form;
        }

        [Fact]
        public void TheMFPStartKeyRunsItsActionsOnlyWhenTheFormIsNotBusyAndValid()
        {
            // The MFP deploy of the form-level events yields the generated script in
            // ClientSideCode.Code.
            string code = new FormLevelEventDeployer(ScanningMFPForm(out _)).Deploy(FormTargetDevice.MFP).ClientSideCode.Code;
            Assert.Contains("if (!Forms.Common.Common.IsFormStatusBusy())", code);
            Assert.Contains("if (ValidMobileForm(null, thisForm))", code);
        }

        [Fact]
        public void AnMFPFormEventWithoutActionsStillGetsItsHandler()
        {
            Form form = ScanningMFPForm(out _);
            // Actions is set to null rather than emptied, and the Start-button handler must still
            // be declared.
            form.FormEvents.Find(e => e.EventType == FormEventType.MFPStartButtonPressed).Actions = null;
            string code = new FormLevelEventDeployer(form).Deploy(FormTargetDevice.MFP).ClientSideCode.Code;
            Assert.Contains("var ExecuteStartButtonPressed = function", code);
        }

        [Fact]
        public void TheMFPScanActionFiresTheScanCompleteAndFailedEventsThatTheMFPFormSubscribes()
        {
            Form form = ScanningMFPForm(out MFPScanAction scan);
            string formCode = new FormLevelEventDeployer(form).Deploy(FormTargetDevice.MFP).ClientSideCode.Code;
            var output = new FormDeployerOutput();
            // The output is seeded with this template before the scan deployer runs, and the
            // assertions read the Template after Deploy.
            output.ClientSideCode.LoadFromTemplate("@MFPScanEvents@");
            FormEventDeployerFactory.CreateFormEventDeployer(FormActionType.MFPScan, scan, null, form, FormTargetDevice.MFP, null).Deploy(output);

            foreach (string handler in new[] { "ExecuteScanCompletedEvent", "ExecuteScanFailedEvent" })
            {
                // Captures the event name in thisForm.on('Name', ExecuteScanCompletedEvent. With
                // no match, Groups[1].Value is the empty string, and the next assertion then looks
                // for fireEvent('', userData).
                string subscribed = Regex.Match(formCode, @"thisForm\.on\('(\w+)', " + handler).Groups[1].Value;
                Assert.Contains("thisForm.fireEvent('" + subscribed + "', userData)", output.ClientSideCode.Template);
            }
        }
    }
}
