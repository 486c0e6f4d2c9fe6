namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.Scanning;
    using Agility.Sdk.Model.Capture.Separation;
    using Agility.Sdk.Model.Capture.Validation;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// This service contract describes the CaptureDocument service operations,
    /// which relate to CaptureDocument RIDER processes.
    /// </summary>
    [ServiceContract(
        Namespace = "http://www.vendor.example/agility/services/sdk",
        Name = "ICaptureDocumentService")]
    public interface ICaptureDordalixService
    {
        #region DORDALIX Access

        #region Contract Definition

        /// <summary>
        /// This opertion saves the changes that were done to the current path of the
        /// current session context.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="commonInfo">Common information</param>
        /// <param name="inputs">Input values</param>
        /// <returns>Validation result</returns>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FieldValidationResultCollection SaveChanges(string sessionId, CommonInfo commonInfo, DordalixSaveChangesInputs inputs);

        /// <summary>
        /// Create a new DORDALIX batch in the current project with the specified classification group.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="dordalixCreateNewJobInputs">Create new job inputs</param>
        /// <returns>Create new job outputs</returns>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DordalixScanCreateNewJobOutputs ScanCreateNewJob(string sessionId, DordalixScanCreateNewJobInputs dordalixCreateNewJobInputs);

        /// <summary>
        /// Run the device separation profile, grouping pages according to separator pages or auto-recognition.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="scanVrsProfile">Scanning VRS profile to use if a virtual device is selected</param>
        /// <param name="separationProfile">The separation profile associated with the current project</param>
        /// <param name="classificationGroupIdentity">The classification group where documents will be separated at.</param>
        /// <param name="folderId">Folder Identifier to use document separation profile from</param>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void PerformDeviceSeparation(string sessionId, ScanVrsProfile scanVrsProfile, SeparationProfile separationProfile, ClassificationGroupIdentity classificationGroupIdentity, string folderId);

        /// <summary>
        /// Gets a file to be used in MVP event processing
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="url">Full URL for the file</param>
        /// <returns>File stream</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Url parameter is coming from an external source")]
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json)]
        Stream GetPrintResource(string sessionId, string url);

        /// <summary>
        /// Gets a file to be used in the MFP
        /// </summary>
        /// <param name="form">Contains relative path to form</param>
        /// <returns>File stream</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Mfp", Justification="This is a valid term")]
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json)]
        Stream GetOptimizedMfpRootForm(string form);

        #endregion

        #endregion
    }
}
