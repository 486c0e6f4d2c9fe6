/*
 * Declares the WCF service contract for managing and running process tests: test cases, per-node
 * test activity configurations, test suites with their script steps, versions and locks, and the
 * execution of whole test plans and suites. Every operation takes a session id as its first
 * argument. Every operation also declares CustomExceptionDetail as its fault contract, so a
 * service-side failure can reach the client as a typed FaultException<CustomExceptionDetail>. Test
 * cases are keyed by TestCaseIdentity, suites by TestSuiteIdentity, and test plans by the owning
 * ProcessIdentity. The execute, get-result and cancel operations for a plan, or for a suite, take
 * that same key.
 */
using System.ServiceModel;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services;

[ServiceContract]
public interface IProcessTestService
{
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestCaseIdentity SaveTestCase( string sessionId, TestCase testCase );

	/// <summary>
	/// The TestCaseOptions argument travels with the identity, so one test case can be fetched in
	/// different shapes depending on the options the caller passes.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestCase GetTestCase( string sessionId, TestCaseIdentity testCaseIdentity, TestCaseOptions testCaseOptions );

	/// <summary>
	/// Saving takes a whole collection in one call. Reading and deleting work on a single test case
	/// and process node pair, so a caller rebuilding one node's configuration uses that pair as the
	/// key.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void SaveTestActivityConfigurations( string sessionId, TestActivityConfigurationCollection testActivityConfigurations );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestActivityConfigurationCollection GetTestActivityConfigurations( string sessionId, TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	ProcessTestInitialization GetProcessTestInitialization( string sessionId, ProcessIdentity processIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void DeleteTestActivityConfiguration( string sessionId, TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestCaseSummaryCollection GetTestPlanSummary( string sessionId, ProcessIdentity processIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void DeleteTestCase( string sessionId, TestCaseIdentity testCaseIdentity );

	/// <summary>
	/// Suites are listed through a TestSuiteFilter, while the test plan summary is listed per
	/// process identity.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestSuiteSummaryCollection GetTestSuitesSummary( string sessionId, TestSuiteFilter testSuiteFilter );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void SaveTestSuite( string sessionId, TestSuite testSuite );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestSuite GetTestSuite( string sessionId, TestSuiteIdentity testSuiteIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void LockTestSuite( string sessionId, TestSuiteIdentity testSuiteIdentity );

	/// <summary>
	/// This is the counterpart of LockTestSuite on the same identity. The force flag is the only
	/// extra input, and what it overrides is decided by the implementation, not by this contract.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void UnlockTestSuite( string sessionId, TestSuiteIdentity testSuiteIdentity, bool force );

	/// <summary>
	/// This operation runs one step, and the caller supplies the job it runs against as an
	/// argument. The DataFormat argument travels with the inputs, so the same inputs can be sent in
	/// different formats.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestScriptActionResult ExecuteTestStep( string sessionId, TestInputs testInputs, DataFormat dataFormat, Job createdJob );

	/// <summary>
	/// Adding a step returns its new ScriptStepIdentity, and later updates and deletes go through
	/// that identity or the step itself.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	ScriptStepIdentity AddScriptStep( string sessionId, ScriptStep scriptStep );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void UpdateScriptStep( string sessionId, ScriptStep scriptStep );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void DeleteScriptStep( string sessionId, ScriptStepIdentity stepIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestSuiteVersionCollection GetTestSuiteVersions( string sessionId, TestSuiteIdentity testSuiteIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void DeleteTestSuite( string sessionId, TestSuiteIdentity testSuiteIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestCaseIdentity CopyTestCase( string sessionId, TestCaseIdentity testCaseIdentity );

	/// <summary>
	/// Plan execution takes both stopOnError and recordResult. It returns the same collection type
	/// that GetExecuteTestPlanResult returns for the same ProcessIdentity.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestPlanOutputCollection ExecuteTestPlan( string sessionId, ProcessIdentity processIdentity, bool stopOnError, bool recordResult );

	/// <summary>
	/// Suite execution has recordResult but no stopOnError flag, unlike plan execution.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestSuiteOutputCollection ExecuteTestSuite( string sessionId, TestSuiteIdentity testSuiteIdentity, bool recordResult );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestPlanOutputCollection GetExecuteTestPlanResult( string sessionId, ProcessIdentity process );

	/// <summary>
	/// Cancellation returns nothing, so a caller learns the outcome only through the matching
	/// get-result operation or a fault.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void CancelExecuteTestPlan( string sessionId, ProcessIdentity process );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestSuiteOutputCollection GetExecuteTestSuiteResult( string sessionId, TestSuiteIdentity testSuiteIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void CancelExecuteTestSuite( string sessionId, TestSuiteIdentity testSuiteIdentity );

	/// <summary>
	/// The suite is looked up from a raw string id rather than an identity object, and the call
	/// returns the identity to pass to DeleteTestSuite. IQuickAppService.GetQuickAppToDelete
	/// follows the same pattern.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	TestSuiteIdentity GetTestSuiteToDelete( string sessionId, string uniqueId );
}
