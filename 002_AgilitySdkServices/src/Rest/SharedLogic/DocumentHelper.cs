using Agility.Sdk.Model;

namespace Agility.Sdk.Services.Rest.SharedLogic
{
	/// <summary>
	/// Defines the methods to help in validating document details
	/// </summary>
	public static class DocumentHelper
	{
		/// <summary>
		/// Validation At least one document type detail should be available
		/// </summary>
		public static void ValidateDocumentDetails(string base64Data, string mimeType, string documentTypeId, string documentTypeName, string documentGroupName, string documentGroupId)
        {
            if (!string.IsNullOrEmpty(base64Data) && string.IsNullOrEmpty(mimeType))
            {
				throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.MimeTypeMustBeSpecified);
			}

            if (string.IsNullOrEmpty(documentTypeId) && !string.IsNullOrEmpty(documentTypeName) && string.IsNullOrEmpty(documentGroupName) &&
                string.IsNullOrEmpty(documentGroupId))
            {
				throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.DocumentGroupNotSpecified);
			}
        }

       
	}
}
