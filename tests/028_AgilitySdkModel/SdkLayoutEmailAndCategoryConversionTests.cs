/*
 * Checks SDK category associations, dashboard layouts, template rows, e-mail carriers and .NET
 * member trees. Each test builds an SDK or core object and then converts it one way, converts it
 * through a round trip, or sends it over the wire. The assertions check that set members survive,
 * and that missing lists or credentials come out empty or non-null instead of failing. Received
 * messages are read from XML through the shared Read helper, and wire copies are made with
 * OverTheWire.
 */
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Dashboards;
using Agility.Sdk.Model.DotNetController;
using Agility.Sdk.Model.Email;
using Agility.Sdk.Model.Variables;
using Xunit;
using CoreEnums = DalsaTix.Core.Model.Enumerations;

namespace Tests.SdkModel
{
    /// <summary>SDK category associations, dashboard layouts, e-mail settings and .NET members as they convert or travel on the wire.</summary>
    public class SdkLayoutEmailAndCategoryConversionTests
    {
        [Fact]
        public void CoreAssociationsWithoutServerVariablesConvertToTheSdk()
        {
            // A null ServerVariables on the core side must become an empty SDK collection, not
            // null.
            var core = new DalsaTix.Core.Model.Categories.CategoryAssociations { ServerVariables = null };
            var associations = new CategoryAssociations();

            associations.ConvertFromCoreModel(core);

            Assert.Empty(associations.ServerVariables);
        }

        [Fact]
        public void AMobileLayoutReturnsTheSizeFittedToItsAspectRatio()
        {
            // The constructor takes the form factor as a short, so the core enum value is cast.
            var layout = new Layout((short)CoreEnums.FormFactor.WebMobileC);

            // For this form factor an 800 by 600 area must give 800 by 500: the width is kept and
            // the height equals the width divided by 1.6.
            layout.AdjustForAspectRatio(800, 600, out double width, out double height);

            Assert.Equal(800, width);
            Assert.Equal(500, height);
        }

        [Fact]
        public void ATemplateRowReceivedWithoutColumnsConvertsToTheCore()
        {
            // The message carries HeightPercent only, with no Columns element, and the conversion
            // must not fail on the absent list.
            var row = SdkCaptureCarrierConversionTests.Read<LayoutTemplateRow>("<LayoutTemplateRow xmlns=\"http://www.galtarix.com/agility/services/sdk\"><HeightPercent>50</HeightPercent></LayoutTemplateRow>");

            var core = row.ConvertToCoreModel();

            Assert.Equal(50, core.HeightPercent);
        }

        [Fact]
        public void ATemplateRowWithAColumnConvertsToTheCore()
        {
            var row = new LayoutTemplateRow(100);
            // Row height 100 with one column of width 50; Assert.Single also checks that exactly
            // one column reaches the core.
            row.Columns.Add(new LayoutTemplateColumn(50));

            var core = row.ConvertToCoreModel();

            Assert.Equal(50, Assert.Single(core.Columns).WidthPercent);
        }

        [Fact]
        public void EmailSettingsReceivedWithoutCredentialsGiveCoreSettingsWithCredentials()
        {
            // Only SmtpServerName is sent, yet the core settings must still hold a non-null
            // SmtpCredentials object.
            var settings = SdkCaptureCarrierConversionTests.Read<EmailServerSettings>("<EmailServerSettings xmlns=\"http://www.galtarix.com/agility/services/sdk\"><SmtpServerName>mail.example</SmtpServerName></EmailServerSettings>");

            var core = settings.ConvertToCoreModel();

            Assert.Equal("mail.example", core.SmtpServerName);
            Assert.NotNull(core.SmtpCredentials);
        }

        [Fact]
        public void EmailBodyVariableValuesSurviveARoundTripThroughTheCore()
        {
            // The amount placeholder in Body is paired with an input variable of value 42, which
            // must survive ConvertToCoreModel followed by ConvertFromCoreModel into a fresh
            // EmailInfo.
            var email = new EmailInfo { Body = "Total: {amount}" };
            email.BodyVariables.Add(new InputVariable("amount", 42));
            var copy = new EmailInfo();

            copy.ConvertFromCoreModel(email.ConvertToCoreModel());

            Assert.Equal(42, Assert.Single(copy.BodyVariables).Value);
        }

        [Fact]
        public void ADotNetMemberWithChildrenSerializesOnTheWire()
        {
            // A parent member with one child; the child's value must be present in the copy
            // returned by OverTheWire.
            var parent = new member { name = "Customer" };
            parent.members.Add(new member { name = "Id", value = "7" });
            var read = SdkFormActionAndCcmPackConversionTests.OverTheWire(parent);

            Assert.Equal("7", Assert.Single(read.members).value);
        }
    }
}
