/*
 * Drives ServerCommonRepository's save and lookup methods against a recording database and checks
 * the parameters they send. The tests cover the criteria rows of an alert, the value of an
 * imported secure variable, the single rule-data parameter of a business rule update and the
 * category of a target definition that has none. They also cover the process id passed on from a
 * job lookup and the export document id read from an output parameter. Each test supplies only the
 * rows or outputs the method reads, then inspects the recorded commands.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// What 017's server repository stores of alert definitions and server variables,
    /// what it looks up for a job's SharePoint site, and the next export document id it takes, as the rows and
    /// output parameters answer.
    /// </summary>
    public class ServerDefinitionSaveTests
    {
        /// <summary>
        /// Ids in the 32-hex-digit text the repositories take; Field also serves as plain text
        /// where any distinct value will do.
        /// </summary>
        private const string Alert = "0123456789ABCDEF0123456789ABCDEF";
        private const string Field = "FEDCBA9876543210FEDCBA9876543210";
        private const string Resource = "7DF43CCDF24611D2804B00104B71BD10";

        [Fact]
        public void ANewFilterOfAnAlertOnADataFieldIsStoredAsAnAdditionalCriterion()
        {
            var alert = new AlertDefinition { Id = Alert, Name = "Large orders", EventId = "12", FieldId = Field, Function = (short)FunctionType.Sum, AlertCondition = ">", AlertValue = "10" };
            alert.AdditionalFilterCriteria.Add(new AlertDefinitionCriteria { DataId = Field, Operator = "=", Value = "5" });
            // Only the ORDER_BY lookup answers, with a short 2; every other read comes back empty.
            using (var database = new RecordingDatabase { Rows = c => c.CommandText.Contains("SELECT ORDER_BY") ? RecordingDatabase.Row((short)2) : new DataTable() })
            {
                new ServerCommonRepository().ModifyAlertDefinition(Resource, alert, false);

                var criteria = database.Commands.Where(c => c.CommandText.Contains("INSERT INTO ALERT_DEFINITION_CRITERIA")).ToList();
                // Two criteria rows are expected, with the added filter second; it must carry
                // FunctionType.NotUsed, not the alert's Sum.
                Assert.Equal(2, criteria.Count);
                // Each criterion row gets its own 16-byte id, sent as a byte array.
                Assert.All(criteria, c => Assert.Equal(16, Assert.IsType<byte[]>(c.Parameters["@CriteriaId"].Value).Length));
                Assert.Equal((short)FunctionType.NotUsed, criteria[1].Parameters["@Function"].Value);
            }
        }

        [Fact]
        public void AnImportedSecureServerVariableKeepsItsEncryptedValue()
        {
            var variable = new VariableSummary { SimpleVariableType = SimpleVariableType.String, VariableType = VariableType.String, IsSecure = true, Value = Field, ValueChanged = true };
            variable.Identity.Id = "Password";
            variable.Identity.OwnerId = Alert;
            using (var database = new RecordingDatabase())
            {
                new ServerCommonRepository().UpdateServerVariable(variable, true, true);

                // The value reaches @Var_value exactly as given and is not encrypted a second
                // time.
                Assert.Equal(Field, database.Parameter("UPDATE VARIABLE", "@Var_value"));
            }
        }

        [Fact]
        public void ABusinessRuleIsUpdatedWithOneRuleDataWhetherItHasBothDataOrNone()
        {
            var rule = new BusinessRule { LastModifiedUser = Resource };
            rule.Identity.Id = Alert;
            rule.Identity.Name = "Discount";
            rule.CategoryIdentity.Id = Field;
            using (var database = new RecordingDatabase())
            {
                new ServerCommonRepository().UpdateBusinessRule(rule, new ResourceIdentity { Id = Resource }, true);
                // Both rule data are cleared after the first update, so the second call covers the
                // case with none.
                rule.ReleaseRuleData = null;
                rule.WIPRuleData = null;
                new ServerCommonRepository().UpdateBusinessRule(rule, new ResourceIdentity { Id = Resource }, true);

                Assert.Equal(2, database.Commands.Count);
                // The predicate form of Assert.Single fails on zero as well as on two @RuleData
                // parameters in a command.
                Assert.All(database.Commands, c => Assert.Single(c.Parameters.Cast<DbParameter>(), p => p.ParameterName == "@RuleData"));
            }
        }

        [Fact]
        public void ATargetDefinitionWithoutACategoryIsSavedUnderTheDefaultCategory()
        {
            var target = new TargetDefinition { CategoryIdentity = null, EventId = Field };
            target.Identity.Id = Alert;
            target.Identity.Name = "Orders";
            using (var database = new RecordingDatabase())
            {
                new ServerCommonRepository().ModifyTargetDefinition(Resource, target, false);

                // A null CategoryIdentity must not throw: @CategoryId carries a fixed default id,
                // compared as the bytes its hex text converts to.
                Assert.Equal(BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"), database.Parameter("UPDATE TARGET_DEFINITION", "@CategoryId"));
            }
        }

        [Fact]
        public void TheSharePointSiteOfAJobIsLookedUpByItsProcess()
        {
            byte[] process = BinaryConverter.ConvertStringToByte(Field);
            using (var database = new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM JOB") ? RecordingDatabase.Row(process, 2.0) : new DataTable() })
            {
                new ServerCommonRepository().GetSharePointEntity(Alert);

                // The process bytes the job row answered must be passed on as @PROCESSID of the
                // next lookup.
                Assert.Equal(process, database.Parameter("FROM DOTNET_ACTIVITY_DETAIL", "@PROCESSID"));
            }
        }

        /// <summary>The export document counter stood at 41: that is the id taken, not the 1 kept for a missing counter.</summary>
        [Fact]
        public void TheNextExportDocumentIdIsTheCounterRead()
        {
            using (new RecordingDatabase { Outputs = c => new Dictionary<string, object> { { "@OutUniqueID", 41 } } })
            {
                // The returned id is the output value itself, unchanged on the way out.
                Assert.Equal(41, new ServerCommonRepository().UpdateCurrentExportDocumentId());
            }
        }
    }
}
