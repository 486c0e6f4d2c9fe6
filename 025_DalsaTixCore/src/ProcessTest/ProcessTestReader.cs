/*
 * Reads process test data (test cases, activity configurations, test suites and their summaries,
 * versions and locks, script steps, and test plan run status) through the process test repository.
 * Every public method follows the same three steps: it opens a scope with
 * TransactionScopeOption.Suppress, creates a fresh repository from RepositoryFactory and calls one
 * method on it, then completes the scope and returns what the repository gave back. The class
 * keeps no fields, so calls share no state and can be made in any order. Every argument is passed
 * through unchanged, with no checks at this level.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using DalsaTix.Common;
using Database = DalsaTix.Common.Database;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Resources;
using CoreNodes = DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Jobs;

#endregion

namespace DalsaTix.Core.ProcessTest
{
    /// <summary>
    /// Holds no state between calls; each method builds its own repository.
    /// </summary>
    public class ProcessTestReader
    {
        #region Public Methods

        #region Test Cases

        /// <summary>
        /// The options and resource decide what the repository loads with the test case; this
        /// method adds nothing to them.
        /// </summary>
        public TestCase GetTestCase(TestCaseIdentity testCaseIdentity, TestCaseOptions testCaseOptions, ResourceIdentity resource)
        {
            // Suppress means the read does not join an ambient transaction the caller may hold. A
            // rollback of the caller's transaction does not involve this read, and this read
            // cannot hold the caller's transaction open.
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Each call creates a new repository instance rather than reusing one across
                // methods.
                TestCase testCase = RepositoryFactory.CreateProcessTestRepository().GetTestCase(testCaseIdentity, testCaseOptions, resource);
                // If the repository throws, Complete is skipped and the exception leaves through
                // the using block, which still disposes the scope.
                transactionScope.Complete();

                // Returning inside the using block is safe: the value is taken first, then the
                // scope is disposed before the caller gets it.
                return testCase;
            }
        }

        #endregion

        #region Test Activity Configurations
        public TestActivityConfigurationCollection GetTestActivityConfigurations(TestCaseIdentity testCaseIdentity, CoreNodes.ProcessNodeIdentity processNodeIdentity)
        {
            using (var transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The options are fixed here rather than taken from the caller. Only
                // GetActivityConfiguration is set; every other option keeps the default from the
                // TestCaseOptions constructor.
                TestCaseOptions testCaseOptions = new TestCaseOptions();
                    testCaseOptions.GetActivityConfiguration = true;
                // Returns the configuration collection for one process node of the test case, not
                // a TestCase.
                var testCase = RepositoryFactory.CreateProcessTestRepository().GetTestActivityConfigurations(testCaseIdentity, processNodeIdentity, testCaseOptions);

                transactionScope.Complete();

                return testCase;
            }
        }
        #endregion
       
        #region Test Case  Summary

        /// <summary>
        /// Summaries are keyed by process identity alone, with no resource, unlike
        /// GetProcessTestPlan below.
        /// </summary>
        public TestCaseSummaryCollection GetTestPlanSummary(ProcessIdentity processIdentity)
        {
            using (var transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                TestCaseSummaryCollection testCaseSummaryCollection = RepositoryFactory.CreateProcessTestRepository().GetTestPlanSummary(processIdentity);
                transactionScope.Complete();

                return testCaseSummaryCollection;
            }
        }

        /// <summary>
        /// Both the filter and the resource go to the repository, which decides how they narrow the
        /// result.
        /// </summary>
        public TestSuiteSummaryCollection GetTestSuitesSummary(TestSuiteFilter testSuiteFilter, ResourceIdentity resourceIdentity)
        {
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                TestSuiteSummaryCollection testSuiteSummaryCollection = RepositoryFactory.CreateProcessTestRepository().GetTestSuitesSummary(testSuiteFilter, resourceIdentity);
                transactionScope.Complete();

                return testSuiteSummaryCollection;
            }

        }
        #endregion

        #region Test Suite
        /// <summary>
        /// Loads one suite by identity; versions come from GetTestSuiteVersions and lock state from
        /// IsTestSuiteLocked.
        /// </summary>
        public TestSuite GetTestSuite(TestSuiteIdentity testSuiteIdentity)
        {            
            using (var transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                TestSuite testSuite = RepositoryFactory.CreateProcessTestRepository().GetTestSuite(testSuiteIdentity);
                transactionScope.Complete();
                return testSuite;
            }
        }

        #endregion

        /// <summary>
        /// Gets the Identity of the referenced Process from the given Script Step.
        /// </summary>
        /// <param name="identity">Identify of the Test Case/Script Step</param>
        /// <returns>Identity of the referenced Process</returns>
        public ProcessIdentity GetProcessIdentity((TestCaseIdentity, ScriptStepIdentity) identity)
        {
            // The tuple is handed over whole, so the repository resolves the process from the test
            // case and script step pair together.
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ProcessIdentity processIdentity = RepositoryFactory.CreateProcessTestRepository().GetProcessIdentity(identity);
                transactionScope.Complete();

                return processIdentity;
            }
        }

        /// <summary>
        /// Get all Test Suite versions basing on the uniqueId.
        /// </summary>
        /// <param name="testSuiteIdentity">Identity of the Test Suite</param>
        /// <returns>List of Test Suite versions</returns>
        public TestSuiteVersionCollection GetTestSuiteVersions(TestSuiteIdentity testSuiteIdentity)
        {
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                TestSuiteVersionCollection testSuiteVersionCollection = RepositoryFactory.CreateProcessTestRepository().GetTestSuiteVersions(testSuiteIdentity);
                transactionScope.Complete();

                return testSuiteVersionCollection;
            }
        }

        /// <summary>
        /// The result is the ResourceIdentity the repository reports for the lock, not a bool.
        /// Callers must read its meaning from the repository's behaviour.
        /// </summary>
        public ResourceIdentity IsTestSuiteLocked(TestSuiteIdentity testSuiteIdentity)
        {
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                ResourceIdentity resource = RepositoryFactory.CreateProcessTestRepository().IsTestSuiteLocked(testSuiteIdentity);
                transactionScope.Complete();

                return resource;
            }
        }

        /// <summary>
        /// Get all Test Cases for the referenced Process.
        /// </summary>
        /// <param name="processIdentity">Identity of referenced Process</param>
        /// <param name="resource">Resource</param>        
        /// <returns> List of test cases</returns>
        public TestCaseCollection GetProcessTestPlan(ProcessIdentity processIdentity, ResourceIdentity resource)
        {
            // Unlike GetTestPlanSummary, this returns full test cases and also passes the
            // resource.
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                TestCaseCollection testCaseCollection = RepositoryFactory.CreateProcessTestRepository().GetProcessTestPlan(processIdentity, resource);
                transactionScope.Complete();

                return testCaseCollection;
            }
        }

        /// <summary>
        /// Get unique test case name. If test case name already exit, append number to the name.
        /// </summary>
        /// <param name="testCaseIdentity">TestCaseIdentity</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns>Unique Name</returns>
        public string GetUniqueTestCaseName(TestCaseIdentity testCaseIdentity, ProcessIdentity processIdentity)
        {
            // Declared outside the scope so the value can be returned after the using block ends.
            // The null start is never returned on failure, because a repository exception
            // propagates before the return.
            string uniqueName = null;
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Any de-duplication of the name, such as appending a number, happens inside the
                // repository.
                uniqueName = RepositoryFactory.CreateProcessTestRepository().GetUniqueTestCaseName(testCaseIdentity, processIdentity);
                transactionScope.Complete();
            }
            return uniqueName;
        }

        /// <summary>
        /// Gets the script step by execution order.
        /// </summary>
        /// <param name="testCaseIdentity">TestCaseIdentity</param>
        /// <param name="order">Script Step order</param>
        /// <param name="resource">Resource</param>
        /// <returns>ScriptStep</returns>
        public ScriptStep GetScriptStepByOrder(TestCaseIdentity testCaseIdentity, int order, ResourceIdentity resource)
        {
            // The order is passed unchanged; this method does not range-check it against the test
            // case's step count.
            ScriptStep scriptStep = null;
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                scriptStep = RepositoryFactory.CreateProcessTestRepository().GetScriptStepByOrder(testCaseIdentity, order, resource);
                transactionScope.Complete();
            }
            return scriptStep;
        }

        /// <summary>
        /// Get Next Process Test Case by priority.
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="executedTestCaseIds">Executed Test Case Ids</param>
        /// <returns>Test Case</returns>
        public TestCase GetNextProcessTestCase(ProcessIdentity processIdentity, ref string executedTestCaseIds)
        {
            // Same pattern as above: null is returned only if the repository itself returns null.
            TestCase testCase = null;
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Because executedTestCaseIds is passed by ref straight through, any change the
                // repository makes lands in the caller's variable. A caller looping over test
                // cases keeps one variable and passes it back on each call, so the repository sees
                // the ids recorded so far.
                testCase = RepositoryFactory.CreateProcessTestRepository().GetNextProcessTestCase(processIdentity, ref executedTestCaseIds);
                transactionScope.Complete();
            }
            return testCase;
        }

        /// <summary>
        /// Get Script Step order 
        /// </summary>
        /// <param name="testCaseIdentity">Test Case Identity</param>
        /// <param name="scriptStepIdentity">Script Step Identity</param>
        /// <returns>Script Step order</returns>
        public int GetScriptStepOrder(TestCaseIdentity testCaseIdentity, ScriptStepIdentity scriptStepIdentity)
        {
            // The 0 is only a placeholder. It is overwritten on success, and on failure the
            // exception propagates, so 0 never comes from this initializer.
            int scriptStepOrder = 0;
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Pairs with GetScriptStepByOrder: this maps a step identity to its order, and
                // that method maps an order back to a step.
                scriptStepOrder = RepositoryFactory.CreateProcessTestRepository().GetScriptStepOrder(testCaseIdentity, scriptStepIdentity);
                transactionScope.Complete();
            }
            return scriptStepOrder;
        }

        /// <summary>
        /// Get the execute test plan status
        /// </summary>
        /// <param name="resourceId">Resource id</param>
        /// <param name="process">Process Identity</param>
        /// <returns>Test status</returns>
        public TestPlanOutputCollection GetExecuteTestPlanResult(string resourceId, ProcessIdentity process)
        {
            // Takes the resource as a plain id string rather than a ResourceIdentity, like
            // IsTestCaseCancelled below.
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                TestPlanOutputCollection testPlanOutputCollection = RepositoryFactory.CreateProcessTestRepository().GetExecuteTestPlanResult(resourceId, process);
                transactionScope.Complete();

                return testPlanOutputCollection;
            }
        }

        /// <summary>
        /// Check if the test case is cancelled
        /// </summary>
        /// <param name="resourceId">Resource id who run the test plan</param>
        /// <param name="process">Process being test</param>
        /// <returns>Cancel status</returns>
        public bool IsTestCaseCancelled(string resourceId, ProcessIdentity process)
        {
            // Each call reads fresh from the repository outside any ambient transaction, so a loop
            // can poll this method for a cancellation recorded elsewhere.
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                bool result = RepositoryFactory.CreateProcessTestRepository().IsTestCaseCancelled(resourceId, process);
                transactionScope.Complete();

                return result;
            }
        }

        /// <summary>
        /// Get the Test Suites to delete leaving "number" to keep for each unique test suite.
        /// </summary>
        /// <param name="numberToRetain"></param>
        /// <returns>List of TestSuiteIdentity</returns>
        public TestSuiteIdentityCollection GetTestSuitesToDelete(Int16 numberToRetain)
        {
            // The retain count is forwarded as-is. A zero or negative value is not rejected here;
            // its effect depends on the repository.
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                TestSuiteIdentityCollection testSuiteIdentityCollection = RepositoryFactory.CreateProcessTestRepository().GetTestSuitesToDelete(numberToRetain);
                transactionScope.Complete();

                return testSuiteIdentityCollection;
            }
        }
        /// <summary>
        /// Looks up one suite by its unique id, unlike GetTestSuitesToDelete, which works across
        /// all suites.
        /// </summary>
        public TestSuiteIdentity GetTestSuiteToDelete(string uniqueId)
        {
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                TestSuiteIdentity testSuiteIdentity = RepositoryFactory.CreateProcessTestRepository().GetTestSuiteToDelete(uniqueId);
                transactionScope.Complete();

                return testSuiteIdentity;
            }
        }
        /// <summary>
        /// The two dates are passed unchanged; the method does not check that fromDate precedes
        /// toDate or normalise their kinds.
        /// </summary>
        public int GetNumberOfTestScriptsCreatedBetweenDates(DateTime fromDate, DateTime toDate)
        {
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The count comes straight from the repository, which decides whether the date
                // bounds are inclusive.
                int numberOfTestScripts = RepositoryFactory.CreateProcessTestRepository().GetNumberOfTestScriptsCreatedBetweenDates(fromDate, toDate);
                transactionScope.Complete();

                return numberOfTestScripts;
            }
        }
        #endregion
    }
}
