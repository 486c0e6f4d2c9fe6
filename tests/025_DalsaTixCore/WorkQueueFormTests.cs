/*
 * Builds a work queue form from build data through the form builder factory, then checks what the
 * form service session captured. It expects exactly one saved form, of the work queue type and
 * already released, holding check box, drop-down, table and text box controls. The Repositories
 * collection makes xUnit run it one at a time with the other tests in that collection.
 */
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using Xunit;

namespace Tests.Core
{
    [Collection("Repositories")]
    public class WorkQueueFormTests
    {
        [Fact]
        public void AWorkQueueFormIsBuiltAndSavedThroughTheFormServiceWithItsControls()
        {
            // The test's check that the form is Released depends on BuildAndRelease being true;
            // the single column is marked both used and default.
            var data = new BuildWorkQueueFormData
            {
                BuildAndRelease = true,
                WorkType = new WorkQueueDefinitionIdentity { Id = "W1", Name = "Orders" },
                WorkQueueColumns = new WorkQueueColumnIdentityCollection { new WorkQueueColumnIdentity { Name = "JobId", DisplayName = "Job", UseColumn = true, IsDefaultColumn = true, ColumnType = "1" } },
            };

            using (var session = new FormServiceSession())
            {
                // The builder gets the session id through the static FormServiceSession.Id, and
                // its save is expected to land in this session's Saved list.
                FormBuilderFactory.CreateFormBuilder(FormType.WorkQueue, data).GenerateForm(FormServiceSession.Id);

                var form = Assert.IsType<WorkQueueForm>(Assert.Single(session.Saved));
                Assert.Equal(FormStatus.Released, form.Status);
                var controls = form.GetAllControlsOfForm();
                Assert.Contains(controls, c => c is CheckBoxControl);
                Assert.Contains(controls, c => c is DropDownListControl);
                Assert.Contains(controls, c => c is TableControl);
                Assert.Contains(controls, c => c is TextBoxControl);
            }
        }
    }
}
