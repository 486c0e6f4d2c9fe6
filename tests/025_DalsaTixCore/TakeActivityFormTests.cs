/*
 * Builds the desktop and MFP take-activity forms for two steps inside a FormServiceSession, which
 * collects every form saved during GenerateForm. It then flattens the parameters of a form's
 * DotNet actions to find the control each variable is bound to. Inputs are checked on
 * takependingactivity, and outputs on activitycomplete and saveactivity. A Date output must be
 * bound to a calendar, and a step with an Array output must still deploy.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Forms;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// The desktop and MFP take-activity forms of a step, built and saved through the form service: which
    /// control each of the step's variables is loaded into and sent from.
    /// </summary>
    [Collection("Repositories")]
    public class TakeActivityFormTests
    {
        /// <summary>
        /// Each variable gets its id as Id, Name and DisplayName, so later lookups by id and by
        /// control name line up.
        /// </summary>
        private static VariableCollection Vars(params (string Id, VariableType Type)[] vars)
        {
            var result = new VariableCollection();
            result.AddRange(vars.Select(v => new Variable { Identity = new VariableIdentity { Id = v.Id, Name = v.Id, DisplayName = v.Id }, VariableType = v.Type }));
            return result;
        }

        // Two steps of one process, with the codes a process's variables carry.
        private static BuildTakeActivityFormData Steps(VariableCollection firstOutputs = null) => new BuildTakeActivityFormData
        {
            AddSaveButton = true,
            Activities = new ObservableCollection<TakeActivityProcessActivityHelper>
            {
                new TakeActivityProcessActivityHelper
                {
                    // Both steps share one process; the activity ids 3 and 4 are what set them
                    // apart.
                    ProcessIdentity = new ProcessIdentity { Id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D", Name = "Loans" }, Activity = new NodeIdentity { Id = 3, Name = "Review" },
                    InputVariables = Vars(("DAY", VariableType.Date), ("LABEL", VariableType.String), ("RATE", VariableType.Double)),
                    OutputVariables = firstOutputs ?? Vars(("SEEN", VariableType.Date), ("OK", VariableType.Bool), ("NOTE", VariableType.String)),
                },
                new TakeActivityProcessActivityHelper
                {
                    ProcessIdentity = new ProcessIdentity { Id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D", Name = "Loans" }, Activity = new NodeIdentity { Id = 4, Name = "Approve" },
                    InputVariables = Vars(("AMOUNT", VariableType.Currency), ("NAME", VariableType.String), ("QTY", VariableType.Short)),
                    OutputVariables = Vars(("APPROVED", VariableType.Bool), ("COMMENT", VariableType.String), ("DUE", VariableType.Date)),
                },
            },
        };

        /// <summary>
        /// The node and variable repositories return empty collections, so the form is built only
        /// from the data passed in. The stubs are registered before the session opens, and the
        /// result is every form saved while generating.
        /// </summary>
        private static List<Form> Build(FormType type, BuildTakeActivityFormData data)
        {
            Repositories.Register<IActivityRepository>();
            Repositories.Register<IProcessRepository>();
            Repositories.Register<INodeRepository>().On("GetNodes", a => new NodeSummaryCollection());
            Repositories.Register<IVariableRepository>().On("GetVariables2", a => new VariableCollection());
            using (var session = new FormServiceSession())
            {
                // GenerateForm saves through the session's static id; nothing is returned
                // directly.
                FormBuilderFactory.CreateFormBuilder(type, data).GenerateForm(FormServiceSession.Id);
                return session.Saved;
            }
        }

        // The control that each variable of a list of an action is loaded into or read from (null when it is none).
        private static Dictionary<string, FormControl> Mapped(Form form, string action, string list)
        {
            // Walk gathers members depth-first through SubMember, and a null list counts as empty.
            var members = new List<Member>();
            void Walk(IEnumerable<Member> ms) { foreach (var m in ms ?? Enumerable.Empty<Member>()) { members.Add(m); Walk(m.SubMember); } }
            // First throws when the action is absent, which is why callers check for the action
            // beforehand.
            Walk(((DotNetAction)form.Actions.First(a => a.Identity.Name == action)).Method.Parameters.SelectMany(p => p.Member ?? new MemberCollection()));
            // The result is keyed on each variable's "Id" sub-member, so a repeated id would make
            // ToDictionary throw. The value is the control of the first "Value" sub-member whose
            // Source is "form", or null when there is none.
            return members.First(m => m.Name == list).SubMember.ToDictionary(
                v => v.SubMember.First(m => m.Name == "Id").Value,
                v => v.SubMember.Where(m => m.Name == "Value" && m.Source == "form").Select(m => form.GetFormControl(m.Field)).FirstOrDefault());
        }

        [Fact]
        public void TheDesktopAndMFPFormsLoadEachInputIntoItsControlAndSendEachOutputsControlOnCompleteAndSave()
        {
            // Two steps times two form kinds gives 4. The MFP forms are checked through their
            // TabletForm.
            var forms = Build(FormType.NewActivity, Steps()).Concat(Build(FormType.MFPTakeActivity, Steps()).Select(f => f.TabletForm)).ToList();
            Assert.Equal(4, forms.Count);
            var notCarried = new List<string>();
            foreach (var form in forms)
            {
                // The Date outputs: see the next test.
                var step = form.GetFormControl("RATE_input") != null ? new[] { "DAY", "LABEL", "RATE", "OK", "NOTE" } : new[] { "AMOUNT", "NAME", "QTY", "APPROVED", "COMMENT" };
                // Only the step that has a RATE_input control is the first step. Its first three
                // ids are its inputs and the last two are outputs; the Date outputs SEEN and DUE
                // are left out on purpose.
                foreach (var (action, list, ids) in new[] { ("takependingactivity", "InputVariables", step.Take(3)), ("activitycomplete", "OutputVariables", step.Skip(3)), ("saveactivity", "OutputVariables", step.Skip(3)) })
                {
                    // When a form has no such action, mapped is null and none of its ids count as
                    // missing.
                    var mapped = form.Actions.Any(a => a.Identity.Name == action) ? Mapped(form, action, list) : null;
                    // An id is missing when it has no entry or its control is null, and it is
                    // recorded as form type, action and id.
                    notCarried.AddRange(ids.Where(id => mapped != null && (!mapped.TryGetValue(id, out var c) || c == null)).Select(id => form.GetType().Name + " " + action + " " + id));
                }
            }

            // The failure message lists every missing binding at once, not just the first.
            Assert.True(notCarried.Count == 0, string.Join(", ", notCarried));
        }

        [Fact]
        public void TheDesktopFormCompletesADateOutputWithTheDatePickedInItsCalendar()
        {
            Form form = Build(FormType.NewActivity, Steps()).First(f => f.GetFormControl("RATE_input") != null);
            // SEEN is the first step's Date output; the indexer throws if it is not mapped at all.
            Assert.IsType<CalendarControl>(Mapped(form, "activitycomplete", "OutputVariables")["SEEN"]);
        }

        [Fact]
        public void TheDesktopFormOfAStepWithAnArrayOutputIsBuiltSavedAndDeployed()
        {
            // The first step's outputs are replaced by an Array FILES and a String NOTE.
            Form form = Build(FormType.NewActivity, Steps(Vars(("FILES", VariableType.Array), ("NOTE", VariableType.String)))).First(f => f.GetFormControl("RATE_input") != null);
            // The cached server settings are removed in finally so that later tests in the
            // collection don't see them.
            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                // The site's session variables, which the deployer reads from the core: the redirects to the work queue use WORKQUEUE_FORM.
                var sessionVariables = new SessionVariableCollection { new SessionVariable { Identity = new SessionVariableIdentity { Name = "WORKQUEUE_FORM" } } };
                // The listener hosts stub ServerService and FormService endpoints that the
                // deployer calls during Deploy.
                using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetSessionVariables", a => sessionVariables)
                    .Host<IFormService>("FormService").On("GetFormName", a => "AutomationRequest"))
                {
                    string code = FormDeployerFactory.CreateFormDeployer(form.FormType, form, null, FormTargetDevice.Desktop)
                        .Deploy("Loans", DeployMode.Default, sessionVariables, false, false, new LocalisationStringsCollection()).ClientSideCode.Template;
                    // The String output beside the array must still show up in the generated
                    // client code under its output control name.
                    Assert.Contains("NOTE_output", code);
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }
    }
}
