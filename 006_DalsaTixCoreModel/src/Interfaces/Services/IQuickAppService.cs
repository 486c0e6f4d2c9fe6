/*
 * Declares the WCF service contract for QuickApps: reading, listing, saving, publishing, deleting,
 * locking and validating them. It also covers the quick classification groups, business rules,
 * exposed processes and email server settings a QuickApp draws on. Most operations take a session
 * id first, and each declares CustomExceptionDetail as its typed fault. QuickApps are keyed by
 * QuickAppIdentity. GetQuickAppToDelete and IsArtefactInQuickWorkflowSolution resolve that
 * identity from raw string ids.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaptureSolutions.Classification;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Email;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.QuickClassification;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services;

[ServiceContract]
public interface IQuickAppService
{
	/// <summary>
	/// The isImport flag appears on both read and save, so an import path passes true on both
	/// calls.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QuickApp GetQuickApp( string sessionId, QuickAppIdentity identity, bool isImport );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QuickAppSummaryCollection GetQuickApps( string sessionId, QuickAppFilter quickAppFilter );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QuickAppSummary SaveQuickApp( string sessionId, QuickApp quickApp, bool isImport );

	/// <summary>
	/// Publishing takes both the identity and a QuickApp body, and returns a summary just as saving
	/// does.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QuickAppSummary PublishQuickApp( string sessionId, QuickAppIdentity quickAppIdentity, QuickApp quickApp );

	/// <summary>
	/// The default value of isRetentionPolicyTask is applied at compile time, only for callers that
	/// build against this interface. The value itself is still sent with every call.
	/// </summary>
	[SuppressMessage( "Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required to pass the parameter with default value" )]
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void DeleteQuickApp( string sessionId, QuickAppIdentity quickAppIdentity, bool deleteAllVersions, bool deleteArtefacts, bool isRetentionPolicyTask = false );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void LockQuickApp( string sessionId, QuickAppIdentity quickAppIdentity );

	/// <summary>
	/// This unlock has no force flag. ForceUnlockQuickApp is the separate operation for that case.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void UnlockQuickApp( string sessionId, QuickAppIdentity quickAppIdentity );

	/// <summary>
	/// The name is validated together with a QuickApp id, so the same name can be checked both for
	/// a new app and for an existing one.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	bool ValidateQuickAppName( string sessionId, string quickAppName, string quickAppId );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QuickAppAssociations GetQuickAppAssociations( string sessionId, QuickAppIdentity identity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QuickClassificationInfo GetQuickClassificationInfo( string sessionId, ClassificationGroupIdentity classificationGroupIdentity );

	/// <summary>
	/// Training analysis, saving and benchmarking all take the same QuickClassificationInfo, which
	/// GetQuickClassificationInfo produces from a group identity.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	ClassificationTrainingResultCollection AnalyzeQuickClassificationTraining( string sessionId, QuickClassificationInfo quickClassificationInfo );

	/// <summary>
	/// The status is a raw short, not an enumeration, so its accepted values are defined only by
	/// the implementation.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QuickClassificationInfo SaveQuickClassificationGroup( string sessionId, QuickClassificationInfo quickClassificationInfo, short status );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	double RunQuickClassificationBenchmark( string sessionId, QuickClassificationInfo quickClassificationInfo );

	/// <summary>
	/// This takes no session id. It returns the QuickApp identity for an artefact given by type and
	/// raw id string.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QuickAppIdentity IsArtefactInQuickWorkflowSolution( QuickWorkflowSolutionArtefactType artefactType, string artefactId );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	AllowedProcessCollection GetExposedProcesses( string sessionId, ExposedProcessesFilter exposedProcessesFilter );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QuickAppSearchItemResultCollection SearchItems( string sessionId, QuickAppSearchItemsFilter searchItemFilter );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void ForceUnlockQuickApp( string sessionId, QuickAppIdentity quickAppIdentity );

	/// <summary>
	/// This resolves a raw QuickApp id string to the identity that DeleteQuickApp expects.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QuickAppIdentity GetQuickAppToDelete( string sessionId, string quickAppId );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	BusinessRule GetBusinessRule( string sessionId, BusinessRuleIdentity businessRuleIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	EmailServerSettings GetEmailServerSettings( string sessionId );
}
