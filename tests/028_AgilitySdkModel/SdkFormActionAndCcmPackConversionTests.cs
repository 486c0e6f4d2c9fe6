/*
 * Converts SDK CCM packs, form actions, event output data and a label control to and from the core
 * model. OverTheWire mimics a service receiving a message that another party wrote. It serializes
 * the value with DataContractSerializer, removes the named member elements and deserializes the
 * result, so those members arrive unset. The tests then check that conversion puts empty
 * collections or default objects in the gaps instead of failing.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Integration.CCM;
using Xunit;
using CoreCcm = DalsaTix.Core.Model.Integration.CCM;
using CoreEvents = DalsaTix.Core.Model.Forms.Events;

namespace Tests.SdkModel
{
    /// <summary>SDK form controls, form actions and CCM packs as they convert to and from the core model.</summary>
    public class SdkFormActionAndCcmPackConversionTests
    {
        /// <summary>The value as a service reads it from the message another party wrote, without the members named.</summary>
        internal static T OverTheWire<T>(T value, params string[] droppedMembers)
        {
            // The same serializer instance writes and reads, so both sides use one contract for
            // the type.
            var serializer = new DataContractSerializer(typeof(T));
            var message = new XDocument();
            using (var writer = message.CreateWriter())
            {
                serializer.WriteObject(writer, value);
            }

            // Only direct children of the root are removed, matched by local name; with no names
            // given, the value is simply written and read back. Because the serializer skips
            // constructors when reading, a dropped member stays null rather than taking a
            // constructor default.
            message.Root.Elements().Where(e => droppedMembers.Contains(e.Name.LocalName)).Remove();
            return (T)serializer.ReadObject(message.CreateReader());
        }

        [Fact]
        public void ACcmPackWithATemplateRoundTripsThroughTheCore()
        {
            var pack = new CCMDocumentPack();
            pack.Identity.Name = "Welcome pack";
            pack.DocumentTemplates.Add(new CCMDocumentTemplateIdentity { Name = "Letter" });

            var core = pack.ConvertToCoreModel();
            var back = new CCMPackCollection();
            // The core pack is wrapped in a core pack collection because the SDK collection
            // converts from a whole collection.
            back.ConvertFromCoreModel(new CoreCcm.CCMPackCollection { core });

            Assert.Equal("Welcome pack", back.Single().Identity.Name);
            Assert.Equal("Letter", back.Single().DocumentTemplates.Single().Name);
        }

        [Fact]
        public void EventOutputDataSentWithoutOutputsConvertsToAnEmptyCoreResult()
        {
            // A null EventOutputs list goes through serialization; the core result must still hold
            // an empty list.
            var data = OverTheWire(new EventOutputData { EventOutputs = null });

            Assert.Empty(data.ConvertToCoreModel().EventOutputs);
        }

        [Fact]
        public void AJavaScriptActionKeepsItsMethodAndExclusionFlagThroughTheCore()
        {
            var action = new JavaScriptAction { Script = "validate()", ExcludeFromVariablesDeployedForm = true };
            // Method is set through its Name, so the action already holds a method object once
            // constructed.
            action.Method.Name = "Validate";

            var back = new JavaScriptAction();
            back.ConvertFromCoreModel(action.ConvertToCoreModel());

            Assert.Equal("Validate", back.Method.Name);
            Assert.True(back.ExcludeFromVariablesDeployedForm);
        }

        [Fact]
        public void AnElseConditionWithoutFiringConditionsConvertsFromTheCore()
        {
            // FiringCondition is null on the core side; the SDK action is expected to end up with
            // an empty collection.
            var core = new CoreEvents.ElseConditionAction { Description = "otherwise", FiringCondition = null };

            var action = new ElseConditionAction();
            action.ConvertFromCoreModel(core);

            Assert.Equal("otherwise", action.Description);
            Assert.Empty(action.FiringCondition);
        }

        [Fact]
        public void ALabelSentWithoutAFontConvertsToTheCore()
        {
            // Font is dropped from the serialized label, so the label arrives without one; the
            // core label must still get a font object.
            var label = OverTheWire(new LabelControl(new FormIdentity { Id = "F1", Name = "Claims" }) { Text = "Amount" }, "Font");

            var core = Assert.IsType<DalsaTix.Core.Model.Forms.Controls.LabelControl>(label.ConvertToCoreModel());

            Assert.Equal("Amount", core.Text);
            Assert.NotNull(core.Font);
        }
    }
}
