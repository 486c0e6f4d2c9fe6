/*
 * Checks that a button's .NET action naming a method its class lacks surfaces as a fault carrying
 * the code for a missing method. It takes the Orders form from FormEventsAssemblyTests and renames
 * the action's method. It fakes the form repository, then deploys the form and reads the button's
 * executeExent call from the script with a regular expression. That call's arguments feed the
 * SDK's ExecuteFormEvents2, which reaches the core FormService through the session's listener.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Services;
using Tests.Common;
using Tests.FormsServerHtml;
using Xunit;
using SdkFormService = Agility.Sdk.Services.FormService;
using SdkForms = Agility.Sdk.Model.Forms;

namespace Tests.CoreServices
{
    /// <summary>
    /// A form event that fails on its own (the Orders form's button runs a .NET method that its class
    /// lacks), run as the deployed script runs it through the SDK's ExecuteFormEvents2 and the core's
    /// events assembly (007 FormService, 025 CompileHelper).
    /// </summary>
    [Collection("Repositories")]
    public class FormEventErrorTests
    {
        [Fact]
        public void AButtonsDotNetActionWhoseMethodTheClassLacksAnswersWithThatError()
        {
            Form form = FormEventsAssemblyTests.OrdersForm();
            ((DotNetAction)form.Actions.Find(a => a.Identity.Name == "Shout")).Method.Name = "Whisper";
            var summary = new RuntimeFormSummary { FormSummary = new FormSummary { FormIdentity = form.FormIdentity, FormType = FormType.SimpleForm }, SiteSummary = new SiteSummary { SiteIdentity = new SiteIdentity { Name = "TaldeRoWorkspace" } } };
            // The form repository returns the same runtime summary that the session's service
            // listener answers with.
            Repositories.Register<IFormRepository>().On("GetRuntimeFormSummary", a => summary);
            var core = new FormService();
            using (var session = FormEventsAssemblyTests.CoreSession(core))
            {
                // ExecuteFormEvents is forwarded to the same core instance that the session was
                // built on, with the arguments cast in contract order.
                session.Services.On("GetRuntimeFormSummary", a => summary).On("GetForm", a => form).On("GetLocalisationStrings", a => new LocalisationStringsCollection())
                    .On("ExecuteFormEvents", a => core.ExecuteFormEvents((FormIdentity)a[0], (string)a[1], (EventInputDataCollection)a[2], (string)a[3], (string)a[4], (string)a[5], (FormTargetDevice)a[6]));
                try
                {
                    // The button's call in the deployed script: form id, name, version, device, batch method.
                    Match call = Regex.Match(FormEventsAssemblyTests.Deploy(form), "executeExent\\([^,]*, ?['\"]([^'\"]*)['\"], ?['\"]([^'\"]*)['\"], ?['\"]([^'\"]*)['\"], ?(\\d+), ?['\"]([^'\"]*)");
                    var input = new SdkForms.Events.EventInputData { EventName = "Shout" };
                    input.EventInputs.Add(new SdkForms.Events.EventInput { Name = "txtName", InputData = "abc" });

                    // Record.Exception keeps the fault as a value instead of letting it fail the
                    // test. The version and device are parsed with the invariant culture so that a
                    // version such as 1.0 parses under any culture.
                    var error = Record.Exception(() => new SdkFormService().ExecuteFormEvents2(
                        new SdkForms.FormIdentity { Id = call.Groups[1].Value, Name = call.Groups[2].Value, Version = double.Parse(call.Groups[3].Value, CultureInfo.InvariantCulture) },
                        call.Groups[5].Value, new SdkForms.Events.EventInputDataCollection { input }, "en", "en", short.Parse(call.Groups[4].Value, CultureInfo.InvariantCulture)));

                    // The code is taken from the fault itself, so the test passes only for the
                    // missing-method error.
                    Assert.Equal(ErrorCode.Automation_CouldntFindMethodInAssembly, ExceptionHandler.GetFaultExceptionCode(error));
                }
                finally
                {
                    // Clears the registrations, including the form repository, even when the call
                    // or the assertion fails.
                    DependencyInjector.Uninitialize();
                }
            }
        }
    }
}
