/*
 * Covers three paths. ImportExportHelper saves a work allocation rule whose insert reports a
 * duplicate, and it saves a query whose insert and update both throw. ProcessesImporterExporter
 * collects business rule ids from add-document nodes. The injector is uninitialised around each
 * test, and repository calls are set up with On and read back with CallsOf.
 */
using System;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkAllocation;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>Work allocation rules, add-document node rules and queries as a package import or export saves and reads them.</summary>
    [Collection("Repositories")]
    public sealed class PackageImportAndExportMendTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so every test
        /// starts and ends with the injector uninitialised.
        /// </summary>
        public PackageImportAndExportMendTests() => DependencyInjector.Uninitialize();

        public void Dispose() => DependencyInjector.Uninitialize();

        [Fact]
        public void AnImportedWorkAllocationRuleThatAlreadyExistsIsUpdatedWhenOverwriting()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings());
            Repositories.Register<ICategoryRepository>().On("GetCategoryDetails", args => new Category());
            // The insert of a rule whose id is already stored fails as the SQL repository reports it.
            var server = Repositories.Register<IServerRepository>()
                .On("AddWorkAllocationRule", args => throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateWorkAllocationRule, null));
            var rule = new WorkAllocationRuleEntity { Id = "A1B2C3D4E5F60718293A4B5C6D7E8F90", Name = "Night shift", CategoryID = "201F370CA5164F76ADDD8EEEFF666AF7" };
            // Passed by reference starting as null, so SaveWorkAllocationRule may set it.
            RollbackLog rollbackLog = null;

            // With true passed, the duplicate error from AddWorkAllocationRule is followed by an
            // update, and no error is returned.
            var error = new ImportExportHelper().SaveWorkAllocationRule(rule, true, ref rollbackLog);

            Assert.Null(error);
            // UpdateWorkAllocationRule receives the same rule instance as its first argument.
            Assert.Same(rule, Assert.Single(server.CallsOf("UpdateWorkAllocationRule"))[0]);
        }

        [Fact]
        public void AnExportedAddDocumentNodeWithoutARuleIdDoesNotHideTheRulesOfTheNextNodes()
        {
            // Every rule lookup returns the process RULEPROCESS2, version 1.
            var server = Repositories.Register<IServerRepository>()
                .On("GetProcessIdentityForBusinessRule", args => new ProcessIdentity { Id = "RULEPROCESS2", Version = 1 });
            var process = new Process();
            // The first node's Id member has no value attribute and the second's is RULE2, so the
            // node without a value comes first.
            process.Nodes.Add(AddDocumentNode("<member name=\"Id\"/>"));
            process.Nodes.Add(AddDocumentNode("<member name=\"Id\" value=\"RULE2\"/>"));
            var ruleProcesses = new ProcessIdentityCollection();
            var rules = new BusinessRuleIdentityCollection();

            new ProcessesImporterExporter(new ResourceIdentity()).GetBusinessRuleIdsFromAddDocumentNode(process, ruleProcesses, rules);

            // Only RULE2 and its single process are collected; the node without a value adds
            // nothing to either collection.
            Assert.Equal("RULE2", Assert.Single(rules).Id);
            Assert.Equal("RULEPROCESS2", Assert.Single(ruleProcesses).Id);
        }

        [Fact]
        public void AFailedOverwriteOfAnImportedQueryIsReportedAndTheImportGoesOn()
        {
            // The insert reports a duplicate, and the update that follows throws an ordinary
            // InvalidOperationException.
            Repositories.Register<IQueryRepository>()
                .On("AddQuery", args => throw ExceptionHandler.CreateUserException(ErrorCode.QueryAlreadyExists, null))
                .On("UpdateQuery", args => throw new InvalidOperationException("The query table is read-only."));
            var query = new Query();
            query.Identity.Id = "0F1E2D3C4B5A69788796A5B4C3D2E1F0";
            query.Identity.Name = "Open invoices";
            // The security administrator, as an import runs it, skips the query access check.
            var administrator = new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" };
            var result = new SpaPackageImportResult();

            // The update's exception is recorded in the result and does not propagate out of
            // SaveQuery.
            new ImportExportHelper().SaveQuery(query, administrator, result, true);

            var entry = Assert.Single(result.Queries);
            Assert.Equal("Open invoices", entry.Identity.Name);
            // The recorded error text is the exception's message.
            Assert.Equal("The query table is read-only.", Assert.Single(entry.Error.Errors));
        }

        /// <summary>
        /// Places idMember inside the value of the documentProcessBusinessRule parameter, so each
        /// node carries a single Id member in its mapping.
        /// </summary>
        private static DotNetActivity AddDocumentNode(string idMember)
        {
            return new DotNetActivity
            {
                DesignTimeType = 130,
                ParamsMappingXML = "<parameters><param name=\"documentProcessBusinessRule\"><value>" + idMember + "</value></param></parameters>",
            };
        }
    }
}
