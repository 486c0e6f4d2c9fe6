#region

using System;
using System.Collections.Generic;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using Database = DalsaTix.Common.Database;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Security;
using CoreScripting = DalsaTix.Core.Scripting;
using CoreModelScripting = DalsaTix.Core.Model.Scripting;

#endregion


namespace DalsaTix.Core.ProcessTest
{
    /// <summary>
    /// Writes process test data. Each method wraps its repository calls in a scope with
    /// TransactionScopeOption.Required, so the calls join a caller's ambient transaction when one
    /// exists and otherwise start a new one. The insert attempt in SaveTestCase uses RequiresNew.
    /// </summary>
    public class ProcessTestWriter
    {
        #region Public Methods

        #region Test Cases

        public TestCaseIdentity SaveTestCase(TestCase testCase)
        {
            // Validate arguments.
            ArgumentValidator.ValidateForNotNull("testCase", testCase);

            TestCaseIdentity testCaseIdentity = new TestCaseIdentity();
            var testPlanRepository = RepositoryFactory.CreateProcessTestRepository();

            // The method tries an insert first and falls back to an update. The add runs in its
            // own transaction so a failed insert does not roll back the update that follows.
            try
            {
                using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
                {
                    testCaseIdentity = testPlanRepository.AddTestCase(testCase);

                    transactionScope.Complete();
                }
            }
            catch (UserException ex)
            {
                // Only TestCaseExist switches to an update. Every other UserException is rethrown
                // unchanged.
                if (ex.ErrorCode == ErrorCode.TestCaseExists)
                {
                    // This runs in a fresh scope because the first scope was disposed without
                    // Complete. If the method was called inside an outer transaction, Required
                    // joins that transaction, which the failed insert did not touch.
                    using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
                    {
                        testCaseIdentity = testPlanRepository.UpdateTestCase(testCase);
                        transactionScope.Complete();
                    }
                }
                else
                {
                    throw;
                }
            }

            // If AddTestCase threw TestCaseExist, the returned identity is the one from the update
            // rather than the empty one built at the start.
            return testCaseIdentity;
        }
        #endregion

        #region Test Activity Configurations
        public void SaveTestActivityConfigurations(TestActivityConfigurationCollection testActivityConfigurations)
        {
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateProcessTestRepository().SaveTestActivityConfigurations(testActivityConfigurations);
                transactionScope.Complete();
            }
        }
        #endregion
        #region Delete Stuffs in Edit Mode
        public void DeleteTestActivityConfiguration(TestCaseIdentity testCaseIdentity, Model.Nodes.ProcessNodeIdentity processNodeIdentity)
        {
            // Validate arguments.
            ArgumentValidator.ValidateForNotNull("testCaseIdentity", testCaseIdentity);
            ArgumentValidator.ValidateForNotNull("processNodeIdentity", processNodeIdentity);

            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateProcessTestRepository().DeleteTestActivityConfiguration(testCaseIdentity, processNodeIdentity);
                transactionScope.Complete();
            }
        }

        #endregion

        public void DeleteTestCase(TestCaseIdentity testCaseIdentity)
        {
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The job is only removed when the repository reports that a case was actually
                // deleted. Deleting a case that does not exist leaves the jobs alone.
                if (RepositoryFactory.CreateProcessTestRepository().DeleteTestCase(testCaseIdentity, false, null))
                {
                    // This call opens a nested Required scope, so it joins this transaction. The
                    // case delete and the job delete commit or roll back together.
                    DeleteProcessTestCaseJobInEditMode(testCaseIdentity);
                }

                transactionScope.Complete();
            }
        }

        public void DeleteProcessTestCaseJobInEditMode(TestCaseIdentity testCaseIdentity)
        {
            // Validate arguments.
            ArgumentValidator.ValidateForNotNull("testCaseIdentity", testCaseIdentity);

            // Job info is read before this method's scope opens. When DeleteTestCase calls this
            // method, the read still runs inside the caller's transaction.
            // A case never run has no job: it reads as null, which the repository takes as nothing to clean up.
            JobSummary jobSummary = new JobReader().GetJobInfo(testCaseIdentity.Id, true);

            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateProcessTestRepository().DeleteProcessTestCaseJobInEditMode(testCaseIdentity, jobSummary);
                transactionScope.Complete();
            }
        }

        #region Test Suite

        public void SaveTestSuite(TestSuite testSuite, ResourceIdentity resourceIdentity)
        {
            // Validate arguments.
            ArgumentValidator.ValidateForNotNull("testSuite", testSuite);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                //First: Save the test suite
                var repository = RepositoryFactory.CreateProcessTestRepository();
                // The suite is saved first so its identity exists before process references point
                // at it.
                repository.SaveTestSuite(testSuite, resourceIdentity);

                //Second: Delete the existing processes references (in case of a given process was removed when editing this test suite), then add the latest test suite reference
                repository.DeleteProcessReference(testSuite.TestSuiteIdentity);

                // Add process references to the test suite if we have one or more process.
                AddTestSuiteReference(testSuite);

                transactionScope.Complete();
            }
        }

        public void LockTestSuite(TestSuiteIdentity testSuiteIdentity, ResourceIdentity resourceIdentity)
        {
            // Validate arguments.
            ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateProcessTestRepository().LockTestSuite(testSuiteIdentity, resourceIdentity);
                transactionScope.Complete();
            }
        }

        public void UnlockTestSuite(TestSuiteIdentity testSuiteIdentity, ResourceIdentity resourceIdentity, bool force)
        {
            // Validate arguments.
            ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // resourceIdentity must also carry a non-empty Id here, which LockTestSuite does not
            // require.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // The force flag is passed through. Its effect on a lock held by another resource
                // is decided by the repository.
                RepositoryFactory.CreateProcessTestRepository().UnlockTestSuite(testSuiteIdentity, resourceIdentity, force);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Add the Script Step to the end of the test case/drop the script step above an existing one.
        /// </summary>
        /// <param name="scriptStep">Script Step to add</param>
        /// <param name="resource">Resource doing the insert</param>
        /// <returns>Identity of the added step</returns>
        public ScriptStepIdentity AddScriptStep(ScriptStep scriptStep, ResourceIdentity resource)
        {
            // Validate arguments.
            ArgumentValidator.ValidateForNotNull("scriptStep", scriptStep);

            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                ScriptStepIdentity identity = RepositoryFactory.CreateProcessTestRepository().AddScriptStep(scriptStep, resource);
                transactionScope.Complete();
                return identity;
            }
        }

        /// <summary>
        /// Updates the Script Step to the Test Case.
        /// </summary>
        /// <param name="scriptStep">Script Step to update</param>
        /// <param name="resource">Resource who is doing the update</param>
        public void UpdateScriptStep(ScriptStep scriptStep, ResourceIdentity resource)
        {
            // Validate arguments.
            ArgumentValidator.ValidateForNotNull("scriptStep", scriptStep);

            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateProcessTestRepository().UpdateScriptStep(scriptStep, resource);
                transactionScope.Complete();
            }
        }

        public void DeleteScriptStep(ScriptStepIdentity stepIdentity)
        {
            // Validate arguments.
            ArgumentValidator.ValidateForNotNull("stepIdentity", stepIdentity);

            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateProcessTestRepository().DeleteScriptStep(stepIdentity);
                transactionScope.Complete();
            }
        }

        public void DeleteTestSuite(TestSuiteIdentity testSuiteIdentity)
        {
            // Validate arguments.
            ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateProcessTestRepository().DeleteTestSuite(testSuiteIdentity);
                transactionScope.Complete();
            }
        }

        private void AddTestSuiteReference(TestSuite testSuite)
        {
            // Was there any process id added?
            if (testSuite.Processes is not null && testSuite.Processes.Count > 0)
            {
                // Create repository.
                var repository = RepositoryFactory.CreateProcessRepository();

                // Initialize the result object.
                var collection = new Model.References.Processes.ProcessReferenceCollection();

                // Each reference gets the suite's Id and Name, so every process in the list links
                // back to the same suite. A duplicate process in the list produces a duplicate
                // reference.
                foreach (var id in testSuite.Processes)
                {
                    // Intialize the model object.
                    var reference = new Model.References.Processes.ProcessReference
                    {
                        // Set the test suite id the process is reference to.
                        // A Unique Id will be used because we may have mutiple editions of the test suite.
                        Id = testSuite.TestSuiteIdentity.Id,
                        Name = testSuite.TestSuiteIdentity.Name,
                        ReferenceType = ProcessReferenceType.TestSuite,

                        // Set process identity.
                        ProcessIdentity = new ProcessIdentity
                        {
                            Id = id.Id,
                            Version = id.Version,
                        },
                    };

                    collection.Add(reference);
                }

                // All references are added in one call, inside SaveTestSuite's transaction,
                // because the process repository is reached through the same ambient scope.
                repository.AddProcessReferences(collection, false);
            }
        }

        #endregion


        /// <summary>
        /// Create/Update Process Test Case
        /// </summary>
        /// <param name="testCases">List of Test Cases</param>
        /// <param name="processIdentity">Process  Identity</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>Test Case Identity</returns>
        public TestCaseIdentity SaveProcessTestPlan(TestCaseCollection testCases, ProcessIdentity processIdentity, ResourceIdentity resourceIdentity)
        {
            // The whole collection is saved in one transaction. A failure on any case rolls back
            // the entire plan.
            using (var transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                TestCaseIdentity testCaseIdentity = RepositoryFactory.CreateProcessTestRepository().SaveProcessTestPlan(testCases, processIdentity, resourceIdentity, false);

                transactionScope.Complete();
                return testCaseIdentity;
            }
        }

        /// <summary>
        /// Cancel the execution of the Process Test Plan
        /// </summary>
        /// <param name="resourceId">Resource</param>
        /// <param name="process">Process being test</param>
        public void CancelExecuteTestPlan(string resourceId, ProcessIdentity process)
        {
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Cancellation is recorded as data. A running plan has to notice it through
                // IsTestCaseCancelled on the reader.
                RepositoryFactory.CreateProcessTestRepository().CancelExecuteTestPlan(resourceId, process);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Delete Test Case Result
        /// </summary>
        /// <param name="resourceId">Resource id</param>
        /// <param name="process">Process Identity</param>
        public void DeleteTestCaseResult(string resourceId, ProcessIdentity process)
        {
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateProcessTestRepository().DeleteTestCaseResult(resourceId, process);
                transactionScope.Complete();
            }
        }


        public void AddTestCaseProgress(string resourceId, ProcessIdentity process, string testCaseId)
        {
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateProcessTestRepository().AddTestCaseProgress(resourceId, process, testCaseId);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method takes processId as a string, while the other progress methods take a
        /// ProcessIdentity.
        /// </summary>
        public void UpdateTestCaseStatus(string resourceId, string processId, string testCaseId, ProcessTestResultStatus status, string errorText)
        {
            using (TransactionScope transactionScope = Database.TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateProcessTestRepository().UpdateTestCaseStatus(resourceId, processId, testCaseId, status, errorText);
                transactionScope.Complete();
            }
        }

        #endregion
    }
}
