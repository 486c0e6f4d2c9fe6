namespace Agility.Sdk.Model.Interfaces.Services
{
	using System.IO;
	using System.ServiceModel;
	using DalsaTix.Integration.Common.ErrorHandling;
	using Agility.Sdk.Model.ImportArtifacts;
	using Agility.Sdk.Model.SpaPackages;
	using Agility.Sdk.Model.Assets;
	using Agility.Sdk.Model.Package;
    using Agility.Sdk.Model.CaptureSolutions;

    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "IStreamingService")]
	public interface IStreamingService
	{
		#region Export Methods
		/// <summary>
		/// Exports the data from an Error Queue to a Package in XML format.
		/// </summary>
		/// <returns>The serialized package object.</returns>
		[OperationContract] 
		[FaultContract(typeof(CustomExceptionDetail))]
		Stream ExportPackage();

		/// <summary>
		/// Exports the process document as XML data for printing.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Stream ExportProcessDocument();
		#endregion

		#region Import Methods
		/// <summary>
		/// Imports a package of type 'Package'
		/// </summary>
		/// <param name="packageData">The package data.</param>
		/// <returns>The number of jobs that were imported and the number that were rejected.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		ImportPackageResultResponse ImportPackage(Stream packageData);

		/// <summary>
		/// Gets the import package data for packages of type 'Package'.
		/// </summary>
		/// <param name="packageData">The package data.</param>
		/// <returns>The package information.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		ImportPackageInfoResponse GetImportPackageData(Stream packageData);

		/// <summary>
		/// Exports a package of type 'SPA'.
		/// </summary>
		/// <returns>The SPA XML stream.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Stream ExportSpaPackage();

		/// <summary>
		/// Gets the import package data for packages of type 'SPA'.
		/// </summary>
		/// <param name="packageData">The package data.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		SpaPackageComparisonSummaryResponse GetImportSpaPackageData(Stream packageData);

		/// <summary>
		/// Imports a package of type 'SPA'.
		/// </summary>
		/// <param name="packageData">The package data.</param>
		/// <returns>The package import result object.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		SpaPackageImportResultResponse ImportSpaPackage(Stream packageData);

		/// <summary>
		/// Compares the SPA package with the processes on the system.
		/// </summary>
		/// <param name="packageData">The package data.</param>
		/// <returns>
		/// The SPA package comparison summary.
		/// </returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		SpaPackageComparisonSummary2 ComparePackageWithSystem(Stream packageData);

		/// <summary>
		/// Gets information about a package of type 'SPA'.
		/// </summary>
		/// <param name="packageData">The package data.</param>
		/// <returns>
		/// The SPA package information object.
		/// </returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		SpaPackageInfo GetPackageInfo(Stream packageData);

		/// <summary>
		/// Retrieve a certificate.
		/// </summary>
		/// <param name="certificateData">The certificate data.</param>
		/// <returns>The certificate as a Base-64 encoded string.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string GetCertificateData(Stream certificateData);
		#endregion

		#region Asset Methods
		/// <summary>
		/// Adds the specified asset data.
		/// </summary>
		/// <param name="assetData">The asset data.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AssetIdentity AddAsset(Stream assetData);
		#endregion

		#region Import Artifacts Methods
		/// <summary>
		/// Gets the import artifacts data for packages of type 'CaptureImportArtifacts'.
		/// </summary>
		/// <param name="packageData">The package data.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		ImportArtifactsInfo GetCaptureImportArtifactsData(Stream packageData);

		/// <summary>
		/// Gets the import artifacts data for packages of type 'ImportArtifacts'.
		/// </summary>
		/// <param name="packageData">The package data.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		ImportArtifactsInfo GetImportArtifactsData(Stream packageData);

		/// <summary>
		/// Imports a package of type 'ImportArtifacts'.
		/// </summary>
		/// <param name="artifactsData">The artifacts data.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		ImportArtifactsResult ImportArtifacts(Stream artifactsData);
		#endregion

		#region Resource Profile
		/// <summary>
		/// Updates the logged in user's profile picture.
		/// </summary>
		/// <param name="profilePicture">The profile picture.</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void UpdateResourceProfile(Stream profilePicture);
		#endregion

		#region Capture

		/// <summary>
		/// Adds a capture document.
		/// </summary>
		/// <param name="documentData">The document data.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		CaptureDocument AddCaptureDocument(Stream documentData);

		/// <summary>
		/// Gets the capture solution export zip.
		/// </summary>
		/// <returns></returns>
		[OperationContract]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is designed")]
		[FaultContract(typeof(CustomExceptionDetail))]
		Stream GetCaptureSolutionExportZip();
		#endregion
	}
}
