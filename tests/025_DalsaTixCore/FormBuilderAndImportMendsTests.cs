/*
 * Builds work-queue forms through FormBuilderFactory inside a FormServiceSession and inspects the
 * single form it saves. It also builds a form from a faked generative-AI answer through AIWriter.
 * Finally, it checks that ImportExportHelper creates variable display properties when an imported
 * process has none.
 */
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Work-queue and generated forms as the form service builds and saves them, and the label texts a
    /// process import gives its variables.
    /// </summary>
    [Collection("Repositories")]
    public class FormBuilderAndImportMendsTests
    {
        /// <summary>
        /// Builds a work-queue form for work type W1 with the given columns and returns the one
        /// form the session saved. It fails the test if the builder saved no form, more than one,
        /// or a form of another type.
        /// </summary>
        private static WorkQueueForm BuildWorkQueueForm(params WorkQueueColumnIdentity[] columns)
        {
            var data = new BuildWorkQueueFormData
            {
                BuildAndRelease = true,
                WorkType = new WorkQueueDefinitionIdentity { Id = "W1", Name = "Orders" },
                WorkQueueColumns = new WorkQueueColumnIdentityCollection(),
            };
            data.WorkQueueColumns.AddRange(columns);

            using (var session = new FormServiceSession())
            {
                FormBuilderFactory.CreateFormBuilder(FormType.WorkQueue, data).GenerateForm(FormServiceSession.Id);
                // The saved form is read inside the using block, before the session is disposed.
                return Assert.IsType<WorkQueueForm>(Assert.Single(session.Saved));
            }
        }

        [Fact]
        public void AWorkQueueFormWhoseColumnsAreAllUnusedIsBuiltAndSaved()
        {
            // Neither column is used, so the builder has no visible column yet must still make the
            // table.
            var form = BuildWorkQueueForm(
                new WorkQueueColumnIdentity { Name = "JobId", DisplayName = "Job", UseColumn = false, ColumnType = "1" },
                new WorkQueueColumnIdentity { Name = "NodeName", DisplayName = "Step", UseColumn = false, ColumnType = "1" });

            Assert.IsType<TableControl>(form.GetFormControl("tableWorkQueue"));
        }

        [Fact]
        public void TheWorkQueueRequestOfAFormWithAWorkTypeCarriesItsDefinitionOnce()
        {
            // One used default column is enough for the builder to add the getWorkQueue action.
            var form = BuildWorkQueueForm(new WorkQueueColumnIdentity { Name = "JobId", DisplayName = "Job", UseColumn = true, IsDefaultColumn = true, ColumnType = "1" });

            var getWorkQueue = (DotNetAction)form.Actions.First(a => a.Identity.Name == "getWorkQueue");
            // Parameters without members fall back to an empty collection, so every member named
            // WorkQueueDefinition across all parameters is collected; exactly one is expected.
            var definitions = getWorkQueue.Method.Parameters.SelectMany(p => p.Member ?? new MemberCollection()).Where(m => m.Name == "WorkQueueDefinition").ToList();
            var definition = Assert.Single(definitions);
            // The definition's Id sub-member carries the work type's Id, W1.
            Assert.Equal("W1", definition.SubMember.First(m => m.Name == "Id").Value);
        }

        [Fact]
        public void AGeneratedFormIsAsHighAsTheControlsItHoldsWithATextareaOf66()
        {
            // A model's answer with a text box, a textarea and a control type the builder does not make.
            const string answer = "{\"name\":\"Leave request\",\"title\":\"Leave request\",\"controls\":[" +
                "{\"name\":\"employee\",\"label\":\"Employee\",\"datatype\":\"textbox\"}," +
                "{\"name\":\"reason\",\"label\":\"Reason\",\"datatype\":\"textarea\"}," +
                "{\"name\":\"kind\",\"label\":\"Kind\",\"datatype\":\"dropdown\"}]}";
            // Every GetGeneratedItem call returns a successful item carrying the JSON answer
            // above.
            Repositories.Register<IAIRepository>().On("GetGeneratedItem", a => new ItemToGenerate { Status = GeneratedItemStatus.Success, ItemJson = answer });
            Repositories.Register<IResourceRepository>().On("GetWorkingCategory", a => new CategoryIdentity { Id = "C1" });
            // A default ServerSettings is put in the cache before the writer runs.
            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                var form = new AIWriter().GetGeneratedForm(new WorkerTaskIdentity(), new ResourceIdentity { Id = "R1" }).Form;

                var reason = Assert.IsType<TextBoxControl>(form.GetFormControl("reason"));
                // The textarea entry becomes a TextBoxControl 66 high.
                Assert.Equal(66, reason.Height);
                // The dropdown entry gets no control at all.
                Assert.Null(form.GetFormControl("kind"));
                double controls = form.GetFormControl("employee").Height + reason.Height + form.GetFormControl("btnSubmit").Height + form.GetFormControl("btnCancel").Height;
                // The form height is the sum of the four control heights plus 20; for example,
                // heights summing to 150 would give a form 170 high.
                Assert.Equal(controls + 20, form.Height);
            }
            finally
            {
                // Runs even when an assertion fails, so the cached settings don't reach later
                // tests.
                ServerSettingsCache.RemoveItem();
            }
        }

        [Fact]
        public void AProcessImportedWithoutVariableDisplayPropertiesGetsALabelForEachVariable()
        {
            var process = new Process();
            // A null collection is the case under test, so the helper has to create the
            // collection, not just add to it.
            process.Data.Settings = new BusinessProcessSettings { VariableDisplayPropertiesCollection = null };
            process.Variables.Add(new Variable { Identity = new VariableIdentity { Id = "AMOUNT", Name = "AMOUNT", DisplayName = "Amount" }, VariableType = VariableType.Double });
            process.Variables.Add(new Variable { Identity = new VariableIdentity { Id = "NOTE", Name = "NOTE", DisplayName = "Note" }, VariableType = VariableType.String });

            new ImportExportHelper().UpdateLabelTextOnImport(process);

            // One label per variable, in variable order, each taken from the DisplayName.
            Assert.Equal(new[] { "Amount", "Note" }, process.Data.Settings.VariableDisplayPropertiesCollection.Select(p => p.LabelText).ToArray());
        }
    }
}
