using System.ServiceModel;
using System.ServiceModel.Web;
using DalsaTix.Common;
using DalsaTix.Integration.Common.ErrorHandling;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Processes.Test;

namespace Agility.Sdk.Model.Interfaces.Services
{
    [ServiceContract(Name = "IProcessTestService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IProcessTestService
    {
        /// <summary>
        /// Saves a test case
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="testCase">The input test case</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestCaseIdentity SaveTestCase(string sessionId, TestCase testCase);

        /// <summary>
        /// Gets a test case based on identity
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="testCaseIdentity">The identity of test case to load</param>
        /// <param name="testCaseOptions">The test case options</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestCase GetTestCase(string sessionId, TestCaseIdentity testCaseIdentity, TestCaseOptions testCaseOptions);

        /// <summary>
        /// Saves an activity/service test configuration
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="testActivityConfigurations">The input configurations</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveTestActivityConfigurations(string sessionId, TestActivityConfigurationCollection testActivityConfigurations);

        /// <summary>
        /// Gets an activity.service test configuration
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="testCaseIdentity">The identity of test case</param>
        /// <param name="processNodeIdentity">The identity of the process node</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestActivityConfigurationCollection GetTestActivityConfigurations(string sessionId, TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity);

        /// <summary>
        /// Gets the process details for test initialization
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="processIdentity">The process identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessTestInitialization GetProcessTestInitialization(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Deletes an activity/service test configuration
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="testCaseIdentity">The identity of the test case</param>
        /// <param name="processNodeIdentity">The identity of the process node</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTestActivityConfiguration(string sessionId, TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity);

        /// <summary>
        /// Gets a test plan
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="processIdentity">The process identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestCaseSummaryCollection GetTestPlanSummary(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Deletes a test case
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="testCaseIdentity">The identity of the test case</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTestCase(string sessionId, TestCaseIdentity testCaseIdentity);

        /// <summary>
        /// Gets test suites summary
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="testSuiteFilter">The filter to load test suite</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestSuiteSummaryCollection GetTestSuitesSummary(string sessionId, TestSuiteFilter testSuiteFilter);

        /// <summary>
        /// Saves a test suite
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="testSuite">The input test suite</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveTestSuite(string sessionId, TestSuite testSuite);

        /// <summary>
        /// Gets a test suite
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="testSuiteIdentity">The identity of test suite</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestSuite GetTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Locks the test suite for editing
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Unlocks the test suite
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity, bool force);

        /// <summary>
        /// Executes a test step
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestScriptActionResult ExecuteTestStep(string sessionId, TestInputs testInputs);

        /// <summary>
        /// Adds a script step to test suite
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="scriptStep">The script step details</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScriptStepIdentity AddScriptStep(string sessionId, ScriptStep scriptStep);

        /// <summary>
        /// Updates a script step to test suite
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="scriptStep">The script step details</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateScriptStep(string sessionId, ScriptStep scriptStep);

        /// <summary>
        /// Deletes a script step
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="stepIdentity">The identity of script step to delete</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteScriptStep(string sessionId, ScriptStepIdentity stepIdentity);

        /// <summary>
        /// Gets the versions of the test suite
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="testSuiteIdentity">The identity of test suite to get versions of</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestSuiteVersionCollection GetTestSuiteVersions(string sessionId, TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Deletes a test suite
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="testSuiteIdentity">The identity of test suite to delete</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity);

        /// <summary>
        /// Copies a test case
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="testCaseIdentity">The identity of test case to copy</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestCaseIdentity CopyTestCase(string sessionId, TestCaseIdentity testCaseIdentity);

        /// <summary>
        /// Executes a test plan
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="processIdentity">The identity of teh process whose test plan is to be executed</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestPlanOutputCollection ExecuteTestPlan(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Executes a test suite
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="testSuiteIdentity">The identity of the test suite to be executed</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TestSuiteOutputCollection ExecuteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity);
    }
}
