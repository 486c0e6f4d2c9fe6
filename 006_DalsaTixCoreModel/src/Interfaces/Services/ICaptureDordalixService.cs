/*
 * Declares a WCF service contract for three Dordalix capture operations, each taking a session id
 * plus capture inputs, profiles or common info. Every operation names CustomExceptionDetail as its
 * fault contract, so a failure reaches clients as a FaultException<CustomExceptionDetail> carrying
 * that detail.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.ServiceModel;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;

namespace DalsaTix.Core.Model.Interfaces.Services
{
	[ServiceContract]
	public interface ICaptureDordalixService
	{
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		FieldValidationResultCollection SaveChanges(string sessionId, CommonInfo coreCommonInfo, DordalixSaveChangesInputs inputs);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		DordalixScanCreateNewJobOutputs ScanCreateNewJob(string sessionId, DordalixScanCreateNewJobInputs dordalixCreateNewJobInputs);

		/// <summary>
		/// The operation is void and request-reply, so a successful call returns nothing and only a
		/// fault tells the caller that something went wrong.
		/// </summary>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void PerformDeviceSeparation(string sessionId, ScanVrsProfile scanVrsProfile, SeparationProfile separationProfile, ClassificationGroupIdentity classificationGroupIdentity, string folderId);
	}
}
