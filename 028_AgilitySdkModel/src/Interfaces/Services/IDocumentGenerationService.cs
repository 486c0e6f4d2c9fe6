using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using Agility.Sdk.Model.Document;
using DalsaTix.Integration;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
	/// <summary>
	/// Interface for Document Generation Functionality
	/// </summary>
	[ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
		Name = "IDocumentGenerationService")]
	public interface IDocumentGenerationService
	{
		/// <summary>
		/// Fill fields in the template and generates the result document
		/// </summary>
		/// <param name="sessionId">The identifier for the session.</param>
		/// <param name="templatePath">Defines the template to be used.</param>
		/// <param name="outFilePath">Indicates the local file path where the output/resultant document should be kept</param>
		/// <param name="outFileName">Indicates the file name of the output/resultant document</param>
		/// <param name="overwrite">Overwrite flag</param>
		/// <param name="docFields">The set of Placeholders List</param>
		/// <param name="documentType">The type of the document.</param>
		/// <returns>resultant filepath</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string CreateDocument(string sessionId, string templatePath, string outFilePath, string outFileName, bool overwrite, DocumentFieldCollection docFields, short documentType);

		/// <summary>
		/// Method to Get the List of Placeholders for a specific template.
		/// </summary>
		/// <param name="sessionId">The identifier for the session.</param>
		/// <param name="template">The template from which the Placeholders are supposed to be retrieved from</param>
		/// <returns>List of DocumentFields</returns>
		[SuppressMessage( "Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "Hence no changes required." )]
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		DocumentFieldCollection GetDocumentPlaceholdersList(string sessionId, DocumentTemplateInfo template);

		/// <summary>
		/// Fill fields in the template and generates the result document with ImpersonationInformation
		/// </summary>
		/// <param name="sessionId">The identifier for the session.</param>
		/// <param name="createDocumentInfo">Parameter containing the info required to create the document</param>
		/// <returns>Return back the CreateDocumentResult</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		CreateDocumentResult CreateDocument2(string sessionId, CreateDocumentInfo createDocumentInfo);

		/// <summary>
		/// Fill fields in the template and generates the result document.
		/// </summary>
		/// <param name="sessionId">Identifier for the session.</param>
		/// <param name="createDocumentInfo">Parameter containing the info required to create the document along with ImpersonationInformation.</param>
		/// <returns>Return back the CreateDocumentResult</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		CreateDocumentResult CreateDocument3(string sessionId, CreateDocumentInfo2 createDocumentInfo);

		/// <summary>
		/// Method to Get the List of Placeholders for a specific template using global template.
		/// </summary>
		/// <param name="sessionId">The identifier for the session.</param>
		/// <param name="documentTemplateInfo">Parameter containing the template repository internal path and global template name.</param>
		/// <returns>List of DocumentFields</returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "Hence no changes required.")]
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		DocumentFieldCollection GetDocumentPlaceholdersList2(string sessionId, DocumentTemplateInfo2 documentTemplateInfo);
	}
}
