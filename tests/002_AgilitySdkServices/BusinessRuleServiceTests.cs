using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Tests.CoreServices;
using Xunit;
using Sdk = Agility.Sdk.Model.BusinessRules;

namespace Tests.AgilitySdkServices
{
    /// <summary>
    /// The SDK's BusinessRuleService as its clients call it, handing on to 007's server and process services at the listener
    /// (where the SDK's and 025's core channels call them), on 017's repositories over JobLifecycleTests' store, which keeps the
    /// rule's and its process's rows as SQL Server keeps them.
    /// </summary>
    [Collection("Repositories")]
    public sealed class BusinessRuleServiceTests : IDisposable
    {
        private const string Administrator = "7DF43CCDF24611D2804B00104B71BD10";
        private const string Ann = "A1B2C3D4E5F60718293A4B5C6D7E8F90";
        private const string Category = "201F370CA5164F76ADDD8EEEFF666AF7";
        private const string Settings = "<ServerSettingsServerEntity><ServerSettingsServerEntity/></ServerSettingsServerEntity>";

        private readonly string rule = Guid.NewGuid().ToString("N").ToUpperInvariant();
        private readonly AccessCheckTests users = new AccessCheckTests("BUSINESS_RULE", "BP_NODE", "ACTIVITY", "ACTIVITY_INFO", "DESTINATION", "DECISION", "CATEGORY", "VARIABLE", "ACTIVITY_VARIABLE", "DOTNET_ACTIVITY_DETAIL", "XML_EXPRESSION", "EMBEDDED_PROCESS");

        public BusinessRuleServiceTests() => ServerSettingsCache.GetItem<ServerSettings>().ServerEntity = new ServerSettingsServerEntity();

        public void Dispose() => this.users.Dispose();

        /// <summary>
        /// A logic rule (input AMOUNT, output DISCOUNT; AMOUNT &gt; 1000 sets DISCOUNT 10, else 0) added through the SDK is
        /// converted into its synchronous process with its rule row: it exists, is listed by a filter on its category and
        /// name, and its process's nodes are stored with their types (the sync node a DesignActivity).
        /// </summary>
        [Fact]
        public void ALogicRuleIsAddedAsItsProcessAndListedByAFilter()
        {
            var sdk = new Agility.Sdk.Services.BusinessRuleService();
            var added = this.Discount();
            bool exists = false;
            Sdk.BusinessRuleSummaryCollection listed = null;
            this.Run(session =>
            {
                Assert.StartsWith("AccessDenied", Assert.ThrowsAny<Exception>(() => sdk.AddBusinessRule(this.users.LogOn("ann"), added)).Message);
                sdk.AddBusinessRule(session, added);
                exists = sdk.DoesBusinessRuleExist(session, new Sdk.BusinessRuleIdentity { Id = this.rule });
                listed = sdk.GetBusinessRules(session, new Sdk.BusinessRuleFilter { SearchText = "Disc", CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity { Id = Category } });
            });

            Assert.True(exists);
            Assert.Equal(Administrator, BinaryConverter.ConvertByteToString((byte[])Assert.Single(this.users.store["BUSINESS_RULE"])["LAST_MODIFIED_BY_USER"]));
            Assert.Equal(this.rule, Assert.Single(listed).RuleIdentity.Id);
            // Start 0 -> decision 1 -> DISCOUNT 10 (2) / DISCOUNT 0 (3) -> sync node 4 -> end 5: the sync node stored as the designer's automatic steps are.
            Assert.Equal((short)Enums.GetTaldeRoNodeTypeFromNodeType(NodeType.DesignActivity), Convert.ToInt16(this.users.store["BP_NODE"].Single(n => Convert.ToInt16(n["NODE_ID"]) == 4)["NODE_TYPE"]));
        }

        /// <summary>
        /// A logic rule (input AMOUNT, output DISCOUNT) read back as its process's rule, its description updated, evaluated
        /// for an AMOUNT above 1000 and one below it, and deleted: Ann, who may only read, is refused the update and the delete.
        /// The same outcome with no else, evaluated for an AMOUNT below 1000, matches no outcome and returns DISCOUNT unset.
        /// </summary>
        [Fact]
        public void ALogicRuleIsReadBackUpdatedEvaluatedAndDeleted()
        {
            var sdk = new Agility.Sdk.Services.BusinessRuleService();
            var identity = new Sdk.BusinessRuleIdentity { Id = this.rule };
            Sdk.BusinessRule read = null;
            Func<string, int, object> evaluate = (session, amount) => Assert.Single(sdk.EvaluateBusinessRule(session, identity, new Sdk.BusinessRuleInputCollection { new Sdk.BusinessRuleInput { Name = "AMOUNT", Type = (short)SimpleVariableType.Long, Value = amount } }, false)).Value;
            object big = null, small = null;
            Sdk.BusinessRuleOutputCollection none = null;
            string updated = null;
            object changed = null;
            bool exists = true;
            this.Run(session =>
            {
                sdk.AddBusinessRule(session, this.Discount());
                read = sdk.GetBusinessRule(session, identity);
                big = evaluate(session, 1500);
                small = evaluate(session, 500);

                // The same outcome with no else: an AMOUNT below 1000 matches no outcome.
                var bigOnly = this.Discount();
                bigOnly.Identity.Id = Guid.NewGuid().ToString("N").ToUpperInvariant();
                bigOnly.ReleaseRuleData.Outcomes[0].EmbeddedElseCalculations.Clear();
                sdk.AddBusinessRule(session, bigOnly);
                none = sdk.EvaluateBusinessRule(session, new Sdk.BusinessRuleIdentity { Id = bigOnly.Identity.Id }, new Sdk.BusinessRuleInputCollection { new Sdk.BusinessRuleInput { Name = "AMOUNT", Type = (short)SimpleVariableType.Long, Value = 500 } }, false);
                read.Description = "Discount of big orders";
                Assert.StartsWith("AccessDenied", Assert.ThrowsAny<Exception>(() => sdk.UpdateBusinessRule(this.users.LogOn("ann"), false, read)).Message);
                sdk.UpdateBusinessRule(session, false, read);
                var again = sdk.GetBusinessRule(session, identity);
                updated = again.Description + ": " + string.Join(" ", again.ReleaseRuleData.Inputs.Concat(again.ReleaseRuleData.Outputs).Select(p => p.Name));

                // Its outcome given again as the client's WIP data, a big AMOUNT now giving DISCOUNT 25.
                again.WorkInProgressRuleData = this.Discount().ReleaseRuleData;
                again.WorkInProgressRuleData.Outcomes[0].EmbeddedCalculations[0] = Calculation("DISCOUNT", 25);
                sdk.UpdateBusinessRule(session, false, again);
                changed = evaluate(session, 1500);
                Assert.StartsWith("AccessDenied", Assert.ThrowsAny<Exception>(() => sdk.DeleteBusinessRule(this.users.LogOn("ann"), identity)).Message);
                sdk.DeleteBusinessRule(session, identity);
                exists = sdk.DoesBusinessRuleExist(session, identity);
            });

            Assert.Equal("Discount", read.Identity.Name);
            Assert.Equal("AMOUNT", Assert.Single(read.ReleaseRuleData.Inputs).Name);
            Assert.Equal("Discount of big orders: AMOUNT DISCOUNT", updated);
            Assert.Equal("25", changed?.ToString());
            Assert.Equal("10", big?.ToString());
            Assert.Equal("0", small?.ToString());
            // No outcome set DISCOUNT: it is returned with no value.
            Assert.Equal("DISCOUNT=", string.Join(" ", none.Select(o => o.Name + "=" + o.Value)));
            Assert.False(exists);
        }

        /// <summary>A logic rule read back, its outcome changed in its release data (which 002 hands on without the rule's own calculations) and updated, evaluates with the new outcome.</summary>
        [Fact]
        public void ALogicRuleReadBackWithAChangedOutcomeIsUpdatedAndEvaluatesWithIt()
        {
            var sdk = new Agility.Sdk.Services.BusinessRuleService();
            var identity = new Sdk.BusinessRuleIdentity { Id = this.rule };
            object changed = null;
            this.Run(session =>
            {
                sdk.AddBusinessRule(session, this.Discount());
                var read = sdk.GetBusinessRule(session, identity);
                // Its rule row keeps its inputs and outputs: the client gives the outcome again, a big AMOUNT now giving DISCOUNT 25.
                read.ReleaseRuleData.Outcomes = this.Discount().ReleaseRuleData.Outcomes;
                read.ReleaseRuleData.Outcomes[0].EmbeddedCalculations[0] = Calculation("DISCOUNT", 25);
                sdk.UpdateBusinessRule(session, false, read);
                changed = Assert.Single(sdk.EvaluateBusinessRule(session, identity, new Sdk.BusinessRuleInputCollection { new Sdk.BusinessRuleInput { Name = "AMOUNT", Type = (short)SimpleVariableType.Long, Value = 1500 } }, false)).Value;
            });

            Assert.Equal("25", changed?.ToString());
        }

        /// <summary>The rule: input AMOUNT, output DISCOUNT; AMOUNT &gt; 1000 sets DISCOUNT 10, else 0.</summary>
        private Sdk.BusinessRule Discount()
        {
            var added = new Sdk.BusinessRule { RuleType = (short)RuleType.Logic, Description = "Discount" };
            added.Identity.Id = this.rule;
            added.Identity.Name = "Discount";
            added.Identity.Version = 1;
            added.CategoryIdentity.Id = Category;
            added.ReleaseRuleData.Inputs = new Sdk.ParameterDetailsCollection { new Sdk.ParameterDetails { Name = "AMOUNT", ParameterDetailsType = (short)VariableType.Int32 } };
            added.ReleaseRuleData.Outputs = new Sdk.ParameterDetailsCollection { new Sdk.ParameterDetails { Name = "DISCOUNT", ParameterDetailsType = (short)VariableType.Int32 } };
            added.ReleaseRuleData.BusinessRuleCalculations = new Sdk.BusinessRuleCalculationCollection();
            added.ReleaseRuleData.Variables = new Sdk.VariableDetailsCollection();
            added.ReleaseRuleData.Outcomes = new Sdk.OutcomeCollection
            {
                new Sdk.Outcome
                {
                    Name = "Big",
                    Conditions = new Sdk.RuleConditionCollection { new Sdk.RuleCondition { Id = "AMOUNT", Operator = ">", Value = 1000 } },
                    EmbeddedCalculations = new Sdk.BusinessRuleCalculationCollection { Calculation("DISCOUNT", 10) },
                    EmbeddedElseCalculations = new Sdk.BusinessRuleCalculationCollection { Calculation("DISCOUNT", 0) },
                    FallThrough = true,
                    ElseFallThrough = true,
                },
            };

            return added;
        }

        private static Sdk.BusinessRuleCalculation Calculation(string variable, int value) => new Sdk.BusinessRuleCalculation
        {
            VariableName = variable,
            Description = variable + " " + value,
            CalculationElements = new Sdk.BusinessRuleCalculationElementCollection { new Sdk.BusinessRuleCalculationElement { Source = "inline", Value = value, Operator = string.Empty, ConditionOperator = string.Empty } },
        };

        /// <summary>
        /// The administrator logged on (Ann holding only read rights on the system), the calls at the core's address answered
        /// by 007's server and process services.
        /// </summary>
        private void Run(Action<string> action)
        {
            this.users.Answers = this.Answer;
            this.users.Run(() =>
            {
                this.users.AddUsers();
                new SecurityService().AddACLData("0F1E2D3C4B5A69788796A5B4C3D2E1F0", new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Ann }, AccessType = PermissionType.Read } }, (short)AclType.System);
                using (new CoreServiceListener().Host<IServerService>("ServerService")
                    .On("AddBusinessRule", a => new ServerService().AddBusinessRule((string)a[0], (BusinessRule)a[1], (bool)a[2], (bool)a[3]))
                    .On("DoesBusinessRuleExist", a => new ServerService().DoesBusinessRuleExist((string)a[0], (BusinessRuleIdentity)a[1]))
                    .On("GetBusinessRulesByCategory", a => new ServerService().GetBusinessRulesByCategory((string)a[0], (BusinessRuleFilter)a[1]))
                    .On("GetBusinessRule", a => new ServerService().GetBusinessRule((string)a[0], (BusinessRuleIdentity)a[1], (bool)a[2]))
                    .On("UpdateBusinessRule", a => new ServerService().UpdateBusinessRule((string)a[0], (bool)a[1], (BusinessRule)a[2]))
                    .On("DeleteBusinessRule", a => { new ServerService().DeleteBusinessRule((string)a[0], (BusinessRuleIdentity)a[1]); return null; })
                    .On("EvaluateBusinessRule", a => new ServerService().EvaluateBusinessRule((string)a[0], (BusinessRuleIdentity)a[1], (BusinessRuleInputCollection)a[2], (bool)a[3], (DataFormat)a[4], (bool)a[5]))
                    .On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" })
                    .On("ExecuteCalculationNode", a => new ServerService().ExecuteCalculationNode((string)a[0], (DalsaTix.Core.Model.Calculations.CalculationNode)a[1]))
                    .Host<IProcessService>("ProcessService").On("SaveProcess", a => new ProcessService().SaveProcess((string)a[0], (Process)a[1], (SaveProcessOptions)a[2], (bool)a[3]))
                    .Host<IJobService>("JobService").On("CreateJobSync", a => new JobService().CreateJobSync((string)a[0], (DalsaTix.Core.Model.Synchronous.CreateJobSyncInput)a[1], (DataFormat)a[2])))
                using (new CoreServiceListener("http://localhost:18484/sdk/").Host<Agility.Sdk.Model.Interfaces.Services.IServerService>("ServerService")
                    .On("ExecuteCalculationNode", a => new Agility.Sdk.Services.ServerService().ExecuteCalculationNode((string)a[0], (Agility.Sdk.Model.Calculations.CalculationNode)a[1])))
                {
                    action(this.users.LogOn("administrator"));
                }
            });
        }

        /// <summary>
        /// The database's version, the rule list (its columns in the order the query selects them: the rules' rows whose
        /// name holds the search text) and the category's subcategories (none); other reads are the users' store's.
        /// </summary>
        private DataTable Answer(DbCommand command)
        {
            string sql = JobLifecycleTests.Store.Bound(command);
            if (sql.Contains("FROM BUSINESS_RULE  BR"))
            {
                var table = new DataTable();
                foreach (string column in new[] { "UNIQUE_ID", "NAME", "DESCRIPTION", "RULE_DATA", "LAST_MODIFIED_DATE", "LAST_MODIFIED_BY_USER", "CATEGORY_ID", "RULE_TYPE", "PROCESS_ID", "VERSION", "LOCKED_BY", "RESOURCE_NAME", "R1_RESOURCE_NAME", "ITEM_STATUS" })
                {
                    table.Columns.Add(column, typeof(object));
                }

                foreach (var row in this.users.store["BUSINESS_RULE"].Where(r => ((string)r["NAME"]).Contains((string)command.Parameters.Cast<DbParameter>().Single(p => p.Value is string s && s.Contains("Disc")).Value.ToString().Trim('%'))))
                {
                    table.Rows.Add(row["UNIQUE_ID"], row["NAME"], DBNull.Value, DBNull.Value, DateTime.Now, row["LAST_MODIFIED_BY_USER"], row["CATEGORY_ID"], row["RULE_TYPE"], row["PROCESS_ID"], row["VERSION"], DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
                }

                return table;
            }

            Match latest = Regex.Match(sql, @"\(SELECT MAX\(VERSION\) FROM BUSINESS_RULE WHERE [^)]*\)");
            if (latest.Success && command.Parameters.Contains("@BusinessRuleID"))
            {
                // The rule's latest version, which the store reads as a literal.
                byte[] id = (byte[])command.Parameters["@BusinessRuleID"].Value;
                command.CommandText = sql.Replace(latest.Value, this.users.store["BUSINESS_RULE"].Where(r => id.SequenceEqual((byte[])r["UNIQUE_ID"]) || (latest.Value.Contains("PROCESS_ID") && r["PROCESS_ID"] is byte[] p && id.SequenceEqual(p))).Select(r => Convert.ToDecimal(r["VERSION"])).DefaultIfEmpty(-1).Max().ToString(CultureInfo.InvariantCulture));
                try
                {
                    return this.users.store.Read(command);
                }
                finally
                {
                    command.CommandText = sql;
                }
            }

            return sql.Contains("FROM DB_VERSION") ? RecordingDatabase.Row("8.1.0.12") : sql == "SELECT SERVER_DATA.SERVER_SETTINGS FROM SERVER_DATA" ? RecordingDatabase.Row(Settings)
                : sql.Contains("FROM SERVER_DATA  WITH (NOLOCK)  INNER JOIN KNOWN_SERVERS") ? RecordingDatabase.Row((short)0, (short)0, (short)0, (short)0, (short)0, DateTime.Now, false, (short)0, false, new byte[16], (short)0, (short)0, 0, 0, new byte[16], (short)0, (short)0, (short)0, (short)0, false, false, false, false, false, string.Empty, new byte[16], (short)0, new byte[16], string.Empty, false, (short)0, (short)0, false, false, Settings, "Server", DBNull.Value, DBNull.Value)
                : sql.StartsWith("WITH Cat(") || (sql.Contains("FROM CAPTURE_OBJECT CO") && !command.Parameters.Contains("@ResourceID")) ? new DataTable() : null;
        }
    }
}
