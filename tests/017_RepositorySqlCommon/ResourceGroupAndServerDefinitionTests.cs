/*
 * These tests feed ResourceCommonRepository and ServerCommonRepository canned rows from
 * RecordingDatabase and check the objects they build from them: skill levels, group members,
 * supervisors, business rules, event definitions, entity instance searches and server settings.
 * Rows are built column by column in the order the repository reads them, with DBNull where a
 * value is absent. ServerImportErrorTests runs in the "Repositories" collection, which xUnit does
 * not run in parallel with other classes in the same collection. It clears dependency injection
 * around each test and makes every database write throw a SqlException built by reflection, so
 * that an import failure can be observed.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Repository.SqlCommon;
using Microsoft.Data.SqlClient;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// What 017 reads of resources, group members, rules, events and entity instances, as the rows answer.
    /// </summary>
    public class ResourceGroupAndServerDefinitionTests
    {
        /// <summary>
        /// Id is the row's own id; Other stands for the related owner, group or category id.
        /// </summary>
        private const string Id = "0123456789ABCDEF0123456789ABCDEF";
        private const string Other = "FEDCBA9876543210FEDCBA9876543210";

        [Fact]
        public void AWorkingGroupKeepsItsSkillLevelsApart()
        {
            ResourceSummary group;
            // After id, name and type come the skill values 2 and 8, then 1, the owner bytes and a
            // server name.
            var row = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Id), "Clerks", (short)ResourceType.WorkerGroup, (short)2, (short)8, (short)1, BinaryConverter.ConvertStringToByte(Other), "SERVER");
            using (new RecordingDatabase { Rows = c => row })
            {
                group = Assert.Single(new ResourceCommonRepository().GetAllWorkingGroups(new ResourcesIdentity { ResourcesType = (short)ResourceType.WorkerGroup }, Other));
            }

            // The 2 and 8 are unequal and out of min-max order, so reading both from one column,
            // or swapping them, fails one of these asserts.
            Assert.Equal(2, group.SkillLevelMax);
            Assert.Equal(8, group.SkillLevelMin);
        }

        [Fact]
        public void AGroupMemberWithoutACategoryIsListed()
        {
            // The category columns are DBNull; the member must still be listed with its id.
            var row = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Id), "Clerk", (short)ResourceType.User, (short)1, (short)10, (short)1, BinaryConverter.ConvertStringToByte(Other), "SERVER", DBNull.Value, (short)99, DBNull.Value, DBNull.Value);
            using (new RecordingDatabase { Rows = c => row })
            {
                Assert.Equal(Id, Assert.Single(new ResourceCommonRepository().GetGroupResourceMembers(new ResourceIdentity { Id = Other })).Identity.Id);
            }
        }

        [Fact]
        public void SupervisorsOfEveryLevelCanBeAskedFor()
        {
            using (new RecordingDatabase())
            {
                // An empty database with a high level and a null last argument must give an empty
                // collection, not an exception.
                Assert.Empty(new ResourceCommonRepository().GetSupervisorsInCategory(99, new CategoryIdentity { Id = Other }, null));
            }
        }

        [Fact]
        public void ARuleOfAProcessNamesTheStoredVersion()
        {
            BusinessRule rule;
            // The stored version is the decimal 3; both the rule and its process identity must
            // read it as 3.0.
            var row = RecordingDatabase.Row("Rule", "Checks", string.Empty, DateTime.Today, BinaryConverter.ConvertStringToByte(Other), BinaryConverter.ConvertStringToByte(Other), (short)0, BinaryConverter.ConvertStringToByte(Other), 3m, "Admin", BinaryConverter.ConvertStringToByte(Id));
            using (new RecordingDatabase { Rows = c => row })
            {
                rule = new ServerCommonRepository().GetBusinessRule(new BusinessRuleIdentity { Id = Id });
            }

            Assert.Equal(3.0, rule.Version);
            Assert.Equal(3.0, rule.ProcessIdentity.Version);
        }

        [Fact]
        public void AnEventDefinitionKeepsItsId()
        {
            var row = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Id), BinaryConverter.ConvertStringToByte(Other), "Arrived", DBNull.Value, DateTime.Today, DBNull.Value, DBNull.Value);
            // Only the event definition query gets the row; every other command sees an empty
            // table.
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM EVENT_DEFINITION AS E") ? row : new DataTable() })
            {
                Assert.Equal(Id, new ServerCommonRepository().GetEventDefinition(Id).Id);
            }
        }

        [Fact]
        public void AnInstanceSearchedByAKeyFieldAloneBindsIt()
        {
            using (var database = new RecordingDatabase())
            {
                new ServerCommonRepository().GetEntityInstances(new SPPEntityInstancesIdentity { KeyField1 = "INV-7" });
                // The key field is bound wrapped in % on both sides, not as the bare text.
                Assert.Equal("%INV-7%", database.Parameter("FROM ENTITY_INSTANCE", "@KeyField1"));
            }
        }

        [Fact]
        public void NoSettingsRowGivesNoSettings()
        {
            using (new RecordingDatabase())
            {
                // With no settings row, the result is null rather than an empty settings object.
                Assert.Null(new ServerCommonRepository().GetServerSettings());
            }
        }
    }

    /// <summary>
    /// An import that meets a database error other than a key clash reports it.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ServerImportErrorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds the class anew for each test, so every test starts from an emptied injector
        /// that has only the category check faked as true.
        /// </summary>
        public ServerImportErrorTests()
        {
            DependencyInjector.Uninitialize();
            Repositories.Register<ICategoryRepository>().On("CheckCategoryIdExists", a => true);
        }

        public void Dispose()
        {
            // Clears the registrations again so later tests in the collection do not inherit this
            // fake.
            DependencyInjector.Uninitialize();
        }

        /// <summary>A SqlException as SQL Server raises it, with the given error number.</summary>
        private static SqlException SqlError(int number)
        {
            // SqlError and SqlException expose no public constructors, so the lookups below have
            // to reach non-public members.
            const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            // Uses the constructor with the fewest parameters: the error number goes in the first
            // slot, strings get the truncation message, other value types get their defaults, and
            // reference types get null.
            var constructor = typeof(SqlError).GetConstructors(Any).OrderBy(c => c.GetParameters().Length).First();
            var error = constructor.Invoke(constructor.GetParameters().Select(p =>
                p.Position == 0 ? number
                : p.ParameterType == typeof(string) ? "String or binary data would be truncated."
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType)
                : null).ToArray());
            // SqlErrorCollection is created through its non-public constructor; Add then places
            // the one error in it.
            var errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            typeof(SqlErrorCollection).GetMethod("Add", Any).Invoke(errors, new[] { error });
            // The static factory that takes the error collection and a version string.
            var create = typeof(SqlException).GetMethods(Any).First(m => m.Name == "CreateException" && m.GetParameters().Length == 2 && m.GetParameters()[1].ParameterType == typeof(string));
            return (SqlException)create.Invoke(null, new object[] { errors, "16.0" });
        }

        [Fact]
        public void ALookupWhoseInsertFailsOnImportIsNotReportedAsImported()
        {
            var lookup = new Lookup { CategoryIdentity = new CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" } };
            lookup.Identity.Id = "0123456789ABCDEF0123456789ABCDEF";
            lookup.Identity.Name = "Colours";
            var current = new Lookup();

            // Every write the repository attempts throws the built SqlException.
            using (new RecordingDatabase { Changed = command => { throw SqlError(8152); } })
            {
                var error = Assert.Throws<DalsaTix.Common.ErrorHandling.SystemException>(() => new ServerCommonRepository().AddLookup(lookup, new ResourceIdentity { Id = "FEDCBA9876543210FEDCBA9876543210" }, true, false, ref current));
                // The failure must come out as a system error coded DatabaseUpdateFailed, not as a
                // successful import.
                Assert.Equal(ErrorCode.DatabaseUpdateFailed, error.ErrorCode);
            }
        }
    }
}
