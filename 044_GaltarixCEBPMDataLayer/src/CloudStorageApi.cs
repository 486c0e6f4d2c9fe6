/*
 * Reads and writes blob contents either in an Azure storage account or in the BlobStorage table of
 * a SQL database, choosing once, in the constructor, from the capture global settings Xml. Each
 * blob method checks accountConnectionString: when it is set, the call goes to a lazily created
 * BlobStorage instance that lives until Dispose; otherwise the call runs a SQL command on a
 * connection of its own. Uploads return a BlobIdentity that pairs the configured storage id with
 * the blob id, and the other calls take that identity back. The two factory methods differ only in
 * whether they fix the container name.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Xml;
using Galtarix.CEBPM.DataLayer.Api.Cloud;
using Galtarix.CEBPM.DataLayer.Azure;
using Microsoft.WindowsAzure.Storage;

namespace Galtarix.CEBPM.DataLayer
{
    /// <summary>
    /// Reads and writes blobs in the blob storage that the capture global settings name
    /// (//CaptureConfiguration/BlobStorageConfiguration/BlobStorage): an Azure storage account, or else the
    /// BlobStorage table of the documents database. A multitenant API keeps each tenant's blobs in a
    /// container of its own.
    /// </summary>
    public sealed class CloudStorageApi : IDisposable
    {
        private const string InsertBlobCommand = "Insert into [dbo].[BlobStorage] (BlobId, BlockId, Contents) values(@id, @blockId, @content)";
        private const string UpdateBlobCommand = "Update [dbo].[BlobStorage] set BlockId = @blockId, Contents = @content where BlobId = @id";
        private const string SelectBlobCommand = "Select Contents from [dbo].[BlobStorage] where BlobId = @id";
        private const string DeleteBlobCommand = "Delete from [dbo].[BlobStorage] where BlobId = @id";
        private const string DefaultContainerName = "documents";

        /// <summary>The id of the storage that the settings give no id: the documents database's, as the OCR blobs name it.</summary>
        private const ushort DefaultStorageId = 1;

        /// <summary>
        /// Defaults to DefaultStorageId and is replaced only by a non-empty Id attribute of the
        /// storage node.
        /// </summary>
        private readonly ushort storageId;
        /// <summary>
        /// Null unless the settings name an Azure storage; its being non-null is what sends every
        /// blob call to Azure.
        /// </summary>
        private readonly string accountConnectionString;
        private readonly string containerName;
        private readonly string databaseConnectionString;
        /// <summary>
        /// Created on first use by GetAzureStorage and cleared by Dispose.
        /// </summary>
        private BlobStorage azureStorage;

        private CloudStorageApi(string captureGlobalSettings, string connectionString, string containerName)
        {
            this.databaseConnectionString = connectionString;
            this.containerName = containerName;
            this.storageId = DefaultStorageId;
            // With no settings, or no storage node in them, every default stays and the database
            // path is used.
            var node = GetStorageNode(captureGlobalSettings);
            if (node != null)
            {
                var id = node.Attributes["Id"];
                if (id != null && !string.IsNullOrEmpty(id.Value))
                {
                    // Parsed invariantly as an unsigned 16-bit number, so a value such as "x" or
                    // "70000" throws here.
                    this.storageId = ushort.Parse(id.Value, CultureInfo.InvariantCulture);
                }

                var type = node.Attributes["Type"];
                var account = node.Attributes["AccountConnectionString"];
                // Azure is chosen only when Type starts with "Azure" in any letter case, for
                // example "azureBlob", and an AccountConnectionString attribute exists; otherwise
                // accountConnectionString stays null.
                if (type != null && type.Value.StartsWith("Azure", StringComparison.OrdinalIgnoreCase) && account != null)
                {
                    this.accountConnectionString = account.Value;
                    var container = node.Attributes["ContainerName"];
                    // A container name given by the factory wins over the ContainerName attribute;
                    // without either, DefaultContainerName is used.
                    if (this.containerName == null)
                    {
                        this.containerName = container != null && !string.IsNullOrWhiteSpace(container.Value) ? container.Value : DefaultContainerName;
                    }
                }
            }
        }

        /// <summary>Gets the API over the current tenant's container.</summary>
        public static CloudStorageApi GetMultitenantApi(ref TenantData tenantData, string captureGlobalSettings, string connectionString)
        {
            if (tenantData == null)
            {
                throw new ArgumentNullException("tenantData");
            }

            // Container names are lower case letters, digits and dashes.
            var container = string.IsNullOrEmpty(tenantData.EnvironmentName) ? tenantData.Code : tenantData.Code + "-" + tenantData.EnvironmentName;
            // For Code "T_01" and EnvironmentName "Qa Env" this gives "t-01-qa-env". The Id is
            // used only when the joined name is null, that is when EnvironmentName is empty and
            // Code is null.
            return new CloudStorageApi(captureGlobalSettings, connectionString, (container ?? tenantData.Id).ToLowerInvariant().Replace('_', '-').Replace(' ', '-'));
        }

        /// <summary>Gets the API over the on-premise storage.</summary>
        public static CloudStorageApi GetOnPremiseApi(string captureGlobalSettings, string connectionString)
        {
            return new CloudStorageApi(captureGlobalSettings, connectionString, null);
        }

        public BlobIdentity UploadBlob(string blobName, byte[] blobData)
        {
            // A null array is stored as an empty blob rather than rejected.
            using (var stream = new MemoryStream(blobData ?? new byte[0]))
            {
                return this.UploadBlob(blobName, stream);
            }
        }

        public BlobIdentity UploadBlob(string blobName, Stream blobDataStream)
        {
            if (blobDataStream == null)
            {
                throw new ArgumentNullException("blobDataStream");
            }

            // On the Azure path BlobStorage.CreateBlob returns the blob id and blobName is not
            // used.
            if (this.accountConnectionString != null)
            {
                return new BlobIdentity(this.storageId, this.GetAzureStorage().CreateBlob(blobDataStream));
            }

            // In the database the caller's name becomes the row key; without one a new GUID string
            // is used.
            var blobId = string.IsNullOrEmpty(blobName) ? Guid.NewGuid().ToString() : blobName;
            // The stream is read from its current position to the end; it is not disposed here and
            // stays owned by the caller.
            this.ExecuteSql(InsertBlobCommand, blobId, ReadAll(blobDataStream));
            return new BlobIdentity(this.storageId, blobId);
        }

        public void UpdateBlob(ref BlobIdentity identity, byte[] blobData)
        {
            if (this.accountConnectionString != null)
            {
                using (var stream = new MemoryStream(blobData))
                {
                    this.GetAzureStorage().UpdateBlob(identity.BlobId, stream);
                }

                return;
            }

            this.ExecuteSql(UpdateBlobCommand, identity.BlobId, blobData);
        }

        public byte[] DownloadBlob(ref BlobIdentity identity)
        {
            if (this.accountConnectionString != null)
            {
                using (var stream = new MemoryStream())
                {
                    this.GetAzureStorage().Download(identity.BlobId, stream);
                    return stream.ToArray();
                }
            }

            using (var connection = new SqlConnection(this.databaseConnectionString))
            using (var command = new SqlCommand(SelectBlobCommand, connection))
            {
                command.Parameters.AddWithValue("@id", identity.BlobId);
                connection.Open();
                // ExecuteScalar yields null when no row has this id, so a missing blob comes back
                // as null instead of throwing.
                return command.ExecuteScalar() as byte[];
            }
        }

        public void DeleteBlob(ref BlobIdentity identity)
        {
            if (this.accountConnectionString != null)
            {
                this.GetAzureStorage().Delete(identity.BlobId);
                return;
            }

            // Passing null contents leaves out the @blockId and @content parameters, which the
            // delete command does not use.
            this.ExecuteSql(DeleteBlobCommand, identity.BlobId, null);
        }

        /// <summary>Creates the container of this API's storage (an Azure storage account only).</summary>
        public void CreateContainer()
        {
            // Only forces the lazy creation and initialization of the Azure storage; with a
            // database storage nothing happens.
            if (this.accountConnectionString != null)
            {
                this.GetAzureStorage();
            }
        }

        /// <summary>Deletes the container of this API's storage (an Azure storage account only).</summary>
        public void DeleteContainers()
        {
            if (this.accountConnectionString != null)
            {
                CloudStorageAccount account;
                // A connection string that does not parse is skipped without an error.
                if (CloudStorageAccount.TryParse(this.accountConnectionString, out account))
                {
                    // DeleteIfExists does not fail when the container is already gone.
                    account.CreateCloudBlobClient().GetContainerReference(this.containerName).DeleteIfExists();
                }
            }
        }

        public void Dispose()
        {
            if (this.azureStorage != null)
            {
                this.azureStorage.Dispose();
                // Clearing the field means a later blob call creates and initializes a new
                // BlobStorage.
                this.azureStorage = null;
            }
        }

        private static XmlNode GetStorageNode(string captureGlobalSettings)
        {
            if (string.IsNullOrWhiteSpace(captureGlobalSettings))
            {
                return null;
            }

            var document = new XmlDocument();
            // Malformed settings make LoadXml throw, so the constructor fails.
            document.LoadXml(captureGlobalSettings);
            // The leading // matches the path anywhere in the document; SelectSingleNode returns
            // the first match, or null.
            return document.SelectSingleNode("//CaptureConfiguration/BlobStorageConfiguration/BlobStorage");
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }

        private BlobStorage GetAzureStorage()
        {
            if (this.azureStorage == null)
            {
                var storage = new BlobStorage();
                // The instance is kept so later calls reuse it instead of initializing again.
                storage.Init(BlobStorageParameters.AzureBlobStorageParameters(this.accountConnectionString, this.containerName, 30, 3));
                this.azureStorage = storage;
            }

            return this.azureStorage;
        }

        private void ExecuteSql(string commandText, string blobId, byte[] contents)
        {
            // Reached only on the database path, when no database connection string was given
            // either.
            if (string.IsNullOrEmpty(this.databaseConnectionString))
            {
                throw new InvalidOperationException("No blob storage is configured: neither a storage account nor a documents database.");
            }

            using (var connection = new SqlConnection(this.databaseConnectionString))
            using (var command = new SqlCommand(commandText, connection))
            {
                command.Parameters.AddWithValue("@id", blobId);
                // Insert and update send both values, with BlockId always set to DBNull.
                if (contents != null)
                {
                    command.Parameters.AddWithValue("@blockId", DBNull.Value);
                    command.Parameters.AddWithValue("@content", contents);
                }

                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
