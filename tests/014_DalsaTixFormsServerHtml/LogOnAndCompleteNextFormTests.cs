/*
 * Builds forms through the form builders inside a FormServiceSession, takes the form that the
 * session recorded as saved, and turns it into its stored shape with FormScriptTests.Stored. Each
 * test then checks the browser script that FormScriptTests.DeployedScript produces for that form.
 * The log-on test needs no other setup. The take-activity test first registers the repositories
 * that the builder reads. The shared "Repositories" collection keeps xUnit from running these
 * tests in parallel with other tests in that collection.
 */
using System.Collections.ObjectModel;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using Tests.Common;
using Tests.Core;
using Xunit;

namespace Tests.FormsServerHtml
{
    /// <summary>
    /// The ManualLogOn log-on form and a take-activity form with the complete-and-next button, built by the form
    /// builders, saved through the form service and read back as the store keeps them, then deployed and saved by the
    /// forms server: the script parses (node --check).
    /// </summary>
    [Collection("Repositories")]
    public class LogOnAndCompleteNextFormTests
    {
        private static Form BuiltAndStored(FormType type, BuildFormData data)
        {
            // The session has to stay open while GenerateForm runs and while Saved is read,
            // because the builder saves through it. Disposing it only after Stored has returned
            // keeps the stored copy out of the session's lifetime.
            using (var session = new FormServiceSession())
            {
                // The builder is given the session's static Id, not the session instance.
                FormBuilderFactory.CreateFormBuilder(type, data).GenerateForm(FormServiceSession.Id);
                // First() takes the earliest saved form and throws if the builder saved none.
                return FormScriptTests.Stored(session.Saved.First());
            }
        }

        [Fact]
        public void TheManualLogOnFormIsSavedWithAScriptThatStoresTheSessionAsACookieOnlyWhenNotStoredYet()
        {
            // With UsePassword set, the ManualLogOn builder asks for a password as well as a user
            // name.
            Form form = BuiltAndStored(FormType.LogOn, new BuildLogOnFormData { LogOnFormType = LogOnFormType.ManualLogOn, UsePassword = true });

            // Each "." matches either quote character around the variable name and the literal,
            // and " ?" allows an optional space on each side of "==". That way both a spaced
            // script and a minified one match, e.g.
            // getFormVariableByName('SessionIdStoredAsCookie').value) == GetBoolValue('false').
            Assert.Matches("getFormVariableByName\\(.SessionIdStoredAsCookie.\\)\\.value\\) ?== ?GetBoolValue\\(.false.\\)", FormScriptTests.DeployedScript(form, FormTargetDevice.Browser));
        }

        [Fact]
        public void ATakeActivityFormWithTheCompleteAndNextButtonIsBuiltAndDeployed()
        {
            // The take-activity builder reads through these repositories; GetNodes and
            // GetVariables2 answer with empty collections.
            Repositories.Register<IActivityRepository>();
            Repositories.Register<IProcessRepository>();
            Repositories.Register<INodeRepository>().On("GetNodes", a => new NodeSummaryCollection());
            Repositories.Register<IVariableRepository>().On("GetVariables2", a => new VariableCollection());
            var data = new BuildTakeActivityFormData
            {
                AddCompleteAndNextButton = true,
                Activities = new ObservableCollection<TakeActivityProcessActivityHelper>
                {
                    new TakeActivityProcessActivityHelper
                    {
                        // A single activity with empty input and output variable lists, so the
                        // form holds no variable controls of its own.
                        ProcessIdentity = new ProcessIdentity { Id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D", Name = "Loans" }, Activity = new NodeIdentity { Id = 3, Name = "Approve" },
                        InputVariables = new VariableCollection(), OutputVariables = new VariableCollection(),
                    },
                },
            };

            Form form = BuiltAndStored(FormType.NewActivity, data);

            string script = FormScriptTests.DeployedScript(form, FormTargetDevice.Browser);
            Assert.Contains("buttonCompleteNext", script);
            // The found and not-found branches compare the form variables that the completion's return fills with their literals.
            foreach (string comparison in new[] { "FoundActivity.\\)\\.value\\)==GetBoolValue\\(.true.\\)", "FoundActivity.\\)\\.value\\)==GetBoolValue\\(.false.\\)", "AssociatedFile.\\)\\.value\\)!=\"\"", "AssociatedFile.\\)\\.value\\)==\"\"" })
                Assert.Matches("getFormVariableByName\\(." + comparison, script);
        }
    }
}
