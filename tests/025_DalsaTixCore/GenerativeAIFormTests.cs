/*
 * Tests that AIWriter turns a stored model answer in JSON into a SimpleForm whose controls keep
 * their types after a round trip through the serializer WCF derives for IFormService.SaveForm. The
 * AI repository is registered to return a successful generated item holding that answer, and the
 * resource repository to return a working category. Server settings are cached for the call and
 * removed afterwards.
 */
using System.IO;
using System.ServiceModel.Description;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// The xUnit collection named Repositories keeps this class from running in parallel with other
    /// classes in that collection that register repositories.
    /// </summary>
    [Collection("Repositories")]
    public class GenerativeAIFormTests
    {
        // A model's answer to a form prompt, as the AI worker stores it for the task.
        private const string Answer = "{\"name\":\"Leave request\",\"title\":\"Leave request\",\"controls\":[" +
            "{\"name\":\"employee\",\"label\":\"Employee\",\"datatype\":\"textbox\"}," +
            "{\"name\":\"start\",\"label\":\"First day\",\"datatype\":\"date\"}," +
            "{\"name\":\"paid\",\"label\":\"Paid leave\",\"datatype\":\"checkbox\"}," +
            "{\"name\":\"kind\",\"label\":\"Kind\",\"datatype\":\"radiobuttonlist\",\"radioButtonListOptions\":[{\"name\":\"h\",\"label\":\"Holiday\"},{\"name\":\"s\",\"label\":\"Sick\"}]}]}";

        [Fact]
        public void TheFormGeneratedFromAModelAnswerCrossesTheFormServiceContractWithItsControls()
        {
            // AIWriter reads the answer from this repository result rather than from a model, and
            // Success marks it ready to build.
            Repositories.Register<IAIRepository>().On("GetGeneratedItem", a => new ItemToGenerate { Status = GeneratedItemStatus.Success, ItemJson = Answer });
            Repositories.Register<IResourceRepository>().On("GetWorkingCategory", a => new CategoryIdentity { Id = "C1" });
            var operation = ContractDescription.GetContract(typeof(IFormService)).Operations.Find("SaveForm");
            var part = operation.Messages[0].Body.Parts[1];
            // The same contract serializer as the form builder tests, taken from the form
            // parameter of SaveForm with the operation's known types.
            var serializer = new DataContractSerializerOperationBehavior(operation).CreateSerializer(part.Type, part.Name, part.Namespace, operation.KnownTypes);

            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                // Identities are empty or minimal because the registered repositories ignore their
                // arguments.
                var generated = new AIWriter().GetGeneratedForm(new WorkerTaskIdentity(), new ResourceIdentity { Id = "R1" });

                using (var stream = new MemoryStream())
                {
                    serializer.WriteObject(stream, generated.Form);
                    stream.Position = 0;
                    var back = Assert.IsType<SimpleForm>(serializer.ReadObject(stream));
                    Assert.IsType<TextBoxControl>(back.GetFormControl("employee"));
                    Assert.IsType<CalendarControl>(back.GetFormControl("start"));
                    Assert.IsType<CheckBoxControl>(back.GetFormControl("paid"));
                    // Both radio options from the answer survive serialization as list items.
                    Assert.Equal(2, Assert.IsType<RadioButtonListControl>(back.GetFormControl("kind")).Items.Count);
                    // The answer has no button, so the writer adds the submit button itself.
                    Assert.IsType<ButtonControl>(back.GetFormControl("btnSubmit"));
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }
    }
}
