/*
 * Checks that a container added after an error entry is still found, and that FindObject matches
 * the lower-case a1 to the id A1.
 */
using DalsaTix.Core.Model.ActiveDirectory;
using Xunit;

namespace Tests.CoreModel
{
    public class ActiveDirectoryContainerCollectionTests
    {
        [Fact]
        public void ContainersAreFoundBesideAnErrorEntry()
        {
            var containers = new ActiveDirectoryContainerCollection();
            containers.AddError("not readable", "LDAP://CN=broken");
            containers.AddObject(new ActiveDirectoryContainer { Id = "A1", Name = "Staff" });

            Assert.True(containers.FindObject("a1"));
            Assert.Equal("Staff", containers.GetObject("A1").Name);
        }
    }
}
