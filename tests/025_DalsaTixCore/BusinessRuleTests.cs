/*
 * Checks refusals in rule execution and in synchronous process validation.
 * BusinessRuleExecutor.EvaluateRule loads the rule through the registered server repository and
 * refuses a digital-assistant rule. Depending on the fourth argument, it refuses with one error
 * code, or with another code that wraps a missing-process error.
 * SyncProcessExecutor.ValidateProcessData accepts synchronous business-rule process data and
 * rejects a case definition and a non-synchronous map with distinct codes.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Synchronous;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    public class BusinessRuleTests
    {
        [Fact]
        public void ADigitalAssistantRuleIsRefusedUnlessAllowedAndAFlowRuleWithoutAProcessNamesTheRule()
        {
            var stored = new BusinessRule { RuleType = RuleType.DigitalAssistant };
            stored.Identity.Name = "Credit check";
            // Every GetBusinessRule call returns the same stored rule, whatever identity is
            // passed.
            var repository = Repositories.Register<IServerRepository>().On("GetBusinessRule", args => stored);
            var id = new BusinessRuleIdentity { Id = "rule-1", Name = "Credit check" };

            // The two calls differ only in the fourth argument: false gives
            // ExternalCannotExecuteDAHProcess, and true gives ExternalCannotExecuteBusinessRule.
            var refused = Assert.Throws<UserException>(() => new BusinessRuleExecutor().EvaluateRule(id, new BusinessRuleInputCollection(), false, false, DataFormat.Xml));
            var noProcess = Assert.Throws<UserException>(() => new BusinessRuleExecutor().EvaluateRule(id, new BusinessRuleInputCollection(), false, true, DataFormat.Xml));

            // The identity object reaches the repository as the same instance the caller passed.
            Assert.Same(id, repository.CallsOf("GetBusinessRule")[0][0]);
            Assert.Equal(ErrorCode.ExternalCannotExecuteDAHProcess, refused.ErrorCode);
            Assert.Equal(ErrorCode.ExternalCannotExecuteBusinessRule, noProcess.ErrorCode);
            Assert.Equal(ErrorCode.ExternalProcessMissing, Assert.IsType<UserException>(noProcess.InnerException).ErrorCode);
        }

        [Fact]
        public void OnlySynchronousMapsAndRuleProcessesMayRunSynchronously()
        {
            // Three cases: a synchronous case definition, a non-synchronous map of type None, and
            // a synchronous business rule.
            var caseProcess = new ProcessData { Synchronous = true };
            caseProcess.ProcessSummary.ProcessType = ProcessType.CaseDefinition;
            var asynchronousMap = new ProcessData { Synchronous = false };
            asynchronousMap.ProcessSummary.ProcessType = ProcessType.None;
            var rule = new ProcessData { Synchronous = true };
            rule.ProcessSummary.ProcessType = ProcessType.BusinessRule;

            var wrongType = Assert.Throws<UserException>(() => SyncProcessExecutor.ValidateProcessData(caseProcess));
            var notSynchronous = Assert.Throws<UserException>(() => SyncProcessExecutor.ValidateProcessData(asynchronousMap));
            // The synchronous business rule passes, since no exception is thrown.
            SyncProcessExecutor.ValidateProcessData(rule);

            Assert.Equal(ErrorCode.SYNC_PROCESS_VALIDATION_FAILED, wrongType.ErrorCode);
            // A wrong process type and a missing synchronous flag are told apart by their error
            // codes.
            Assert.Equal(ErrorCode.SYNC_PROCESS_VALIDATION_FMP_FAILED, notSynchronous.ErrorCode);
        }
    }
}
