/*
 * Declares a one-operation WCF contract for pushing a job activity to be executed, addressed by
 * TenantIdentity instead of a session id.
 */
using System.ServiceModel;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services;

[ServiceContract]
public interface IPushCaptureActivityService
{
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void PushActivityForExecution( TenantIdentity tenantIdentity, JobActivity jobActivity );
}
