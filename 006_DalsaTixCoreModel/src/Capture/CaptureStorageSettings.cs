/*
 * Holds a collection of blob storage settings that data contract serialization can round-trip, and
 * renders them as an XML string for capture configuration. ConvertToXml walks the collection once
 * and writes one BlobStorage element per entry under
 * CaptureConfiguration/BlobStorageConfiguration. The attributes on each element depend on the
 * entry's storage type. The constructor and the deserialization callback both call Initialize, so
 * BlobStorageSettings starts as an empty collection however an instance is created.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Class for all the Capture Storage Settings.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Inherit doc false positive.")]
    public class CaptureStorageSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureStorageSettings"/> class.
        /// </summary>
        public CaptureStorageSettings()
        {
            // Runs before any caller assignment, so ConvertToXml on a fresh instance yields just
            // the two wrapper elements.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the blob storage settings.
        /// </summary>
        [DataMember]
        public BlobStorageSettingsCollection BlobStorageSettings { get; set; }

        /// <summary>
        /// Converts the storage settings to xml.
        /// </summary>
        /// <returns>The xml string.</returns>
        public string ConvertToXml()
        {
            // The document is built in memory and turned into text only by OuterXml at the end; no
            // XML declaration is added, so the output begins at the root element.
            var document = new XmlDocument();
            var root = document.CreateElement("CaptureConfiguration");
            document.AppendChild(root);
            // All storage entries go under this single element, so an empty collection gives
            // <CaptureConfiguration><BlobStorageConfiguration /></CaptureConfiguration>.
            var configuration = document.CreateElement("BlobStorageConfiguration");
            root.AppendChild(configuration);

            // Each item is cast to BlobStorageSettings, and the collection order becomes the
            // document order of the BlobStorage elements.
            foreach (BlobStorageSettings settings in this.BlobStorageSettings)
            {
                var storage = document.CreateElement("BlobStorage");
                configuration.AppendChild(storage);

                // Id is written before the type check, so an entry whose StorageType matches none
                // of the three branches still yields a BlobStorage element carrying only Id.
                var id = document.CreateAttribute("Id");
                id.Value = settings.Id;
                storage.Attributes.SetNamedItem(id);

                // Each branch writes its Type attribute first and then reads only its own
                // sub-settings object: AzureSettings, AmazonSettings or FileStreamStorageSettings.
                // The other two are not read for that entry.
                if (settings.StorageType == BlobStorageType.Azure)
                {
                    var type = document.CreateAttribute("Type");
                    type.Value = BlobStorageType.Azure.ToString();
                    storage.Attributes.SetNamedItem(type);

                    var connectionString = document.CreateAttribute("AccountConnectionString");
                    connectionString.Value = settings.AzureSettings.AccountConnectionString;
                    storage.Attributes.SetNamedItem(connectionString);

                    var retryPolicy = document.CreateAttribute("RetryPolicy");
                    retryPolicy.Value = settings.AzureSettings.RetryPolicy.ToString();
                    storage.Attributes.SetNamedItem(retryPolicy);

                    var maxRetryAttempts = document.CreateAttribute("MaxRetryAttempts");
                    // MaxRetryAttempts, DeltaBackoffMs and MaxExecutionTimeSec are assigned
                    // straight to the attribute value, so they are written exactly as their stored
                    // text.
                    maxRetryAttempts.Value = settings.AzureSettings.MaxRetryAttempts;
                    storage.Attributes.SetNamedItem(maxRetryAttempts);

                    var deltaBackoff = document.CreateAttribute("DeltaBackoffMs");
                    deltaBackoff.Value = settings.AzureSettings.DeltaBackoffMs;
                    storage.Attributes.SetNamedItem(deltaBackoff);

                    var maxExecutionTime = document.CreateAttribute("MaxExecutionTimeSec");
                    maxExecutionTime.Value = settings.AzureSettings.MaxExecutionTimeSec;
                    storage.Attributes.SetNamedItem(maxExecutionTime);

                    // A null, empty or whitespace-only container name leaves the ContainerName
                    // attribute out entirely rather than writing it empty.
                    if (!string.IsNullOrWhiteSpace(settings.AzureSettings.ContainerName))
                    {
                        var container = document.CreateAttribute("ContainerName");
                        container.Value = settings.AzureSettings.ContainerName;
                        storage.Attributes.SetNamedItem(container);
                    }
                }
                else if (settings.StorageType == BlobStorageType.AWS)
                {
                    var type = document.CreateAttribute("Type");
                    type.Value = BlobStorageType.AWS.ToString();
                    storage.Attributes.SetNamedItem(type);

                    var accessKey = document.CreateAttribute("AccessKey");
                    accessKey.Value = settings.AmazonSettings.AccessKey;
                    storage.Attributes.SetNamedItem(accessKey);

                    var secretKey = document.CreateAttribute("SecretKey");
                    secretKey.Value = settings.AmazonSettings.SecretKey;
                    storage.Attributes.SetNamedItem(secretKey);

                    var region = document.CreateAttribute("Region");
                    region.Value = settings.AmazonSettings.Region;
                    storage.Attributes.SetNamedItem(region);

                    var authType = document.CreateAttribute("AuthenticationType");
                    authType.Value = settings.AmazonSettings.AuthenticationType.ToString();
                    storage.Attributes.SetNamedItem(authType);

                    // BucketName follows the same rule, and a blank value omits the attribute.
                    if (!string.IsNullOrWhiteSpace(settings.AmazonSettings.BucketName))
                    {
                        var bucket = document.CreateAttribute("BucketName");
                        bucket.Value = settings.AmazonSettings.BucketName;
                        storage.Attributes.SetNamedItem(bucket);
                    }
                }
                else if (settings.StorageType == BlobStorageType.SqlFileStream)
                {
                    var type = document.CreateAttribute("Type");
                    type.Value = BlobStorageType.SqlFileStream.ToString();
                    storage.Attributes.SetNamedItem(type);

                    var enabled = document.CreateAttribute("Enabled");
                    // Convert.ToString turns each of these four values into text; a Boolean, for
                    // example, appears as True or False.
                    enabled.Value = Convert.ToString(settings.FileStreamStorageSettings.Enabled);
                    storage.Attributes.SetNamedItem(enabled);

                    var threshold = document.CreateAttribute("BinarySizeThresholdKb");
                    threshold.Value = Convert.ToString(settings.FileStreamStorageSettings.BinarySizeThresholdKb);
                    storage.Attributes.SetNamedItem(threshold);

                    var filegroup = document.CreateAttribute("FileStreamFileGroup");
                    filegroup.Value = Convert.ToString(settings.FileStreamStorageSettings.FileStreamFileGroup);
                    storage.Attributes.SetNamedItem(filegroup);

                    var rootPath = document.CreateAttribute("RootPath");
                    rootPath.Value = Convert.ToString(settings.FileStreamStorageSettings.RootPath);
                    storage.Attributes.SetNamedItem(rootPath);
                }
            }
            // Returns the whole document as one unindented string.
            return document.OuterXml;
        }

        /// <summary>
        /// Initialize default values.
        /// </summary>
        private void Initialize()
        {
            // Replaces any existing collection with a new empty one.
            BlobStorageSettings = new BlobStorageSettingsCollection();
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Data contract deserialization does not call the constructor, so this callback
            // creates the empty collection before members are read. If the data has no
            // BlobStorageSettings member, the property stays an empty collection.
            Initialize();
        }
    }
}
