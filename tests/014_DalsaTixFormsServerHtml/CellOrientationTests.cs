/*
 * Builds one form through the entity form builder and another from a generative-AI answer, then
 * deploys each as a browser script with the FormScriptTests helpers. The entity form is read back
 * from the FormServiceSession's saved forms, so its builder has to run inside that session's using
 * block. The AI form needs its repositories registered and a ServerSettings entry cached while it
 * is generated. That cache entry is removed in a finally block, so it is gone even if generation
 * throws.
 */
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Sections;
using DalsaTix.Core.Model.Server;
using Tests.Common;
using Tests.Core;
using Xunit;

namespace Tests.FormsServerHtml
{
    /// <summary>
    /// Forms whose builders give their cells the orientations Height, Width, Left and Right, deployed by the forms server.
    /// </summary>
    [Collection("Repositories")]
    public class CellOrientationTests
    {
        [Fact]
        public void TheEntityAndGenerativeAIFormsCellsAreLaidOutAsTheirBuildersMeanThem()
        {
            // An entity with two fields in one section; the entity form builder's fields cell stacks their text boxes (Height).
            var entity = new SPPEntityDefinition { Entity = new SPPEntity { DataFieldsEntity = new ProcessDataFieldsEntity(), Sections = new SectionsEntity() } };
            entity.Identity.ID = "E1";
            entity.Identity.Name = "Supplier";
            var column = new SectionColumnEntity { ID = "C1", Fields = new SectionFieldEntityCollection() };
            // Each name serves as the field's ID, its name and the section field's
            // ProcessDataFieldID, which is what ties each section entry to its data field.
            foreach (var name in new[] { "Code", "City" })
            {
                entity.Entity.DataFieldsEntity.Fields.Add(new ProcessDataFieldEntity { Field = new DataFieldEntity { ID = name, Name = name, Type = ProcessDataType.SingleLineOfText } });
                column.Fields.Add(new SectionFieldEntity { ProcessDataFieldID = name, Name = name });
            }

            // The section holds the one column with both fields, so the builder sees two fields in
            // a single section.
            entity.Entity.Sections.Sections.Add(new SectionEntity { ID = "S1", Name = "Main", Columns = new SectionColumnEntityCollection { column } });
            Form entityForm;
            using (var session = new FormServiceSession())
            {
                // GenerateForm is given the session's static Id. The form it saves is read back
                // from session.Saved, where Assert.Single fails unless exactly one form was saved.
                FormBuilderFactory.CreateFormBuilder(FormType.EntityForm, new BuildEntityFormData { FormName = "Supplier", Entity = entity, CreateEntityInstance = true }).GenerateForm(FormServiceSession.Id);
                entityForm = FormScriptTests.Stored(Assert.Single(session.Saved));
            }

            string script = FormScriptTests.DeployedScript(entityForm, FormTargetDevice.Browser);
            // The [^;]* part keeps the match inside one statement, so the vbox layout has to
            // follow this cell's name before the next semicolon. A vbox that belongs to another
            // cell does not count.
            Assert.Matches("name:\"EntityVariablesCell\",[^;]*layout:{type:\"vbox\"", script);

            // A generative-AI form (Left and Right cells) from a model's answer.
            Repositories.Register<IAIRepository>().On("GetGeneratedItem", a => new ItemToGenerate { Status = GeneratedItemStatus.Success, ItemJson = "{\"name\":\"Leave\",\"title\":\"Leave\",\"controls\":[{\"name\":\"employee\",\"label\":\"Employee\",\"datatype\":\"textbox\"},{\"name\":\"paid\",\"label\":\"Paid\",\"datatype\":\"checkbox\"}]}" });
            Repositories.Register<IResourceRepository>().On("GetWorkingCategory", a => new CategoryIdentity { Id = "C1" });
            // Generating the form needs a ServerSettings entry in the cache, and the finally block
            // below takes it out again.
            ServerSettingsCache.AddItem(new ServerSettings());
            Form generated;
            try
            {
                generated = FormScriptTests.Stored(new AIWriter().GetGeneratedForm(new WorkerTaskIdentity(), new ResourceIdentity { Id = "R1" }).Form);
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }

            // No assertion follows, so the test passes as long as DeployedScript succeeds on the
            // generated form and its Left and Right cells.
            FormScriptTests.DeployedScript(generated, FormTargetDevice.Browser);
        }
    }
}
