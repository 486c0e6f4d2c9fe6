using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// A resource info activity that names its resource by email address hands the repository its
    /// identifier type (ResInfoIdType) as it stores it.
    /// </summary>
    public class ResourceInfoIdentifierTests
    {
        [Fact]
        public void AnEmailAddressIdentifierIsLookedUpByEmailAddress()
        {
            using (var database = new RecordingDatabase())
            {
                // No resource has the address in the empty database, so the lookup ends without a
                // resource; what matters is the column it searched.
                Record.Exception(() => new ResourceCommonRepository().GetResourceInfoFromIdentifier("ann@example.invalid", (short)ResInfoIdType.EmailAddress));

                Assert.Equal("ann@example.invalid", database.Parameter("EMAIL_ADDRESS", "@EmailAddress"));
            }
        }
    }
}
