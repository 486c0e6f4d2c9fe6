using System;
using System.Reflection;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.SqlCommon;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions;
using Xunit;

namespace Tests.ServerRepositorySql
{
    /// <summary>
    /// The check a folder type (a root and a chain of one child per level) passes before it is stored.
    /// </summary>
    public class FolderTypeValidatorTests
    {
        [Fact]
        public void AChildNamingItsParentInLowerCaseIsStillChecked()
        {
            var root = new FolderType { Name = "Mail", Identity = { Id = "0C5D2A4E1B3F4A6D8E9F0A1B2C3D4E5F" }, Category = { Id = new string('C', 32) } };
            // The child names the root by its id in lower case, and has no name.
            root.ChildFolderTypes.Add(new FolderType { Identity = { Id = new string('B', 32) }, ParentFolderType = new FolderTypeIdentity { Id = "0c5d2a4e1b3f4a6d8e9f0a1b2c3d4e5f" } });

            var validator = typeof(ProjectCommonRepository).Assembly.GetType("Galtarix.CEBPM.Server.Repository.SqlCommon.Validation.FolderTypeValidator");
            var refused = Assert.Throws<TargetInvocationException>(() => validator.GetMethod("Validate").Invoke(null, new object[] { root }));
            Assert.IsType<InvalidObjectException>(refused.InnerException);
        }
    }
}
