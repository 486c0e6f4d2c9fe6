/*
 * Covers three paths. The first is resource validation when another resource holds the same email
 * address. The second is importing a work allocation rule whose insert reports a duplicate. The
 * third is the custom node conversion of a node that holds two SendEmail3 activities. The injector
 * is uninitialised around each test. Repository calls are set up with On, and results are read
 * from the returned collections and the SpaPackageImportResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Upgrade;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>Resources and work allocation rules as a package import checks them, and the custom nodes the 5.5 to 6.0 upgrade converts.</summary>
    [Collection("Repositories")]
    public sealed class PackageImportAndCustomNodeUpgradeMendTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so the injector
        /// is uninitialised both before and after every test.
        /// </summary>
        public PackageImportAndCustomNodeUpgradeMendTests() => DependencyInjector.Uninitialize();

        public void Dispose() => DependencyInjector.Uninitialize();

        [Fact]
        public void AnImportedResourceWhoseEmailAnotherResourceHoldsIsReportedAndNotImported()
        {
            var worker = new WorkerResource { NTName = "jdoe", EmailAddress = "shared@example.com" };
            worker.Identity.Id = "5A1B2C3D4E5F60718293A4B5C6D7E8F9";
            worker.Identity.Name = "John Doe";
            // The stored resource of the same login and id; the address belongs to another one.
            Repositories.Register<IResourceRepository>()
                .On("GetExistingResourceIds", args => new ResourceIdentityCollection { new ResourceIdentity { Id = worker.Identity.Id, Name = "jdoe" } })
                .On("CanResourceBeAddedOrUpdatedWithSameEmail", args => false);
            // Selects the worker for import by its identity.
            var options = new SpaPackageImportOptions();
            options.Resources.Add(new SpaPackageItemImportOptions<ResourceIdentity> { Identity = worker.Identity });
            // The worker is serialised into an exported item under this file name, which
            // ValidateAndGetWorkerResources reads.
            var exported = new SpaExportedItemCollection { new SpaExportedItem { FileName = "/Resource/Resource.xml", Xml = XmlConverter.ConvertToXml(new WorkerResourceCollection { worker }) } };
            var result = new SpaPackageImportResult();

            var toImport = new SpaPackageImport().ValidateAndGetWorkerResources(exported, options, new SpaPackageImportExportData(), new List<SpaPackageImportExportData>(), result);

            // The resource is not returned for import, but it appears once in the result under its
            // own id.
            Assert.Empty(toImport);
            Assert.Equal(worker.Identity.Id, Assert.Single(result.Resources).Identity.Id);
        }

        [Fact]
        public void AnImportedWorkAllocationRuleThatIsAlreadyStoredIsReportedWhenNotOverwriting()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings());
            // The category is reported as existing, with empty details, for the rule's CategoryID.
            Repositories.Register<ICategoryRepository>()
                .On("CheckCategoryIdExists", args => true)
                .On("GetCategoryDetails", args => new Category());
            // The insert of a rule whose id is already stored fails as the SQL repository reports it.
            Repositories.Register<IServerRepository>()
                .On("AddWorkAllocationRule", args => throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateWorkAllocationRule, null));
            var rule = new WorkAllocationRuleEntity { Id = "A1B2C3D4E5F60718293A4B5C6D7E8F90", Name = "Night shift", CategoryID = "201F370CA5164F76ADDD8EEEFF666AF7" };
            var options = new SpaPackageImportOptions();
            // The rule is selected by the identity derived from its Id and Name.
            options.WorkAllocationRules.Add(new SpaPackageItemImportOptions<WorkAllocationRuleIdentity> { Identity = rule.Identity });
            var exported = new SpaExportedItemCollection { new SpaExportedItem { FileName = "WorkAllocationRules.xml", Xml = XmlConverter.ConvertToXml(new WorkAllocationRuleEntityCollection { rule }) } };
            var result = new SpaPackageImportResult();

            new SpaPackageImport().InternalImportWorkAllocationRules(exported, options, result, new SpaPackageImportExportData(), new List<SpaPackageImportExportData>(), new WorkQueueDefinitionIdentityCollection());

            // The rule is reported once by name, with a single error.
            var entry = Assert.Single(result.WorkAllocationRules);
            Assert.Equal("Night shift", entry.Identity.Name);
            Assert.Single(entry.Error.Errors);
        }

        [Fact]
        public void AVersion55StepWithTwoSendEmail3CallsGetsTheSessionAndSmtpInputsOnce()
        {
            // The same activity markup is used twice inside one dotnet element, so two activities
            // share the node's single input list.
            string activity = "<dotnetactivity><classname>Singularity.Spp.Email</classname><methodname>SendEmail3</methodname>" +
                "<assemblyid>Spp.dll</assemblyid><assemblyname>Spp.dll</assemblyname><assemblyloadtype>1</assemblyloadtype><duplicatemethodno>0</duplicatemethodno><noofparams>2</noofparams>" +
                "<paramsmappingxmltag></paramsmappingxmltag></dotnetactivity>";
            var doc = new XmlDocument();
            doc.LoadXml("<processmaps><processmap><nodelist><node><activitydata>" +
                "<inputvariables><inputvariable><varid>JOBID</varid></inputvariable></inputvariables>" +
                "<dotnet>" + activity + activity + "</dotnet></activitydata></node></nodelist></processmap></processmaps>");

            new CustomNodesConverter().UpdateCustomNodesFrom55To60(doc.CreateNavigator());

            var inputs = doc.SelectNodes("//inputvariables/inputvariable/varid").Cast<XmlNode>().Select(n => n.InnerText);
            // Each input is added once per node, even though two activities call for it, and the
            // session id comes before the SMTP server.
            Assert.Equal(new[] { "JOBID", "SPP_SYSTEM_SESSION_ID", "SPP_SMTP_SERVER" }, inputs);
        }
    }
}
