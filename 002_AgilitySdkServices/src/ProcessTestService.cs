using System;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Tenants;
using DalsaTix.Common.ErrorHandling;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using System.ServiceModel.Activation;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Processes.Test;
using Agility.Sdk.Model.Nodes;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Every operation follows the same pattern. It validates its arguments, opens a fresh core
    /// channel factory for the call, converts the SDK model to the core model, calls the core
    /// service and converts the reply back. Any exception, including a failed argument check,
    /// leaves as a fault built by ExceptionHandler.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ProcessTestService : DefaultSdkServiceBehavior, IProcessTestService
    {
        /// <summary>
        /// Saves a new test case on the server.
        /// </summary>
        /// <param name="sessionId"> The id of the session you want to use to read the configurations.</param>
        /// <param name="testCase"> The test case to save on the server.</param>
        /// <returns>A TestCaseIdentity.</returns>
        public TestCaseIdentity SaveTestCase(string sessionId, TestCase testCase)
        {
            // This stays null when the core returns no identity, and that null is what the method
            // returns.
            TestCaseIdentity testCaseIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("testCase", testCase);

                // The using block disposes the factory when the call returns or throws. Channels
                // are therefore never shared between requests, and each call pays for creating a
                // new factory.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestCase coreTestCase = testCase.ConvertToCoreModel();
                    DalsaTix.Core.Model.Processes.Test.TestCaseIdentity serviceCaseIdentity = service.SaveTestCase(sessionId, coreTestCase);

                    // When the core returns no identity, the caller receives null rather than an
                    // empty identity object.
                    if (serviceCaseIdentity != null)
                    {
                        testCaseIdentity = new TestCaseIdentity();
                        ((TestCaseIdentity)testCaseIdentity).ConvertFromCoreModel(serviceCaseIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch also covers the ArgumentValidator calls above, so null or empty
                // arguments reach the client as faults like any core error. Every method here
                // passes true for the second argument.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return testCaseIdentity;
        }

        /// <summary>
        /// Gets a specific test case from the server.
        /// </summary>
        /// <param name="sessionId"> The id of the session you want to use to read the configurations.</param>
        /// <param name="testCaseIdentity"> The unique identifier of the needed test case.</param>
        /// <param name="testCaseOptions">
        /// The filter options for filtering test steps
        /// </param>
        /// <returns>The needed TestCase.</returns>
        public TestCase GetTestCase(string sessionId, TestCaseIdentity testCaseIdentity, TestCaseOptions testCaseOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testCaseIdentity", testCaseIdentity);
                // Options are required even though the latest-names flag is overwritten below,
                // because the rest of the filter still comes from the client.
                ArgumentValidator.ValidateForNotNull("testCaseOptions", testCaseOptions);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestCaseIdentity coreTestCaseIdentity = testCaseIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Processes.Test.TestCaseOptions coreTestCaseOptions = testCaseOptions.ConvertToCoreModel();
                    // This flag is set to true after conversion, whatever the client sent in its
                    // options, so every test case read through this service asks the core for the
                    // latest names.
                    coreTestCaseOptions.GetLatestNames = true;

                    DalsaTix.Core.Model.Processes.Test.TestCase testCase = service.GetTestCase(sessionId, coreTestCaseIdentity,
                        coreTestCaseOptions);

                    var result = new TestCase();
                    result.ConvertFromCoreModel(testCase);

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Saves test activity configurations on the server.
        /// </summary>
        /// <param name="sessionId"> The id of the session you want to use to read the configurations.</param>
        /// <param name="testActivityConfigurations"> The test configurations to save on the server.</param>
        public void SaveTestActivityConfigurations(string sessionId, TestActivityConfigurationCollection testActivityConfigurations)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testActivityConfigurations", testActivityConfigurations);
                // An empty collection is rejected before any channel is opened, so the core never
                // receives a save with nothing in it.
                ArgumentValidator.ValidateCountGreaterThanZero("testActivityConfigurations", testActivityConfigurations.Count);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    // The core collection is created empty here and filled in place by the
                    // conversion on the next line.
                    DalsaTix.Core.Model.Processes.Test.TestActivityConfigurationCollection coreActivityConfigurations = new DalsaTix.Core.Model.Processes.Test.TestActivityConfigurationCollection();
                    testActivityConfigurations.ConvertCollectionToCoreModel(coreActivityConfigurations);

                    service.SaveTestActivityConfigurations(sessionId, coreActivityConfigurations);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets a specific test activity from the server.
        /// </summary>
        /// <param name="sessionId"> The id of the session you want to use to read the configurations.</param>
        /// <param name="testCaseIdentity"> The unique identifier of the needed test case.</param>
        /// <param name="processNodeIdentity"> The unique identifier of the needed process node.</param>
        /// <returns>The needed TestActivityConfigurationCollection</returns>
        public TestActivityConfigurationCollection GetTestActivityConfigurations(string sessionId, TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity)
        {
            try
            {
                // The node identity is checked before the test case identity, so when both are
                // null the fault names processNodeIdentity.
                ArgumentValidator.ValidateForNotNull("processNodeIdentity", (object)processNodeIdentity);
                ArgumentValidator.ValidateForNotNull("testCaseIdentity", (object)testCaseIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestCaseIdentity coreTestCaseIdentity = testCaseIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Nodes.ProcessNodeIdentity coreProcessNodeIdentity = processNodeIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Processes.Test.TestActivityConfigurationCollection testActivityConfiguration = service.GetTestActivityConfigurations(sessionId, coreTestCaseIdentity,
                        coreProcessNodeIdentity);

                    var result = new TestActivityConfigurationCollection();
                    result.ConvertFromCoreModel(testActivityConfiguration);

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets all data required by Test Designer to start the test
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="processIdentity">The unique identifier of the process to be tested.</param>
        /// <returns>The needed ProcessTestInitialization</returns>
        public ProcessTestInitialization GetProcessTestInitialization(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Processes.Test.ProcessTestInitialization processTestInitialization = service.GetProcessTestInitialization(sessionId, coreProcessIdentity);

                    var result = new ProcessTestInitialization();
                    result.ConvertFromCoreModel(processTestInitialization);

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the short detailed summary for a process test plan.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="processIdentity">The unique identifier of the process test plan.</param>
        /// <returns>The needed TestCase's summaries as a collection.</returns>
        public TestCaseSummaryCollection GetTestPlanSummary(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Processes.Test.TestCaseSummaryCollection coreTestCaseSummaryCollection = service.GetTestPlanSummary(sessionId, coreProcessIdentity);

                    var result = new TestCaseSummaryCollection();
                    result.ConvertFromCoreModel(coreTestCaseSummaryCollection);

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a specific test case on the server.
        /// </summary>
        /// <param name="sessionId"> The id of the session you want to use to read the configurations.</param>
        /// <param name="testCaseIdentity"> The unique identifier of the needed test case.</param>
        public void DeleteTestCase(string sessionId, TestCaseIdentity testCaseIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testCaseIdentity", (object)testCaseIdentity);

                DalsaTix.Core.Model.Processes.Test.TestCaseIdentity coreTestCaseIdentity = null;

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();

                    if (testCaseIdentity != null)
                    {
                        coreTestCaseIdentity = testCaseIdentity.ConvertToCoreModel();
                    }

                    service.DeleteTestCase(sessionId, coreTestCaseIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a specific test activity configuration from the server.
        /// </summary>
        /// <param name="sessionId"> The id of the session you want to use to read the configurations.</param>
        /// <param name="testCaseIdentity"> The unique identifier of the test case.</param>
        /// <param name="processNodeIdentity"> The unique identifier of the process node.</param>
        public void DeleteTestActivityConfiguration(string sessionId, TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testCaseIdentity", (object)testCaseIdentity);
                ArgumentValidator.ValidateForNotNull("processNodeIdentity", (object)processNodeIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestCaseIdentity coreTestCaseIdentity = testCaseIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Nodes.ProcessNodeIdentity coreProcessNodeIdentity = processNodeIdentity.ConvertToCoreModel();

                    service.DeleteTestActivityConfiguration(sessionId, coreTestCaseIdentity,
                        coreProcessNodeIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the short summary for all test suites, or for all test suites for a selected process.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="testSuiteFilter">The filter options to be used for obtaining test suites</param>
        /// <returns>The needed TestSuite's summaries as a collection.</returns>
        public TestSuiteSummaryCollection GetTestSuitesSummary(string sessionId, TestSuiteFilter testSuiteFilter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteFilter", testSuiteFilter);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestSuiteFilter coreTestSuiteFilter = testSuiteFilter.ConvertToCoreModel();

                    DalsaTix.Core.Model.Processes.Test.TestSuiteSummaryCollection coreTestSuiteSummaryCollection = service.GetTestSuitesSummary(sessionId, coreTestSuiteFilter);

                    var result = new TestSuiteSummaryCollection();
                    result.ConvertFromCoreModel(coreTestSuiteSummaryCollection);

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Saves a new test suite on the server.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="testSuite">The test suite to save on the server.</param>
        public void SaveTestSuite(string sessionId, TestSuite testSuite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuite", testSuite);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestSuite coreTestSuite = testSuite.ConvertToCoreModel();
                    service.SaveTestSuite(sessionId, coreTestSuite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the specific test suite.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="testSuiteIdentity">The unique identifier of the needed test suite.</param>
        /// <returns>The needed test suite.</returns>
        public TestSuite GetTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestSuiteIdentity coreTestSuiteIdentity = testSuiteIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Processes.Test.TestSuite coreTestSuite = service.GetTestSuite(sessionId, coreTestSuiteIdentity);

                    var result = new TestSuite();
                    result.ConvertFromCoreModel(coreTestSuite);

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Locks a specific test suite.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="testSuiteIdentity">The unique identifier of the needed test suite.</param>
        public void LockTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestSuiteIdentity coreTestSuiteIdentity = testSuiteIdentity.ConvertToCoreModel();
                    service.LockTestSuite(sessionId, coreTestSuiteIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Unlocks a specific test suite.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="testSuiteIdentity">The unique identifier of the needed test suite.</param>
        /// <param name="force">
        /// True to force unlock even if the lock comment and lock type don't match, else false to allow them to be checked for a match.
        /// </param>
        public void UnlockTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity, bool force)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestSuiteIdentity coreTestSuiteIdentity = testSuiteIdentity.ConvertToCoreModel();
                    // The force value is passed to the core unchanged. This layer applies no check
                    // of its own on the lock comment or lock type.
                    service.UnlockTestSuite(sessionId, coreTestSuiteIdentity, force);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Executes a specific test step.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="testInputs">The test inputs needed for the execution.</param>
        /// <returns>The needed test script action result.</returns>
        public TestScriptActionResult ExecuteTestStep(string sessionId, TestInputs testInputs)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testInputs", testInputs);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    // The inputs are converted before the format is chosen; the order does not
                    // matter to the core call, which receives both together.
                    DalsaTix.Core.Model.Processes.Test.TestInputs coreTestInputs = testInputs.ConvertToCoreModel();

                    // The result format follows the endpoint that received the request. Xml is the
                    // default and is switched to Json only when the current endpoint is a JSON
                    // one, so a step run from a JSON client gets its action result data in JSON.
                    DalsaTix.Core.Model.Enumerations.DataFormat returnDataType = DalsaTix.Core.Model.Enumerations.DataFormat.Xml;

                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        returnDataType = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // The last argument is always null from this service, and the client has no
                    // way to supply it.
                    var coreResult = service.ExecuteTestStep(sessionId, coreTestInputs, returnDataType, null);

                    var result = new TestScriptActionResult();
                    result.ConvertFromCoreModel(coreResult);

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds a script step.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="scriptStep">The script step.</param>
        /// <returns>The needed script step identity.</returns>
        public ScriptStepIdentity AddScriptStep(string sessionId, ScriptStep scriptStep)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("scriptStep", scriptStep);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.ScriptStep coreScriptStep = scriptStep.ConvertToCoreModel();
                    DalsaTix.Core.Model.Processes.Test.ScriptStepIdentity coreStepIdentity = service.AddScriptStep(sessionId, coreScriptStep);

                    var result = new ScriptStepIdentity();
                    result.ConvertFromCoreModel(coreStepIdentity);

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates a script step.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="scriptStep">The script step.</param>
        public void UpdateScriptStep(string sessionId, ScriptStep scriptStep)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("scriptStep", scriptStep);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.ScriptStep coreScriptStep = scriptStep.ConvertToCoreModel();
                    service.UpdateScriptStep(sessionId, coreScriptStep);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a script step.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="stepIdentity">The unique identifier of the needed script step.</param>
        public void DeleteScriptStep(string sessionId, ScriptStepIdentity stepIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("stepIdentity", stepIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.ScriptStepIdentity coreStepIdentity = stepIdentity.ConvertToCoreModel();
                    service.DeleteScriptStep(sessionId, coreStepIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the version history for a test suite.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="testSuiteIdentity">The unique identifier of the needed test suite.</param>
        /// <returns>The needed test suite versions as collection.</returns>
        public TestSuiteVersionCollection GetTestSuiteVersions(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            // The collection is created before the call, but it is returned only after a
            // successful conversion; on any failure the method throws instead of returning it
            // empty.
            var retVal = new TestSuiteVersionCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestSuiteIdentity coreTestSuiteIdentity = testSuiteIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Processes.Test.TestSuiteVersionCollection coreTestSuiteVersionCollection = service.GetTestSuiteVersions(sessionId, coreTestSuiteIdentity);
                    retVal.ConvertFromCoreModel(coreTestSuiteVersionCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Deletes a specific test suite on the server.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="testSuiteIdentity">The unique identifier of the needed test suite.</param>
        public void DeleteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestSuiteIdentity coreTestSuiteIdentity = testSuiteIdentity.ConvertToCoreModel();
                    service.DeleteTestSuite(sessionId, coreTestSuiteIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Copies a specific test case from teh server.
        /// </summary>
        /// <param name="sessionId"> The id of the session you want to use to read the configurations.</param>
        /// <param name="testCaseIdentity"> The unique identifier of the needed test case.</param>
        /// <returns>TestCaseIdentity</returns>
        public TestCaseIdentity CopyTestCase(string sessionId, TestCaseIdentity testCaseIdentity)
        {
            // This value stays null only if an exception is thrown, and in that case the method
            // rethrows, so a successful copy always returns a new identity object.
            TestCaseIdentity retVal = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("testCaseIdentity", testCaseIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestCaseIdentity coreTestCaseIdentity = testCaseIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Processes.Test.TestCaseIdentity testCase = service.CopyTestCase(sessionId, coreTestCaseIdentity);
                    retVal = new TestCaseIdentity();
                    retVal.ConvertFromCoreModel(testCase);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Executes a complete process test plan.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="processIdentity">The unique identifier of the needed process.</param>
        /// <returns>The needed test plan output for each execution as collection.</returns>
        public TestPlanOutputCollection ExecuteTestPlan(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    // Both flags are fixed at false here and are not exposed to clients, so every
                    // plan run started through this service uses the same core settings.
                    DalsaTix.Core.Model.Processes.Test.TestPlanOutputCollection coreTestPlanOutputCollection = service.ExecuteTestPlan(sessionId, coreProcessIdentity, false, false);
                    var result = new TestPlanOutputCollection();
                    result.ConvertFromCoreModel(coreTestPlanOutputCollection);

                    return result;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Executes a complete test suite.
        /// </summary>
        /// <param name="sessionId">The id of the session you want to use.</param>
        /// <param name="testSuiteIdentity">The unique identifier of the needed test suite.</param>
        /// <returns>The needed test suite output for each execution as collection.</returns>
        public TestSuiteOutputCollection ExecuteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            // As in GetTestSuiteVersions, this collection is returned only when the core call and
            // conversion succeed; any failure throws.
            TestSuiteOutputCollection retVal = new TestSuiteOutputCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessTestService> proxy = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IProcessTestService service = proxy.CreateChannel();
                    DalsaTix.Core.Model.Processes.Test.TestSuiteIdentity coreTestSuiteIdentity = testSuiteIdentity.ConvertToCoreModel();

                    // The flag is fixed at false and not exposed to clients, so every suite run
                    // through this service uses the same core setting.
                    DalsaTix.Core.Model.Processes.Test.TestSuiteOutputCollection testSuiteOutputCollection = service.ExecuteTestSuite(sessionId, coreTestSuiteIdentity, false);
                    retVal.ConvertFromCoreModel(testSuiteOutputCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }
    }
}
