/*
 * With no DC= parts in the name, the domain comes from the principal name's first domain label and
 * is joined to the account as domain\account.
 */
using DalsaTix.Core.Model.ActiveDirectory;
using Xunit;

namespace Tests.CoreModel
{
    public class ActiveDirectoryHelperTests
    {
        [Fact]
        public void ANameWithoutDomainComponentsTakesTheDomainFromThePrincipalName()
        {
            Assert.Equal("corp\\jdoe", ActiveDirectoryHelper.TranslateName("CN=jdoe,OU=Staff", "jdoe@corp.example.com", "jdoe", null));
        }
    }
}
