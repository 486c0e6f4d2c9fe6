using System.Collections.Generic;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.SpaPackage;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// The folder types of a package that the user selects for import, as the package service asks
    /// the importer about each folder type it found in the package.
    /// </summary>
    public class PackageFolderTypeImportTests
    {
        [Fact]
        public void ASelectedFolderTypeIsImported()
        {
            var options = new SpaPackageImportOptions();
            options.Folders.Add(new SpaPackageItemImportOptions<FolderTypeIdentity> { Identity = new FolderTypeIdentity { Id = "F1" } });

            Assert.True(new SpaPackageImport().CanImportItem("F1", SpaPackageArtifactType.FolderType, new SpaPackageImportExportData(), new List<SpaPackageImportExportData>(), options));
        }
    }
}
