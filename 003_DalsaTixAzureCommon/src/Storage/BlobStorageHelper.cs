namespace DalsaTix.Azure.Common.Storage
{
	using global::Azure;
	using global::Azure.Core;
	using global::Azure.Storage.Blobs;
	using global::Azure.Storage.Blobs.Models;
	using global::Azure.Storage.Blobs.Specialized;

	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.Configuration;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Logging;
	using DalsaTix.Common.Threading;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.AzureStorage;
	using DalsaTix.Core.Model.Azure;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Integration;
	using DalsaTix.Core.Model.Interfaces.Azure;
	using DalsaTix.Core.Model.Interfaces.Services;
	using DalsaTix.Core.Model.OAuthServer;
	using DalsaTix.Core.Model.Variables;
	using DalsaTix.Common.Utilities;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using DalsaTix.Common.Security;

	/// <summary>
	/// Helper class for Blob Storage.
	/// </summary>
	public class BlobStorageHelper : IBlobStorageHelper
	{
		#region Private Fields
		/// <summary>
		/// Only the two constructors that take settings or a connection string set this. The
		/// parameterless constructor leaves it null.
		/// </summary>
		private readonly BlobServiceClient blobServiceClient;
		/// <summary>
		/// Stays null when no container name is given, and DisposeContainer clears it.
		/// DoesBlobExist, GetFilesOfTypeCountInFolder and both UploadBlob overloads need it set.
		/// </summary>
		private BlobContainerClient containerClient;
		#endregion Private Fields

		#region Private Fields
		private AzureStorageConnectionType azureStorageConnectionType;

		/// <summary>
		/// Possible special characters that we do not support for the tags
		/// </summary>
		static char[] tagSpecialCharacters = { '\'', '<', '|', '\\', '?', '@', '~', '#', ';', '!', '\"', '£', '$', '%', '^', '&', '*', '(', ')', '{', '[', ']', '}', '¬', '`', ',', '>' };

		#endregion Private Fields

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobStorageHelper" /> class.
		/// </summary>
		public BlobStorageHelper()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobStorageHelper" /> class.
		/// </summary>
		/// <param name="integrationSite">The <see cref="IntegrationSite"/> object that contains the required storage account details.</param>
		/// <param name="containerName">Name of the container.</param>
		public BlobStorageHelper(IntegrationSite integrationSite, string containerName)
		{
			ArgumentValidator.ValidateForNotNull("IntegrationSite", integrationSite);
			ArgumentValidator.ValidateForNotNull("IntegrationSiteSettings", integrationSite.IntegrationSiteSettings);

			// With an empty settings list, no client is built and both clients stay null.
			if (integrationSite.IntegrationSiteSettings.Count > 0)
			{
				// The setting holds the enum's numeric value as text, parsed with the invariant
				// culture.
				azureStorageConnectionType = (AzureStorageConnectionType)Convert.ToInt16(integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("StorageAccountAuthorization", StringComparison.OrdinalIgnoreCase)).Value, CultureInfo.InvariantCulture);
				string storageAccountName = integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("StorageAccountName", StringComparison.OrdinalIgnoreCase)).Value;

				if (azureStorageConnectionType == AzureStorageConnectionType.AccessKey)
				{
					string storageAccountKey = string.Empty;

					// An encrypted access key takes precedence over a plain one. It is decrypted
					// with the site's identity id and the global security key.
					if (integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("EncryptedStorageAccountAccessKey", StringComparison.OrdinalIgnoreCase)) != null)
					{
						storageAccountKey = integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("EncryptedStorageAccountAccessKey", StringComparison.OrdinalIgnoreCase)).Value;
						storageAccountKey = PasswordEncryption.Decrypt(storageAccountKey, integrationSite.Identity.Id, Core.Model.GlobalSettings.SecurityKey);
					}
					else
					{
						storageAccountKey = integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("StorageAccountAccessKey", StringComparison.OrdinalIgnoreCase)).Value;
					}

					string connectionString = string.Format(CultureInfo.InvariantCulture, "DefaultEndpointsProtocol=https;AccountName={0};AccountKey={1}", storageAccountName, storageAccountKey);
					blobServiceClient = new BlobServiceClient(connectionString);
				}
				else if (azureStorageConnectionType == AzureStorageConnectionType.SASUrl)
				{
					string blobServiceSASUrl = integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("BlobServiceSASUrl", StringComparison.OrdinalIgnoreCase)).Value;
					// The SAS URL carries its own signature in its query, so no credential is
					// passed.
					blobServiceClient = new BlobServiceClient(new Uri(blobServiceSASUrl), null);
				}
				else if (azureStorageConnectionType == AzureStorageConnectionType.MicrosoftEntraID)
				{
					// The access token is fetched once, when the helper is built.
					TokenCredential tokenCredential = new TokenCredentialWithAccessToken(GetOAuthAccessToken(integrationSite.IntegrationSiteSettings));
					string blobEndpoint = string.Format(CultureInfo.InvariantCulture, "https://{0}.blob.core.windows.net", storageAccountName);
					blobServiceClient = new BlobServiceClient(new Uri(blobEndpoint), tokenCredential, null);
				}

				if (!string.IsNullOrWhiteSpace(containerName))
				{
					// Container names in Azure Storage must be lowercase, so "Exports" becomes
					// "exports".
					containerClient = blobServiceClient.GetBlobContainerClient(containerName.ToLowerInvariant());
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobStorageHelper" /> class.
		/// </summary>
		/// <param name="connectionString">Azure connection string</param>
		/// <param name="containerName">Name of the container.</param>
		public BlobStorageHelper(string connectionString, string containerName)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("connectionString", connectionString);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("containerName", containerName);

			blobServiceClient = new BlobServiceClient(connectionString);
			// Lowercased for the same container naming rule as the settings constructor.
			containerClient = blobServiceClient.GetBlobContainerClient(containerName.ToLowerInvariant());
		}

		/// <summary>
		/// Validates the storage account.
		/// </summary>
		/// <returns>Validation Flag</returns>
		public bool ValidateStorageAccount()
		{
			bool isValidStorageConnection = false;

			try
			{
				// A service properties request succeeds only if the credentials authorize against
				// the account. The flag is set only after it returns.
				RetryHandler.ExecuteAction(() =>
				{
					blobServiceClient.GetProperties();
					isValidStorageConnection = true;
				}, RetryType.AzureStorage, ApplicationSettings.AzureStorageRetryCount);
			}
			catch (Exception ex)
			{
				ExceptionHandler.ProcessException(ex);
				isValidStorageConnection = false;
			}

			return isValidStorageConnection;
		}

		/// <summary>
		/// Reads blobs from the storage.
		/// </summary>
		/// <param name="containerName">Name of the container.</param>
		/// <param name="isIndexTagFilterExists">Whether index tag filters are in use.</param>
		/// <param name="blobIds">The blob ids.</param>
		/// <returns>
		/// List of blobs.
		/// </returns>
		public Core.Model.Azure.BlobCollection DownloadBlobs(string containerName, bool isIndexTagFilterExists, Core.Model.Azure.BlobCollection blobIds = null)
		{
			Core.Model.Azure.BlobCollection downloadedBlobs = new Core.Model.Azure.BlobCollection();

			Stream blobStream = null;

			try
			{
				// The whole container is listed only when neither ids nor a tag filter are given.
				// With a tag filter and null ids, the result is empty.
				if (blobIds == null && !isIndexTagFilterExists)
				{
					foreach (BlobItem item in containerClient.GetBlobs())
					{
						downloadedBlobs.Add(new Core.Model.Azure.Blob() { BlobName = item.Name });
					}
				}
				else
				{
					if (blobIds != null)
						downloadedBlobs.AddRange(blobIds);
				}

				if (downloadedBlobs.Count > 0)
				{
					string blobContainerName = string.Empty;

					foreach (Core.Model.Azure.Blob blob in downloadedBlobs)
					{
						// An explicit container name wins. Otherwise each blob's own container is
						// used, as filled in by FindBlobsByTags, which can span containers.
						blobContainerName = !string.IsNullOrEmpty(containerName) ? containerName : blob.BlobContainerName;
						DownloadBlob(blobContainerName, blob);
					}
				}

				return downloadedBlobs;
			}
			catch (RequestFailedException rfe)
			{
				if (rfe.ErrorCode == "ContainerNotFound")
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageContainerNotExist, null, containerName);
				}
				else if (rfe.ErrorCode == "InvalidResourceName")
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageContainerNameInvalid, null, containerName);
				}
				else
				{
					throw rfe;
				}
			}
			catch (System.Exception ex)
			{
				throw ExceptionHandler.CreateSystemException(ex);
			}
			finally
			{
				if (blobStream != null)
				{
					blobStream.Dispose();
				}
			}
		}

		/// <summary>
		/// Downloads the data of a blob from the storage.
		/// </summary>
		/// <param name="containerName">Name of the container.</param>
		/// <param name="blob">The blob to download.</param>
		/// <returns>
		/// The blob with its data.
		/// </returns>
		public Core.Model.Azure.Blob DownloadBlob(string containerName, Core.Model.Azure.Blob blob)
		{
			Stream blobStream = null;

			try
			{
				if (blob != null)
				{
					var blobClient = blobServiceClient.GetBlobContainerClient(containerName).GetBlobClient(blob.BlobName);

					blobStream = null;
					BlobProperties properties = blobClient.GetProperties();
					// Zero-length blobs are not downloaded, and their BlobData is left unchanged.
					if (properties.ContentLength > 0)
					{
						blobStream = new MemoryStream();
						blobClient.DownloadTo(blobStream);
						// Rewind after DownloadTo, or CopyTo would start at the end and copy
						// nothing.
						blobStream.Seek(0, SeekOrigin.Begin);

						using (MemoryStream memoryStream = new MemoryStream())
						{
							blobStream.CopyTo(memoryStream);
							blob.BlobData = memoryStream.ToArray();
						}
					}
				}
				return blob;
			}
			catch (RequestFailedException rfe)
			{
				if (rfe.ErrorCode == "ContainerNotFound")
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageContainerNotExist, null, containerName);
				}
				else if (rfe.ErrorCode == "InvalidResourceName")
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageContainerNameInvalid, null, containerName);
				}
				else
				{
					throw rfe;
				}
			}
			catch (System.Exception ex)
			{
				throw ExceptionHandler.CreateSystemException(ex);
			}
			finally
			{
				if (blobStream != null)
				{
					blobStream.Dispose();
				}
			}
		}

		/// <summary>
		/// Finds blobs by tags indexed in the storage account.
		/// </summary>
		/// <param name="containerName">Name of the container.</param>
		/// <param name="indexTagFilters">The Collection of Index Tag Filters</param>
		/// <returns>
		/// Collection of downloaded blobs.
		/// </returns>
		/// <remarks> https://docs.microsoft.com/en-us/azure/storage/blobs/storage-manage-find-blobs?tabs=azure-ad </remarks>
		public Core.Model.Azure.BlobCollection FindBlobsByTags(string containerName, BlobIndexTagFiltersCollection indexTagFilters)
		{
			Core.Model.Azure.BlobCollection downloadedBlobs = new Core.Model.Azure.BlobCollection();

			Stream blobStream = null;

			try
			{
				string blobIndexTagFilterExpression = string.Empty;

				if (indexTagFilters != null)
				{
					foreach (BlobIndexTagFilters indexTagFilter in indexTagFilters)
					{

						if (indexTagFilter.Value != null)
						{
							// Values over 256 characters, or with any listed character, are
							// rejected before the expression is built. Null values skip this
							// check.
							if (indexTagFilter.Value.Length > 256 || indexTagFilter.Value.IndexOfAny(tagSpecialCharacters) > -1)
							{
								throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageInvalidIndexTagCharacters, null, indexTagFilter.Value);
							}
						}

						// Dates in the formats IsDateTime accepts are rewritten to the universal
						// sortable pattern. UpdateBlob stores date tags the same way, so
						// comparisons match.
						if (IsDateTime(indexTagFilter.Value))
						{
							DateTime date = Convert.ToDateTime(indexTagFilter.Value, CultureInfo.InvariantCulture);
							indexTagFilter.Value = VariableConverter.ConvertToUniversalTime(date, VariableDateFormat.UniversalSortableDateFormat).ToString();
						}

						if (!string.IsNullOrEmpty(containerName))
						{
							// The container clause is added once, ahead of the first filter.
							// Container "exp" with filters a and b gives: @container = 'exp'  AND
							// "a" <op> 'x' AND "b" <op> 'y'.
							if (indexTagFilters.IndexOf(indexTagFilter) == 0)
							{
								blobIndexTagFilterExpression += "@container = '" + containerName + "'  AND ";
							}
						}

						blobIndexTagFilterExpression = blobIndexTagFilterExpression + "\"" + indexTagFilter.Key + "\" " + Enums.GetOperatorType(indexTagFilter.Operator) + " '" + indexTagFilter.Value + "'";
						if (indexTagFilters.IndexOf(indexTagFilter) < indexTagFilters.Count - 1)
						{
							blobIndexTagFilterExpression += " AND ";
						}
					}

					// Without a container clause, the search spans every container the credentials
					// can reach.
					Pageable<TaggedBlobItem> blobs = blobServiceClient.FindBlobsByTags(blobIndexTagFilterExpression);
					foreach (TaggedBlobItem item in blobs)
					{
						downloadedBlobs.Add(new Core.Model.Azure.Blob() { BlobName = item.BlobName, BlobContainerName = item.BlobContainerName });
					}
				}

				return downloadedBlobs;
			}
			catch (RequestFailedException rfe)
			{
				if (rfe.ErrorCode == "ContainerNotFound")
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageContainerNotExist, null, containerName);
				}
				else if (rfe.ErrorCode == "InvalidResourceName")
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageContainerNameInvalid, null, containerName);
				}
				else
				{
					throw rfe;
				}
			}
			catch (System.Exception ex)
			{
				throw ExceptionHandler.CreateSystemException(ex);
			}
			finally
			{
				if (blobStream != null)
				{
					blobStream.Dispose();
				}
			}
		}

		/// <summary>
		/// Uploads the content to the Blob Storage resource.
		/// </summary>
		/// <param name="blob">Blob object containing the data, blobName, properties etc.</param>
		/// <param name="actionIfBlobExists">The enum value defining the action if a blob exists</param>
		/// <param name="containerName">Name of the container.</param>
		/// <param name="folderId">The id of the folder that is being exported to Azure Blob.</param>
		/// <param name="exportType">Export type owner or instance for Azure blob</param>
		/// <returns>
		/// The name of the Blob or file name.
		/// </returns>
		public string UploadBlob(Core.Model.Azure.Blob blob, ActionIfBlobExists actionIfBlobExists, string containerName, string folderId, string fileType, string mimeType, AzureStorageExportType exportType = AzureStorageExportType.OwnerExport)
		{
			ArgumentValidator.ValidateForNotNull("blob", blob);
			ArgumentValidator.ValidateForNotNull("BlobDataStream", blob.BlobDataStream);

			try
			{
				Core.Model.Azure.Blob returnedBlob = new Core.Model.Azure.Blob();
				// Each retry reruns UpdateBlob, which rewinds a seekable stream first, so a
				// retried upload sends the data from the start.
				RetryHandler.ExecuteAction(() =>
				{
					returnedBlob = UpdateBlob(blob, actionIfBlobExists, containerName, folderId, fileType, mimeType, exportType);
				}, RetryType.AzureStorage, ApplicationSettings.AzureStorageRetryCount);

				return returnedBlob.BlobName;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Deletes a blob from storage.
		/// </summary>
		/// <param name="blobName">Name of the blob.</param>
		/// <param name="containerName">Name of the container.</param>
		public void DeleteBlob(string blobName, string containerName)
		{
			try
			{
				blobServiceClient.GetBlobContainerClient(containerName).GetBlobClient(blobName).DeleteIfExists();
			}
			catch (RequestFailedException re)
			{
				if (re.ErrorCode == "LeaseIdMissing")
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageBlobContainerLeaseIDMissing, null, blobName);
				}
				else
				{
					throw;
				}
			}
			catch (System.Exception ex)
			{
				throw ExceptionHandler.CreateSystemException(ex);
			}
		}

		/// <summary>
		/// Releases the blob container client.
		/// </summary>
		public void DisposeContainer()
		{
			containerClient = null;
		}

		/// <summary>
		/// validates the storage account connecting string.
		/// </summary>
		/// <param name="storageAccountConnectionString">connectionString value to be validated</param>
		/// <returns><c>true</c> for ValidateStorageConnection</returns>
		public bool ValidateStorageConnection(string storageAccountConnectionString)
		{
			ArgumentValidator.ValidateForNotNull("storageAccountConnectionString", storageAccountConnectionString);
			bool isValidStorageConnection = false;

			try
			{
				RetryHandler.ExecuteAction(() =>
				{
					BlobServiceClient blobServiceClient = new BlobServiceClient(storageAccountConnectionString);
					// A new GUID names a throwaway container that cannot clash with existing ones.
					// Creating and deleting it proves the connection string can write to the
					// account.
					Guid id = Guid.NewGuid();
					string containerName = id.ToString();
					BlobContainerClient containerClient = blobServiceClient.CreateBlobContainer(containerName);
					containerClient.DeleteIfExists();
					isValidStorageConnection = true;
				}, RetryType.AzureStorage, ApplicationSettings.AzureStorageRetryCount);
			}
			catch (System.Exception ex)
			{
				// Only the exception message is logged, and the method returns false instead of
				// throwing.
				Logger.Log(LogMessage.StorageAccountConnectionStringInvalid, LogCategory.Exception, "[redacted]", ex.Message);

				isValidStorageConnection = false;
			}
			return isValidStorageConnection;
		}

		/// <summary>
		/// Uploads the BLOB.
		/// </summary>
		/// <param name="blobName">Name of the BLOB.</param>
		/// <param name="blobDataStream">The BLOB data stream.</param>
		public void UploadBlob(string blobName, Stream blobDataStream)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("blobName", blobName);
			ArgumentValidator.ValidateForNotNull("blobDataStream", blobDataStream);

			// Non-seekable streams are uploaded from their current position.
			if (blobDataStream.CanSeek && blobDataStream.Position != 0)
			{
				blobDataStream.Seek(0, SeekOrigin.Begin);
			}

			BlockBlobClient blob = containerClient.GetBlockBlobClient(blobName);
			BlobHttpHeaders httpHeaders = new BlobHttpHeaders();
			// This overload always labels the content as a zip archive, whatever the stream holds.
			httpHeaders.ContentType = "application/x-zip-compressed";

			//Upload the blob
			blob.Upload(blobDataStream, httpHeaders);
		}

		/// <summary>
		/// Gets the file count of the specified type in folder.
		/// </summary>
		/// <param name="folderName">Name of the folder.</param>
		/// <param name="fileType">Type of the file.</param>
		/// <returns>The number of files of the specified type within the specified folder.</returns>
		public int GetFilesOfTypeCountInFolder(string folderName, string fileType)
		{
			int fileCount = 0;

			// folderName is a name prefix, so "exp" also matches blobs under "export/". The suffix
			// test ignores case.
			foreach (BlobItem blob in containerClient.GetBlobs(BlobTraits.None, BlobStates.None, folderName))
			{
				if (blob.Name.EndsWith(fileType, StringComparison.OrdinalIgnoreCase))
				{
					fileCount++;
				}
			}

			return fileCount;
		}


		/// <summary>
		/// Checks whether the blob is existing in the given container or not
		/// </summary>
		/// <param name="blobName">Name of the blob.</param>
		/// <returns><c>true</c> if the blob exists.</returns>
		public bool DoesBlobExist(string blobName)
		{
			var blockBlobClient = containerClient.GetBlockBlobClient(blobName);
			return blockBlobClient.Exists();
		}

		/// <summary>
		/// Gets the OAuth security token.
		/// </summary>
		/// <param name="siteSettings">The integration site settings.</param>
		/// <returns>
		/// The OAuth security token.
		/// </returns>
		/// <exception cref="DalsaTix.Common.ErrorHandling.AgilityException">AzureStorageOAuthServerConfigValueNotFound</exception>
		private string GetOAuthAccessToken(IntegrationSiteSettingCollection siteSettings)
		{
			// This name match is exact and case-sensitive, unlike the other setting lookups.
			IntegrationSiteSetting authenticationSettingsItem = siteSettings.Find(x => x.Name == "OAuthServer");
			AccessTokenInfo oAuthToken;

			if (authenticationSettingsItem != null && !String.IsNullOrEmpty(authenticationSettingsItem.Value))
			{
				// The channel factory is disposed once the token call returns.
				using (CoreServiceChannelFactory<IOAuthServerService> oAuthServerServiceFactory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
				{
					oAuthToken = oAuthServerServiceFactory.CreateChannel().GetAccessToken(GlobalSettings.SystemSessionId, new OAuthServerIdentity { Name = authenticationSettingsItem.Value }, 0);
				}
			}
			else
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageOAuthServerConfigValueNotFound, null);
			}

			return oAuthToken.AccessToken;
		}

		/// <summary>
		/// Updates the BLOB.
		/// </summary>
		/// <param name="blob">The BLOB.</param>
		/// <param name="actionIfBlobExist">The action if BLOB exist.</param>
		/// <param name="containerName">Name of the container.</param>
		/// <param name="folderId">The id of the folder that is being exported to Azure Blob.</param>
		/// <param name="exportType">Export type owner or instance for Azure blob</param>
		/// <returns>The blob holding the uploaded blob's address.</returns>
		private Core.Model.Azure.Blob UpdateBlob(Core.Model.Azure.Blob blob, ActionIfBlobExists actionIfBlobExist, string containerName, string folderId, string fileType, string mimeType, AzureStorageExportType exportType)
		{
			Core.Model.Azure.Blob returnedBlob = new Core.Model.Azure.Blob();

			try
			{
				if (blob.BlobDataStream.CanSeek && blob.BlobDataStream.Position != 0)
				{
					blob.BlobDataStream.Seek(0, SeekOrigin.Begin);
				}

				// Percent-encoded names are decoded before use, so "my%20file.zip" is stored as
				// "my file.zip".
				blob.BlobName = Uri.UnescapeDataString(blob.BlobName);
				BlockBlobClient blobClient = containerClient.GetBlockBlobClient(blob.BlobName);
				BlobHttpHeaders httpHeaders = new BlobHttpHeaders();

				// Owner exports of a folder are zip archives. Everything else uses the caller's
				// mime type.
				if (!string.IsNullOrEmpty(folderId) && exportType == AzureStorageExportType.OwnerExport)
				{
					httpHeaders.ContentType = "application/x-zip-compressed";
				}
				else
				{
					httpHeaders.ContentType = mimeType;
				}


				Dictionary<string, string> indexTags = new Dictionary<string, string>();
				Dictionary<string, string> blobMetadata = new Dictionary<string, string>();

				foreach (BlobIndexTag item in blob.BlobIndexTagList)
				{
					// Tag values must not be null here, unlike filter values.
					if (item.Value == null)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageIndexTagValueNull, null, item.Key);
					}

					if (item.Value.Length > 256 || item.Value.IndexOfAny(tagSpecialCharacters) > -1)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageInvalidIndexTagCharacters, null, item.Value);
					}

					DateTime x;
					if (IsDateTime(item.Value) && DateTime.TryParse(item.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out x))
					{
						// Stored as the universal sortable pattern so tag searches, which convert
						// dates the same way, compare like with like.
						item.Value = VariableConverter.ConvertToUniversalTime(x, VariableDateFormat.UniversalSortableDateFormat).ToString();
					}

					// Dictionary.Add throws ArgumentException on a duplicate key. That is not a
					// RequestFailedException, so it leaves unwrapped.
					indexTags.Add(item.Key, item.Value);
				}

				foreach (BlobMetaData metaData in blob.BlobMetaDataList)
				{
					DateTime x;
					if (DateTime.TryParse(metaData.Value, out x))
					{
						// Metadata dates are only reformatted as "yyyy-MM-ddTHH:mm:ss" with the
						// invariant culture. They are not converted to universal time.
						metaData.Value = x.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
					}

					blobMetadata.Add(metaData.Key, metaData.Value);
				}

				if (blobClient.Exists())
				{
					if (actionIfBlobExist == ActionIfBlobExists.Overwrite)
					{
						// An unconditional block blob upload replaces the existing content.
						blobClient.Upload(blob.BlobDataStream, httpHeaders);
					}
					else if (actionIfBlobExist == ActionIfBlobExists.Rename)
					{
						string guid = BinaryConverter.GenerateGuid();

						if (!string.IsNullOrEmpty(folderId) && exportType == AzureStorageExportType.OwnerExport)
						{
							// The name must contain ".zip", or Substring gets -1 and throws.
							// "report.zip" becomes "report-<guid>.zip", and anything after the
							// first ".zip" is dropped.
							int startIndex = blob.BlobName.IndexOf(".zip", StringComparison.OrdinalIgnoreCase);
							blob.BlobName = blob.BlobName.Substring(0, startIndex) + "-" + guid + ".zip";
						}
						else
						{
							// The same rule applies with fileType. The name must contain it, and
							// the first match sets where the GUID goes.
							int startIndex = blob.BlobName.IndexOf(fileType, StringComparison.OrdinalIgnoreCase);
							blob.BlobName = blob.BlobName.Substring(0, startIndex) + "-" + guid + fileType;
						}

						// A new client is needed for the new name. The URL, tags and metadata
						// below then apply to the renamed blob.
						blobClient = containerClient.GetBlockBlobClient(blob.BlobName);
						blobClient.Upload(blob.BlobDataStream, httpHeaders);
					}
					else if (actionIfBlobExist == ActionIfBlobExists.SuspendJob)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageBlobExitsActionFail, null);
					}
				}
				else
				{
					blobClient.Upload(blob.BlobDataStream, httpHeaders);
				}

				// Under a SAS connection, the client URI includes the signature query. Cutting at
				// the last extension returns a URL ending in "report.zip" instead of "report.zip?"
				// plus the signature.
				if (azureStorageConnectionType == AzureStorageConnectionType.SASUrl)
				{
					string fileUrl = blobClient.Uri.ToString();
					if (!string.IsNullOrEmpty(folderId) && exportType == AzureStorageExportType.OwnerExport)
					{
						fileUrl = fileUrl.Substring(0, fileUrl.LastIndexOf(".zip")) + ".zip";
					}
					else
					{
						fileUrl = fileUrl.Substring(0, fileUrl.LastIndexOf(fileType)) + fileType;
					}
					returnedBlob.BlobName = fileUrl;
				}
				else
				{
					returnedBlob.BlobName = blobClient.Uri.ToString();
				}

				// Tags and metadata are separate requests after the upload. If one fails, the
				// uploaded content stays without them.
				if (indexTags.Count > 0)
				{
					blobClient.SetTags(indexTags);
				}

				if (blobMetadata.Count > 0)
				{
					blobClient.SetMetadata(blobMetadata);
				}

				return returnedBlob;
			}
			catch (RequestFailedException ex)
			{
				if (ex.ErrorCode == "ContainerNotFound")
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageContainerNotExist, null, containerName);
				}
				else if (ex.ErrorCode == "InvalidResourceName")
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageContainerNameInvalid, null, containerName);
				}
				else if (ex.ErrorCode == "OutOfRangeInput")
				{
					// The storage service reports too many index tags on a blob with this code.
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageInvalidIndexTagQuantities, null, containerName);
				}
				else if (ex.ErrorCode == "InvalidTag")
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageInvalidIndexTagName, null);
				}
				else
				{
					// Any other storage error becomes a user error carrying the original as inner
					// exception.
					throw ExceptionHandler.CreateUserException(ErrorCode.AzureStorageExceptionFailed, ex);
				}
			}
		}

		/// <summary>
		/// Checks whether the index tag filter value is a date and time.
		/// </summary>
		/// <param name="indexTagFilterValue">The index tag filter value.</param>
		/// <returns>
		/// Returns true if the value matches one of the date formats.
		/// </returns>
		private bool IsDateTime(string indexTagFilterValue)
		{
			DateTime dateValue;

			string[] validFormats = new string[] { "M/d/yyyy h:mm:ss tt",   // Default formats
				"MM/dd/yyyy HH:mm:ss", "M/d/yyyy h:mm tt", "M/d/yyyy h:mm:ss", "M/d/yyyy hh:mm tt",
				"MM/dd/yyyy hh:mm:ss", "M/d/yyyy hh:mm:ss", "M/d/yyyy hh tt", "M/d/yyyy h:mm", "M/d/yyyy h:mm",
				"MM/dd/yyyy hh:mm", "M/dd/yyyy hh:mm"};

			// Only these month-first formats parse, with the invariant culture. Null or any other
			// layout returns false.
			if (DateTime.TryParseExact(indexTagFilterValue, validFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
