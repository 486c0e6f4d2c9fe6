/*
 * Checks a supervisor filter read with only a category and a managerial level, and a blank rule
 * text. It also checks a role's dynamic role id and a sections entity sent with no list, each as
 * it converts or parses.
 */
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Rules;
using Agility.Sdk.Model.Sections;
using Xunit;

namespace Tests.SdkModel
{
    /// <summary>SDK resources, roles, rules and sections as they convert.</summary>
    public class SdkResourceRoleRuleAndSectionConversionTests
    {
        /// <summary>
        /// Namespace put on the root element of each message built from it in this class.
        /// </summary>
        private const string Sdk = "http://www.galtarix.com/agility/services/sdk";

        [Fact]
        public void ASupervisorSearchByCategoryOnlyConverts()
        {
            // With no resource identity in the message, the core keeps it null while the category
            // and the managerial level 5 convert, the level as a short.
            var filter = SdkCaptureCarrierConversionTests.Read<SupervisorFilter>("<SupervisorFilter xmlns=\"" + Sdk + "\"><CategoryIdentity><Id>C1</Id></CategoryIdentity><ManagerialLevel>5</ManagerialLevel></SupervisorFilter>");

            var core = filter.ConvertToCoreModel();

            Assert.Null(core.ResourceIdentity);
            Assert.Equal("C1", core.CategoryIdentity.Id);
            Assert.Equal((short)5, core.ManagerialLevel);
        }

        [Fact]
        public void AnEmptyRuleTextIsKeptAsTheOldFormat()
        {
            var rule = new Rule();

            // For whitespace-only text TryParseRuleText returns false and stores the raw text in
            // Script.
            Assert.False(Rule.TryParseRuleText(" ", ref rule));
            Assert.Equal(" ", rule.Script);
        }

        [Fact]
        public void ARoleKeepsItsDynamicRoleIdWhenSentToTheCore()
        {
            var role = new Role { Name = "Approver", DynamicRoleId = "6F1A2B3C" };

            // DynamicRoleId must be carried to the core role unchanged.
            Assert.Equal("6F1A2B3C", role.ConvertToCoreModel().DynamicRoleId);
        }

        [Fact]
        public void SectionsSentWithoutTheirListConvertToAnEmptyList()
        {
            // An empty SectionsEntity element must give an empty, not null, core Sections list.
            var entity = SdkCaptureCarrierConversionTests.Read<SectionsEntity>("<SectionsEntity xmlns=\"" + Sdk + "\"/>");

            Assert.Empty(entity.ConvertToCoreModel().Sections);
        }
    }
}
