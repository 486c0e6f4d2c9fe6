using System;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Common.Database;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Interface for querying process test data.
    /// </summary>
    public interface IProcessTestRepository
    {
        /// <summary>
        /// Adds the test case.
        /// </summary>
        /// <param name="testCase">The test case.</param>
        /// <returns>The test case with Identity set</returns>
        TestCaseIdentity AddTestCase(TestCase testCase);

        /// <summary>
        /// Gets the test case.
        /// </summary>
        /// <param name="testCaseIdentity">The test case identity.</param>
        /// <param name="testCaseOptions">The test case options.</param>
        /// <param name="resource">The resource.</param>
        /// <returns></returns>
        TestCase GetTestCase(TestCaseIdentity testCaseIdentity, TestCaseOptions testCaseOptions, ResourceIdentity resource);

        /// <summary>
        /// Deletes the Process Reference.
        /// </summary>
        /// <param name="testSuiteIdentity">The Test Suite identity.</param>
        void DeleteProcessReference(TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Saves the test activity configurations - including the static input-output parameters used by the test case.
        /// </summary>
        /// <param name="testActivityConfigurations">The test activity configurations.</param>
        void SaveTestActivityConfigurations(TestActivityConfigurationCollection testActivityConfigurations);

        /// <summary>
        /// Gets the test activity configurations.
        /// </summary>
        /// <param name="testCaseIdentity">The test case identity.</param>
        /// <param name="processNodeIdentity">The process node identity.</param>
        /// <param name="testCaseOptions">The test case options.</param>
        /// <returns></returns>
        TestActivityConfigurationCollection GetTestActivityConfigurations(TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity, TestCaseOptions testCaseOptions);

        /// <summary>
        /// Deletes the test activity configuration.
        /// </summary>
        /// <param name="testCaseIdentity">The test case identity.</param>
        /// <param name="processNodeIdentity">The process node identity.</param>
        void DeleteTestActivityConfiguration(TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity);

        /// <summary>
        /// Gets the process test plan.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns></returns>
        TestCaseCollection GetProcessTestPlan(ProcessIdentity processIdentity, ResourceIdentity resource);

        /// <summary>
        /// Saves the process test plan.
        /// </summary>
        /// <param name="testCases">The test cases.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="lastModifiedBy"></param>
        /// <param name="isImport"></param>
        /// <returns></returns>
        TestCaseIdentity SaveProcessTestPlan(TestCaseCollection testCases, ProcessIdentity processIdentity, ResourceIdentity lastModifiedBy, bool isImport);

        /// <summary>
        /// Gets The TestPlan Summary
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns></returns>
        TestCaseSummaryCollection GetTestPlanSummary(ProcessIdentity processIdentity);

        /// <summary>
        /// Deletes the test case.
        /// </summary>
        /// <param name="testCaseIdentity">The test case identity.</param>
        /// <param name="getRollbackLogData">if set to<c>true</c> [get rollback log data].</param>
        /// <param name="existingTestCase">if passed, no need to check for its existence in the database</param>
        /// <returns></returns>
        bool DeleteTestCase(TestCaseIdentity testCaseIdentity, bool getRollbackLogData, TestCase existingTestCase);

        /// <summary>
        /// Gets the test suites summary.
        /// </summary>
        /// <param name="testSuiteFilter">The test suite filter.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        TestSuiteSummaryCollection GetTestSuitesSummary(TestSuiteFilter testSuiteFilter, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Deletes the process test case job in edit mode.
        /// </summary>
        /// <param name="testCaseIdentity">The test case identity.</param>
        /// <param name="jobSummary">The job summary.</param>
        void DeleteProcessTestCaseJobInEditMode(TestCaseIdentity testCaseIdentity, JobSummary jobSummary);

        /// <summary>
        /// Gets the test suite.
        /// </summary>
        /// <param name="testSuiteIdentity">The test suite identity.</param>
        /// <returns></returns>
        TestSuite GetTestSuite(TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Updates the test case.
        /// </summary>
        /// <param name="testCase">The test case.</param>
        TestCaseIdentity UpdateTestCase(TestCase testCase);

        /// <summary>
        /// Adds the script step.
        /// </summary>
        /// <param name="scriptStep">The script step.</param>
        /// <param name="resource">The resource.</param>
        /// <returns></returns>
        ScriptStepIdentity AddScriptStep(ScriptStep scriptStep, ResourceIdentity resource);

        /// <summary>
        /// Updates the script step.
        /// </summary>
        /// <param name="scriptStep">The script step.</param>
        /// <param name="resource">The resource.</param>
        void UpdateScriptStep(ScriptStep scriptStep, ResourceIdentity resource);

        /// <summary>
        /// Deletes the script step.
        /// </summary>
        /// <param name="stepIdentity">The step identity.</param>
        void DeleteScriptStep(ScriptStepIdentity stepIdentity);

        /// <summary>
        /// Gets the process identity.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <returns></returns>
        ProcessIdentity GetProcessIdentity((TestCaseIdentity testCaseIdentity, ScriptStepIdentity scriptStepIdentity) identity);

        /// <summary>
        /// Gets the test suite versions
        /// </summary>
        /// <param name="testSuiteIdentity">The test suite identity</param>
        /// <returns></returns>
        TestSuiteVersionCollection GetTestSuiteVersions(TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Deletes the test suite
        /// </summary>
        /// <param name="testSuiteIdentity">The test suite identity</param>
        void DeleteTestSuite(TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Saves the test suite.
        /// </summary>
        /// <param name="testSuite">The test suite.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        void SaveTestSuite(TestSuite testSuite, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Locks the test suite.
        /// </summary>
        /// <param name="testSuiteIdentity">The test suite identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        void LockTestSuite(TestSuiteIdentity testSuiteIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Unlocks the test suite.
        /// </summary>
        /// <param name="testSuiteIdentity">The test suite identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        void UnlockTestSuite(TestSuiteIdentity testSuiteIdentity, ResourceIdentity resourceIdentity, bool force);

        /// <summary>
        /// Determines whether [is test suite locked] [the specified test suite identity].
        /// </summary>
        /// <param name="testSuiteIdentity">The test suite identity.</param>
        /// <returns></returns>
        ResourceIdentity IsTestSuiteLocked(TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Gets the name of the unique test case.
        /// </summary>
        /// <param name="testCaseIdentity">The test case identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns></returns>
        string GetUniqueTestCaseName(TestCaseIdentity testCaseIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Updates the test case execution order - increments or decrements depending on shouldIncrement flag.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="scriptStep">The script step.</param>
        /// <param name="incrementExecutionOrder">if set to <c>true</c> [increment].</param>
        void UpdateExecutionOrder(DatabaseAccessor databaseAccessor, ScriptStep scriptStep, bool incrementExecutionOrder);

        /// <summary>Gets the script step.</summary>
        /// <param name="testCaseIdentity">The test case identity.</param>
        /// <param name="order">The order.</param>
        /// <param name="resource">The resource.</param>
        /// <returns></returns>
        ScriptStep GetScriptStepByOrder(TestCaseIdentity testCaseIdentity, int order, ResourceIdentity resource);

        /// <summary>
        /// Gets the next process test case.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="executedTestCaseIds">The executed test case ids.</param>
        /// <returns></returns>
        TestCase GetNextProcessTestCase(ProcessIdentity processIdentity, ref string executedTestCaseIds);

        /// <summary>
        /// Gets the script step order.
        /// </summary>
        /// <param name="testCaseIdentity">The test case identity.</param>
        /// <param name="scriptStepIdentity">The script step identity.</param>
        /// <returns></returns>
        int GetScriptStepOrder(TestCaseIdentity testCaseIdentity, ScriptStepIdentity scriptStepIdentity);

        /// <summary>
        /// Gets the test plan result data.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="process">The process.</param>
        /// <returns></returns>
        TestPlanOutputCollection GetExecuteTestPlanResult(string resourceId, ProcessIdentity process);

        /// <summary>
        /// Cancels the executetestplan.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="process">The test plan process.</param>
        void CancelExecuteTestPlan(string resourceId, ProcessIdentity process);

        /// <summary>
        /// Deletes the test case result.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="process">The process.</param>
        void DeleteTestCaseResult(string resourceId, ProcessIdentity process);

        /// <summary>
        /// Adds the test case progress.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="process">The process.</param>
        /// <param name="testCaseId">The test case id.</param>
        void AddTestCaseProgress(string resourceId, ProcessIdentity process, string testCaseId);

        /// <summary>
        /// Determines whether [is test case cancelled] [the specified resource id].
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="process">The test plan process.</param>
        /// <returns></returns>
        bool IsTestCaseCancelled(string resourceId, ProcessIdentity process);

        /// <summary>
        /// Updates the test case status.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="processId">The process id.</param>
        /// <param name="testCaseId">The test case id.</param>
        /// <param name="status">The status.</param>
        /// <param name="errorText">The error text.</param>
        void UpdateTestCaseStatus(string resourceId, string processId, string testCaseId, ProcessTestResultStatus status, string errorText);

        /// <summary>
        /// Gets the test suites to delete based on the retain number.
        /// </summary>
        /// <param name="numberToRetain">The number of audit items to retain.</param>
        /// <returns>Return a test suite identity collection</returns>
        TestSuiteIdentityCollection GetTestSuitesToDelete(short numberToRetain);

        /// <summary>
        /// Gets the test suites to delete based on the unique Id.
        /// </summary>
        /// <param name="uniqueId">The test suite unique Id</param>
        /// <returns>Return a test suite matching the unique Id</returns>
        TestSuiteIdentity GetTestSuiteToDelete(string uniqueId);

        /// <summary>
        /// Gets the number of test scripts created between dates.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns></returns>
        int GetNumberOfTestScriptsCreatedBetweenDates(DateTime fromDate, DateTime toDate);
    }
}
