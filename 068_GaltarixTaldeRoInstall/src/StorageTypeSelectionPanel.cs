/*
 * Runs one installer wizard page that chooses where captured files are stored: in the database
 * option that is checked by default, in file stream file groups or a root path, in an Azure blob
 * container, or in an Amazon S3 bucket. Each option button's CheckedChanged handler clears every
 * input and every stored value, records a storage type, and shows only the matching group box. On
 * Next, three validators run in a fixed order. Each validator does nothing unless its option is
 * checked. Each one copies the inputs into installData.CaptureConfiguration and probes the
 * database or cloud service. Only when all three pass does ChooseNextPanel pick the following
 * page, based on tenancy and install type. ContentPanel_EnabledChanged re-lays out the options
 * each time the page is enabled.
 */
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Amazon;
using Azure.Storage.Blobs.Models;
using Galtarix.TaldeRo.Install.Common;
using Azure.Storage.Blobs;
using Amazon.S3;
using Amazon.Runtime;
using System.Data.SqlClient;
using Amazon.S3.Model;
using Microsoft.Data.SqlClient;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Acts as a Form only so the designer can build its controls; the wizard host shows just
    /// contentPanel, which it gets through GetPanel.
    /// </summary>
    public class StorageTypeSelectionPanel : Form, IDialogComponent
    {
        /// <summary>
        /// The shared installer configuration, read for tenancy, install type and database details
        /// and written through CaptureConfiguration. Every event handler except the auth type
        /// handler dereferences it, so it must be set before any option button can change.
        /// </summary>
        ConfigurationEntity installData = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.GroupBox storageTypeGroupBox;
        private System.Windows.Forms.Label lblBannerText;
        private System.Windows.Forms.RadioButton azureRbtn;
        private System.Windows.Forms.RadioButton sqlserverRbtn;
        private System.Windows.Forms.RadioButton amazonRbtn;
        private System.Windows.Forms.GroupBox amazonS3GroupBox;
        private System.Windows.Forms.TextBox txtbucketName;
        private System.Windows.Forms.Label lblAmazonBucketName;
        private System.Windows.Forms.TextBox txtSecretKey;
        private System.Windows.Forms.Label lblAmazonSecretKey;
        private System.Windows.Forms.TextBox txtAccessKey;
        private System.Windows.Forms.Label lblAmazonAccessKey;
        private System.Windows.Forms.GroupBox azureGroupBox;
        private System.Windows.Forms.TextBox txtAzureContainerName;
        private System.Windows.Forms.Label lblAzureContainerName;
        private System.Windows.Forms.TextBox txtAzureConnectionString;
        private System.Windows.Forms.Label lblAzureConnectionString;
        private System.Windows.Forms.Label regionLabel;
        private System.Windows.Forms.ComboBox cmbRegion;
        private System.Windows.Forms.RadioButton fileSystemRB;
        private System.Windows.Forms.GroupBox fileSystemGrpBox;
        private System.Windows.Forms.Label storageLabel;
        private System.Windows.Forms.ComboBox fileGroupComboBox;
        private System.Windows.Forms.TextBox rootPathTextbox;
        private System.Windows.Forms.Label lblTrainingSetsStorage;
        private System.Windows.Forms.ComboBox cmbTrainingSetsFileGroups;
        private System.Windows.Forms.Label lblAuthType;
        private System.Windows.Forms.ComboBox cmbAmazonAuthType;

        public StorageTypeSelectionPanel(ConfigurationEntity installData)
        {
            // The order matters. InitializeComponent sets the default option button before wiring
            // its handler, so no handler runs yet. PopulateAmazonAuthTypes fires only the auth
            // type handler, which never touches installData. That is why installData can be
            // assigned afterwards.
            InitializeComponent();
            PopulateRegions();
            PopulateAmazonAuthTypes();
            this.installData = installData;
            if (this.installData.IsMultiTenancy)
            {
                // In multi-tenant mode the file system label describes a root path, because only
                // rootPathTextbox is used there instead of the file group lists.
                storageLabel.Text = ResourceHelper.GetText(Constants.ResourceFileName, "ROOT_PATH_LABEL_TEXT");
            }
        }

        #region Public Methods

        /// <summary>
        /// Gets the ContentPanel which has to be drawn on the Host Container Panel 
        /// This ContentPanel has self contain using logic for event triggering.
        /// </summary>
        /// <returns></returns>
        public Panel GetPanel()
        {
            // Returns the inner panel rather than the form, so the host can place it in its own
            // container while this object keeps handling the panel's events.
            return this.contentPanel;
        }

        /// <summary>
        /// This function stores the information that we enter in the panel or any sort of validation 
        /// that we want to before moving on the next panel
        /// </summary>
        /// <returns>
        ///  If the method returns null 
        ///  the dialogHost does nothing.
        /// </returns>
        public string OnNext()
        {
            // The && operators short-circuit, so a failing validator stops the later ones from
            // running or writing their values. A validator whose option is unchecked returns true,
            // so only the checked option decides the result.
            if (IsValidStorageAccount() && IsValidAmazonS3Account() && IsValidFileSystemStorage())
                return GetNextPanel();
            else
                return null;
        }

        public string GetNextPanel()
        {
            return ChooseNextPanel();
        }

        /// <summary>
        /// This function stores the information that we enter in the panel or any sort of validation
        /// that we want to before moving on the Back panel.
        /// </summary>
        /// <returns>
        ///  If the method returns null 
        ///  the dialogHost does nothing.
        /// </returns>
        public string OnBack()
        {
            return Constants.MoveBackAPanel;
        }

        /// <summary>
        /// This function can be used for any purpose required after clicking on Cancel
        /// </summary>
        /// <returns>
        ///  If the method returns null 
        ///  the dialogHost does nothing.
        /// </returns>
        public string OnCancel()
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Picks the page key to move to. For example, multi-tenant with Restore goes to the
        /// install summary, and multi-tenant with HA goes to import options. Any other combination,
        /// including every single-tenant install, returns the generic move-to-next key.
        /// </summary>
        string ChooseNextPanel()
        {
            if (installData.IsMultiTenancy && installData.InstallType == AgilityConstants.InstallType.Restore)
            {
                return Constants.InstallSummaryPanel;
            }
            else if (installData.IsMultiTenancy && installData.InstallType == AgilityConstants.InstallType.HA)
            {
                return Constants.ImportOptionsPanel;
            }
            else
                return Constants.MoveToNextPanel;
        }

        /// <summary>
        /// Enabled event will cause all the controls to set there visibility and default values to UI controls. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentPanel_EnabledChanged(object sender, EventArgs e)
        {
            // EnabledChanged fires when the panel is disabled as well, so the layout work runs
            // only on the enabled edge, each time the page is shown again.
            if (this.contentPanel.Enabled)
            {
                if (installData.IsMultiTenancy)
                {
                    // The multi-tenant layout shows four options, with the file system option
                    // second.
                    this.sqlserverRbtn.Location = new System.Drawing.Point(76, 20);
                    this.fileSystemRB.Location = new System.Drawing.Point(77, 43);
                    this.azureRbtn.Location = new System.Drawing.Point(77, 68);
                    this.amazonRbtn.Location = new System.Drawing.Point(78, 94);
                    this.storageLabel.Text = ResourceHelper.GetText(Constants.ResourceFileName, "ROOT_PATH_LABEL_TEXT");
                    this.rootPathTextbox.Visible = true;
                    this.fileSystemRB.Visible = true;
                    if (this.fileSystemRB.Checked)
                    {
                        this.fileSystemGrpBox.Visible = true;
                    }
                    // Multi-tenant file system storage uses the root path textbox alone, so both
                    // file group lists and their label are hidden.
                    this.fileGroupComboBox.Visible = false;
                    lblTrainingSetsStorage.Visible = false;
                    cmbTrainingSetsFileGroups.Visible = false;

                    if (installData.InstallType == AgilityConstants.InstallType.Restore ||
                            installData.InstallType == AgilityConstants.InstallType.NewLicense)
                    {
                        // Restore and NewLicense installs cannot offer the file system option. If
                        // it was selected, checking the default option first moves the selection
                        // there and runs its handler, which clears all fields and resets the
                        // stored type.
                        if (this.fileSystemRB.Checked)
                        {
                            this.sqlserverRbtn.Checked = true;
                        }
                        this.fileSystemRB.Visible = false;
                        this.rootPathTextbox.Visible = false;
                        this.fileSystemGrpBox.Visible = false;
                        this.fileSystemRB.Checked = false;
                        // With the file system option hidden, the three remaining buttons are
                        // packed into a tighter column.
                        this.sqlserverRbtn.Location = new System.Drawing.Point(77, 30);
                        this.azureRbtn.Location = new System.Drawing.Point(77, 54);
                        this.amazonRbtn.Location = new System.Drawing.Point(77, 80);
                    }
                }
                // Single tenant only: shows the file system option with the file group list
                // instead of the root path. This needs Windows
                // authentication on the data layer and an existing database marked for overwrite.
                if (!this.installData.IsMultiTenancy && this.installData.DatabaseInformation.DataLayer != null &&
                   this.installData.DatabaseInformation.DataLayer.Security.WindowsAuthentication
                   && this.installData.DatabaseInformation.OverwriteIfExisting && DBHelper.DatabaseExists(this.installData.DatabaseInformation.DataLayer))
                {
                    // Shows the file group list in place of the root path. DatabaseExists queries
                    // the server again every time the panel is enabled.
                    this.fileSystemRB.Visible = true;
                    this.rootPathTextbox.Visible = false;
                    this.fileGroupComboBox.Visible = true;
                }
            }
        }

        void PopulateAmazonAuthTypes()
        {
            // Builds one entry per value of the auth type enum: the description is used as display
            // text, and the enum value is kept as the bound value, so SelectedValue yields the
            // enum itself.
            var list =
                (from AwsS3StorageAuthenticationType v in Enum.GetValues(typeof(AwsS3StorageAuthenticationType))
                 select
                     new
                     {
                         Text = DalsaTix.Core.Model.Enumerations.Enums.GetEnumDescription(v),
                         Value = v
                     }).ToList();
            this.cmbAmazonAuthType.DisplayMember = "Text";
            this.cmbAmazonAuthType.ValueMember = "Value";
            this.cmbAmazonAuthType.DataSource = list;
            // Selecting index 0 picks the first enum value returned by Enum.GetValues and fires
            // cmbAmazonAuthType_SelectedIndexChanged, which sets whether the key boxes are
            // enabled.
            this.cmbAmazonAuthType.SelectedIndex = 0;
        }

        /// <summary>
        /// Clearing the controls in all radio button events. 
        /// Settting the configurationentity values to default.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sqlserverRbtn_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button being checked and for the one being
            // unchecked, so ClearFields runs on every switch of option.
            ClearFields();
            // Stores the text form of the enum value -1 rather than one of the Azure, Amazon or
            // FileStream names written by the other handlers.
            this.installData.CaptureConfiguration.CloudStorageType = ((BlobStorageType)(-1)).ToString();
            this.azureGroupBox.Visible = false;
            this.amazonS3GroupBox.Visible = false;
            this.fileSystemGrpBox.Visible = false;
        }

        private void azureRbtn_CheckedChanged(object sender, EventArgs e)
        {
            ClearFields();
            this.installData.CaptureConfiguration.CloudStorageType = BlobStorageType.Azure.ToString();
            this.azureGroupBox.Visible = true;
            // Places the Azure box 10 pixels below the option group, in the space shared with the
            // other storage boxes.
            this.azureGroupBox.Location = new System.Drawing.Point(storageTypeGroupBox.Location.X, (storageTypeGroupBox.Location.Y + storageTypeGroupBox.Height) + 10);
            this.amazonS3GroupBox.Visible = false;
            this.fileSystemGrpBox.Visible = false;
            if (this.installData.IsMultiTenancy)
            {
                // In multi-tenant mode only the connection string is collected;
                // IsValidStorageAccount neither reads nor checks the container name then.
                this.txtAzureContainerName.Visible = false;
                this.lblAzureContainerName.Visible = false;
            }
        }

        private void amazonRbtn_CheckedChanged(object sender, EventArgs e)
        {
            ClearFields();
            this.installData.CaptureConfiguration.CloudStorageType = BlobStorageType.Amazon.ToString();
            this.azureGroupBox.Visible = false;
            this.amazonS3GroupBox.Visible = true;
            // Places the S3 box 5 pixels below the option group.
            this.amazonS3GroupBox.Location = new System.Drawing.Point(storageTypeGroupBox.Location.X, (storageTypeGroupBox.Location.Y + storageTypeGroupBox.Height) + 5);
            this.fileSystemGrpBox.Visible = false;
            if (this.installData.IsMultiTenancy)
            {
                this.txtbucketName.Visible = false;
                this.lblAmazonBucketName.Visible = false;
                // With the bucket row hidden, the auth type label and list move up into the bucket
                // row's position to close the gap.
                lblAuthType.Location = new System.Drawing.Point(lblAmazonBucketName.Location.X, lblAmazonBucketName.Location.Y);
                cmbAmazonAuthType.Location = new System.Drawing.Point(txtbucketName.Location.X, txtbucketName.Location.Y);
            }
        }

        /// <summary>
        /// Checks whether the azure blobstorage account entered is valid
        /// </summary>
        /// <returns></returns>
        private bool IsValidStorageAccount()
        {
            if (azureRbtn.Checked)
            {
                // The values are written before validation, so they stay in the configuration even
                // when a check below fails.
                installData.CaptureConfiguration.AzureBlobStorageConnectionString = this.txtAzureConnectionString.Text;
                if (!installData.IsMultiTenancy)
                {
                    // Normalises the name before storing it. For example, "  MyImages " becomes
                    // "myimages", and the existence check below uses this stored form.
                    installData.CaptureConfiguration.AzureBlobStorageContainerName =
                        this.txtAzureContainerName.Text.Trim().ToLower(CultureInfo.CurrentCulture);
                }

                if (string.IsNullOrWhiteSpace(this.txtAzureConnectionString.Text))
                {
                    MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AZURE_STORAGE_ACCOUNT_CONN_EMPTY"), ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (!installData.IsMultiTenancy && string.IsNullOrWhiteSpace(this.txtAzureContainerName.Text))
                {
                    MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AZURE_STORAGE_ACCOUNT_CONTAINER_EMPTY"), ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                try
                {
                    BlobServiceClient blobStorageClient = new
                     BlobServiceClient(this.txtAzureConnectionString.Text);
                    // Creating and then deleting a container with a random GUID name proves the
                    // connection string works and can create containers. A GUID string is
                    // lowercase hex with hyphens, which fits Azure's container naming rules.
                    BlobContainerClient blobContainerClient = blobStorageClient.CreateBlobContainer(Guid.NewGuid().ToString());
                    blobContainerClient.DeleteIfExists();
                    if (!installData.IsMultiTenancy)
                    {
                        // The existence check uses the trimmed, lowercased value saved above.
                        blobContainerClient = blobStorageClient.GetBlobContainerClient(installData.CaptureConfiguration.AzureBlobStorageContainerName);
                        if (blobContainerClient.Exists())
                            return true;
                        else
                        {
                            MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AZURE_STORAGE_INVALID_CONTAINER"), ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure, including a malformed connection string or a network error, is
                    // reported with the exception message appended to the caption.
                    MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AZURE_STORAGE_ACCOUNT_INVALID"), String.Concat(ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), ex.Message));
                    return false;
                }
            }

            return true;
        }

        private bool IsValidAmazonS3Account()
        {
            if (amazonRbtn.Checked)
            {
                AwsS3StorageAuthenticationType authType;
                // When the list is bound, SelectedValue is the enum value itself. Otherwise the
                // selected index is cast directly, so index 1 becomes enum value 1.
                if (cmbAmazonAuthType.SelectedValue is AwsS3StorageAuthenticationType)
                {
                    var parsedAuthType = (AwsS3StorageAuthenticationType)cmbAmazonAuthType.SelectedValue;
                    authType = parsedAuthType;
                }
                else
                {
                    authType = (AwsS3StorageAuthenticationType)cmbAmazonAuthType.SelectedIndex;
                }

                // At this point the assumption is that either the auth type is IIA, in which case the creds have
                // been disabled so remove, or is explicit (key+secret), in which case copy the value into the installData.
                if (authType == AwsS3StorageAuthenticationType.InstanceProfile)
                {
                    // Instance profile auth uses no explicit keys, so any stored keys are blanked.
                    // The key boxes are also cleared and disabled by the auth type handler.
                    installData.CaptureConfiguration.AmazonS3AccessKey = string.Empty;
                    installData.CaptureConfiguration.AmazonS3SecretKey = string.Empty;
                }
                else
                {
                    installData.CaptureConfiguration.AmazonS3AccessKey = this.txtAccessKey.Text;
                    installData.CaptureConfiguration.AmazonS3SecretKey = this.txtSecretKey.Text;
                }

                // Stored as a short, the numeric value of the enum.
                installData.CaptureConfiguration.AmazonS3AuthenticationType = (short)authType;

                if (!installData.IsMultiTenancy && string.IsNullOrWhiteSpace(this.txtbucketName.Text))
                {
                    MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AMAZON_BUCKET_NAME_CONNOT_EMPTY"), ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (!installData.IsMultiTenancy)
                {
                    // The bucket name is trimmed and lowercased, then stored. The bucket lookup
                    // below compares against this stored form.
                    installData.CaptureConfiguration.AmazonS3BucketName = this.txtbucketName.Text.Trim().ToLower(CultureInfo.CurrentCulture);
                }

                if (cmbRegion.SelectedValue == null)
                {
                    MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AMAZON_REGION_INVALID"), ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // SelectedValue is the region's Code member, because PopulateRegions set
                // ValueMember to "Code". The same code is resolved into an SDK endpoint below.
                installData.CaptureConfiguration.AmazonS3RegionName = cmbRegion.SelectedValue.ToString();

                switch (authType)
                {
                    case AwsS3StorageAuthenticationType.KeyPair:
                        {
                            if (string.IsNullOrWhiteSpace(this.txtAccessKey.Text))
                            {
                                MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AMAZON_ACCESS_KEY_CONNOT_EMPTY"), ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                            if (string.IsNullOrWhiteSpace(this.txtSecretKey.Text))
                            {
                                MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AMAZON_SECRET_KEY_CONNOT_EMPTY"), ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                            try
                            {
                                RegionEndpoint bucketRegion = RegionEndpoint.GetBySystemName(cmbRegion.SelectedValue.ToString());
                                using (IAmazonS3 client = new AmazonS3Client(this.txtAccessKey.Text, this.txtSecretKey.Text, bucketRegion))
                                {
                                    // Listing buckets checks that the key pair is accepted. In
                                    // multi-tenant mode that call is the whole check, because no
                                    // bucket name is collected.
                                    ListBucketsResponse response = client.ListBuckets();

                                    if (response != null && !installData.IsMultiTenancy)
                                    {
                                        // Looks for an exact name match among the listed buckets.
                                        // If there is no match, the bucket is reported as invalid.
                                        S3Bucket bucket = response.Buckets.SingleOrDefault(item => item.BucketName == this.installData.CaptureConfiguration.AmazonS3BucketName.Trim());
                                        if (bucket == null)
                                        {
                                            System.Windows.Forms.MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AMAZON_STORAGE_INVALID_BUCKET"), ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            return false;
                                        }

                                        GetBucketLocationResponse bucketLocationResp = client.GetBucketLocation(bucket.BucketName);
                                        // S3 reports an empty location for buckets in us-east-1,
                                        // so the region comparison is done only when another
                                        // region is selected. For example, choosing eu-west-1
                                        // fails unless the bucket's location value is eu-west-1.
                                        if (installData.CaptureConfiguration.AmazonS3RegionName != RegionEndpoint.USEast1.SystemName)
                                        {
                                            if (bucketLocationResp.Location.Value != installData.CaptureConfiguration.AmazonS3RegionName)
                                            {
                                                System.Windows.Forms.MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AMAZON_STORAGE_ACCOUNT_INVALID"), ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                return false;
                                            }
                                        }
                                    }
                                }
                                return true;
                            }
                            catch (Exception)
                            {
                                // Credential, region and network exceptions all produce the same
                                // invalid account message.
                                System.Windows.Forms.MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AMAZON_STORAGE_ACCOUNT_INVALID"), ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                    case AwsS3StorageAuthenticationType.InstanceProfile:
                        try
                        {
                            RegionEndpoint bucketRegion = RegionEndpoint.GetBySystemName(cmbRegion.SelectedValue.ToString());
                            // A client built with only a region resolves credentials through the
                            // SDK's default credential lookup, so ListBuckets tests whatever
                            // identity the machine provides.
                            using (IAmazonS3 client = new AmazonS3Client(bucketRegion))
                            {
                                client.ListBuckets();
                            }
                            return true;
                        }
                        catch (Exception)
                        {
                            System.Windows.Forms.MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "AMAZON_STORAGE_ACCOUNT_INVALID"), ResourceHelper.GetText(Constants.ResourceFileName, "VALIDATE_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                }
            }
            // Reached when Amazon is not selected, or when the auth type matches neither case in
            // the switch.
            return true;
        }

        /// <summary>
        /// Clear the fields before setting the default values for the option that is checked
        /// </summary>
        private void ClearFields()
        {
            this.txtAzureConnectionString.Text = string.Empty;
            this.txtAzureContainerName.Text = string.Empty;
            this.txtAccessKey.Text = string.Empty;
            this.txtbucketName.Text = string.Empty;
            this.txtSecretKey.Text = string.Empty;
            // Resetting the auth list to index 0 fires its handler, which re-enables or disables
            // the key boxes to match.
            this.cmbAmazonAuthType.SelectedIndex = 0;
            fileGroupComboBox.SelectedValue = string.Empty;
            cmbTrainingSetsFileGroups.SelectedValue = string.Empty;
            this.rootPathTextbox.Text=string.Empty;

            installData.CaptureConfiguration.AzureBlobStorageConnectionString = string.Empty;
            installData.CaptureConfiguration.AzureBlobStorageContainerName = string.Empty;
            installData.CaptureConfiguration.AmazonS3AccessKey = string.Empty;
            installData.CaptureConfiguration.AmazonS3SecretKey = string.Empty;
            installData.CaptureConfiguration.AmazonS3BucketName = string.Empty;
            // The region list itself is not reset. IsValidAmazonS3Account rewrites this value from
            // the list on Next.
            installData.CaptureConfiguration.AmazonS3RegionName = string.Empty;
            // Resets the stored auth type to KeyPair, independent of which entry index 0 shows.
            installData.CaptureConfiguration.AmazonS3AuthenticationType = (short)AwsS3StorageAuthenticationType.KeyPair;      // Default is Key+Secret
            installData.CaptureConfiguration.FileStreamFileGroup = string.Empty;
            installData.CaptureConfiguration.TenantFileStorageRootPath = string.Empty;
            installData.CaptureConfiguration.TrainingSetsFileGroup = string.Empty;
        }

        private void PopulateRegions()
        {
            this.cmbRegion.DisplayMember = "Name";
            this.cmbRegion.ValueMember = "Code";

            // Binds the region list so each item displays its Name and yields its Code as
            // SelectedValue.
            cmbRegion.DataSource = AmazonS3Region.GetAmazonS3Regions();
        }

        private void FileStreamRbtn_CheckedChanged(object sender, EventArgs e)
        {
            ClearFields();
            this.azureGroupBox.Visible = false;
            this.amazonS3GroupBox.Visible = false;
            this.fileSystemGrpBox.Visible = true;
            this.fileSystemGrpBox.Location = new System.Drawing.Point(storageTypeGroupBox.Location.X, (storageTypeGroupBox.Location.Y + storageTypeGroupBox.Height) + 10);
            this.installData.CaptureConfiguration.CloudStorageType = BlobStorageType.FileStream.ToString();
            //populate the FileStream FileGroups
            if (!installData.IsMultiTenancy)
            {
                if (installData.DatabaseInformation != null)
                {
                    if (DBHelper.IsFileStreamEnabled(installData.DatabaseInformation.DataLayer))
                    {
                        PopulateFileStreamFileGroups("DataLayer", fileGroupComboBox);
                    }
                    if (DBHelper.IsFileStreamEnabled(installData.DatabaseInformation.Main))
                    {
                        PopulateFileStreamFileGroups("Main", cmbTrainingSetsFileGroups);
                    }
                }
            }
        }

        /// <summary>
        /// Fills a combo with the file stream file groups of the database named by the key "Main"
        /// or "DataLayer". Any other key leaves a new empty DatabaseEntity.
        /// </summary>
        private void PopulateFileStreamFileGroups(string DatabaseName, ComboBox cmbFilestorage)
        {
            DatabaseEntity dbInfo = new DatabaseEntity();
            cmbFilestorage.DisplayMember = AgilityConstants.FileGroupDropDownDisplayMember;
            cmbFilestorage.ValueMember = AgilityConstants.FileGroupDropDownValueMember;
            List<string> filstreamgroups = null;
            switch (DatabaseName)
            {
                case "Main":
                    dbInfo = installData.DatabaseInformation.Main;
                    break;
                case "DataLayer":
                    dbInfo = installData.DatabaseInformation.DataLayer;
                    break;
            }
            // Groups are listed only when the existing database is going to be overwritten and
            // already exists on the server. Otherwise the combo keeps its current contents.
            if (installData.DatabaseInformation != null && installData.DatabaseInformation.OverwriteIfExisting && DBHelper.DatabaseExists(dbInfo))
            {
                filstreamgroups = DBHelper.GetFileStreamFileGroups(dbInfo);
                if (filstreamgroups.Count > 0)
                {
                    // An empty list leaves the combo unchanged. A non-empty list is bound, and its
                    // first group is selected.
                    cmbFilestorage.DataSource = filstreamgroups;
                    cmbFilestorage.SelectedValue = cmbFilestorage.Items[0];
                }
            }
        }

        private bool IsValidFileSystemStorage()
        {
            // File system storage needs Windows authentication, taken either from the data layer's
            // security settings or from the install-wide flag. Without it, choosing this option
            // fails at the final else branch.
            if ((installData.DatabaseInformation.DataLayer != null && installData.DatabaseInformation.DataLayer.Security.WindowsAuthentication) || (installData.IsDatabaseWindowsAuthentication == true))
            {
                if (installData.IsMultiTenancy && fileSystemRB.Checked && installData.DatabaseInformation != null)
                {
                    // Multi-tenant file system storage needs file stream enabled on the
                    // DataCentreDatabase and a non-blank root path.
                    if (!DBHelper.IsFileStreamEnabled(installData.DatabaseInformation.DataCentreDatabase))
                    {
                        MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName,"FILE_STREAM_NOT_ENABLED"), ResourceHelper.GetText(Constants.ResourceFileName,"TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    if (string.IsNullOrWhiteSpace(this.rootPathTextbox.Text))
                    {
                        MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "SELECT_ROOTPATH"), ResourceHelper.GetText(Constants.ResourceFileName,"TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // Root path and file groups exclude each other: the root path is stored, and
                    // both group names are blanked.
                    installData.CaptureConfiguration.FileStreamFileGroup = string.Empty;
                    installData.CaptureConfiguration.TrainingSetsFileGroup = string.Empty;
                    installData.CaptureConfiguration.TenantFileStorageRootPath = this.rootPathTextbox.Text;
                }
                else if (fileSystemRB.Checked)
                {
                    // The single-tenant path needs both databases to exist already and to be
                    // marked for overwrite, because the file groups are read from those existing
                    // databases.
                    if (installData.DatabaseInformation.OverwriteIfExisting && DBHelper.DatabaseExists(installData.DatabaseInformation.DataLayer)
                        && DBHelper.DatabaseExists(installData.DatabaseInformation.Main))
                    {
                        bool isfsEnabledDataLayer = DBHelper.IsFileStreamEnabled(installData.DatabaseInformation.DataLayer);
                        bool isfsEnabledMain = DBHelper.IsFileStreamEnabled(installData.DatabaseInformation.Main);
                        if (!isfsEnabledDataLayer || !isfsEnabledMain)
                        {
                            MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName,"FILE_STREAM_NOT_ENABLED"), ResourceHelper.GetText(Constants.ResourceFileName,"TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        if (this.fileGroupComboBox.SelectedValue == null)
                        {
                            MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName,"SELECT_ATLEAST_ONE_FILE_GROUP"), ResourceHelper.GetText(Constants.ResourceFileName,"TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // After warning the user, the list is refilled so a group can be
                            // picked before pressing Next again.
                            PopulateFileStreamFileGroups("DataLayer", fileGroupComboBox);
                            return false;
                        }
                        if (this.cmbTrainingSetsFileGroups.SelectedValue == null)
                        {
                            MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName,"SELECT_ATLEAST_ONE_FILE_GROUP"), ResourceHelper.GetText(Constants.ResourceFileName,"TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            PopulateFileStreamFileGroups("Main", cmbTrainingSetsFileGroups);
                            return false;
                        }
                        // The file group names stored here come from SelectedValue and replace
                        // whatever the SelectedIndexChanged handlers wrote earlier.
                        installData.CaptureConfiguration.FileStreamFileGroup = fileGroupComboBox.SelectedValue.ToString();
                        installData.CaptureConfiguration.TrainingSetsFileGroup = cmbTrainingSetsFileGroups.SelectedValue.ToString();
                        installData.CaptureConfiguration.TenantFileStorageRootPath = string.Empty;
                    }
                    else
                    {
                        MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName,"FILE_STREAM_NOT_SUPPORTED"), ResourceHelper.GetText(Constants.ResourceFileName,"TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            else if (fileSystemRB.Checked)
            {
                MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName,"FILE_STREAM_NOT_SUPPORTED"), ResourceHelper.GetText(Constants.ResourceFileName,"TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Returns true when the file system option is not checked, whatever the authentication
            // mode.
            return true;
        }

        private void fileGroupComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ComboBox.SelectedText is the highlighted part of the edit box text, not the chosen
            // item. This value stands until IsValidFileSystemStorage overwrites it from
            // SelectedValue.
            installData.CaptureConfiguration.FileStreamFileGroup = fileGroupComboBox.SelectedText;
            
        }

        private void cmbTrainingSetsFileGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            installData.CaptureConfiguration.TrainingSetsFileGroup = cmbTrainingSetsFileGroups.SelectedText;
        }
        private void cmbTrainingSetsFileGroups_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key press re-reads the Main database's file groups, so the list reflects the
            // server's current state.
            PopulateFileStreamFileGroups("Main", cmbTrainingSetsFileGroups);
        }
        private void fileGroupComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            PopulateFileStreamFileGroups("DataLayer", fileGroupComboBox);
        }

        private void filegroupcb_click(object sender, EventArgs e)
        {
            // A click reloads the groups and then clears the selection. Unless the user picks an
            // item, SelectedValue stays null and IsValidFileSystemStorage rejects it.
            this.PopulateFileStreamFileGroups("DataLayer", this.fileGroupComboBox);
            this.fileGroupComboBox.SelectedItem = null;
        }
        /// <summary>
        /// Resolves the auth type the same way IsValidAmazonS3Account does. The handler runs when
        /// the list is bound, when ClearFields resets it, and when the user changes the selection.
        /// </summary>
        private void cmbAmazonAuthType_SelectedIndexChanged(object sender, EventArgs e)
        {
            AwsS3StorageAuthenticationType authType;
            if (cmbAmazonAuthType.SelectedValue is AwsS3StorageAuthenticationType)
            {
                authType = (AwsS3StorageAuthenticationType)cmbAmazonAuthType.SelectedValue;
            }
            else
            {
                authType = (AwsS3StorageAuthenticationType)cmbAmazonAuthType.SelectedIndex;
            }
            switch (authType)
            {
                case AwsS3StorageAuthenticationType.KeyPair:
                    txtAccessKey.Enabled = true;
                    txtSecretKey.Enabled = true;
                    break;
                case AwsS3StorageAuthenticationType.InstanceProfile:
                    // Instance profile auth takes no keys, so the boxes are emptied and disabled,
                    // and the user cannot enter keys that the validator would ignore.
                    txtAccessKey.Text = String.Empty;
                    txtSecretKey.Text = String.Empty;
                    txtAccessKey.Enabled = false;
                    txtSecretKey.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit Dispose call, not
            // during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls, with their text, sizes and positions loaded from the form's
        /// resource file. It sets the default option button as checked before attaching its
        /// CheckedChanged handler, so no handler runs while installData is still null.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StorageTypeSelectionPanel));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.lblBannerText = new System.Windows.Forms.Label();
            this.storageTypeGroupBox = new System.Windows.Forms.GroupBox();
            this.fileSystemRB = new System.Windows.Forms.RadioButton();
            this.sqlserverRbtn = new System.Windows.Forms.RadioButton();
            this.azureRbtn = new System.Windows.Forms.RadioButton();
            this.amazonRbtn = new System.Windows.Forms.RadioButton();
            this.amazonS3GroupBox = new System.Windows.Forms.GroupBox();
            this.cmbAmazonAuthType = new System.Windows.Forms.ComboBox();
            this.lblAuthType = new System.Windows.Forms.Label();
            this.regionLabel = new System.Windows.Forms.Label();
            this.cmbRegion = new System.Windows.Forms.ComboBox();
            this.txtbucketName = new System.Windows.Forms.TextBox();
            this.lblAmazonBucketName = new System.Windows.Forms.Label();
            this.txtSecretKey = new System.Windows.Forms.TextBox();
            this.lblAmazonSecretKey = new System.Windows.Forms.Label();
            this.txtAccessKey = new System.Windows.Forms.TextBox();
            this.lblAmazonAccessKey = new System.Windows.Forms.Label();
            this.azureGroupBox = new System.Windows.Forms.GroupBox();
            this.lblAzureConnectionString = new System.Windows.Forms.Label();
            this.txtAzureContainerName = new System.Windows.Forms.TextBox();
            this.lblAzureContainerName = new System.Windows.Forms.Label();
            this.txtAzureConnectionString = new System.Windows.Forms.TextBox();
            this.fileSystemGrpBox = new System.Windows.Forms.GroupBox();
            this.lblTrainingSetsStorage = new System.Windows.Forms.Label();
            this.cmbTrainingSetsFileGroups = new System.Windows.Forms.ComboBox();
            this.storageLabel = new System.Windows.Forms.Label();
            this.fileGroupComboBox = new System.Windows.Forms.ComboBox();
            this.rootPathTextbox = new System.Windows.Forms.TextBox();
            this.contentPanel.SuspendLayout();
            this.storageTypeGroupBox.SuspendLayout();
            this.amazonS3GroupBox.SuspendLayout();
            this.azureGroupBox.SuspendLayout();
            this.fileSystemGrpBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackColor = System.Drawing.Color.Transparent;
            this.contentPanel.Controls.Add(this.lblBannerText);
            this.contentPanel.Controls.Add(this.storageTypeGroupBox);
            this.contentPanel.Controls.Add(this.amazonS3GroupBox);
            this.contentPanel.Controls.Add(this.azureGroupBox);
            this.contentPanel.Controls.Add(this.fileSystemGrpBox);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.EnabledChanged += new System.EventHandler(this.ContentPanel_EnabledChanged);
            // 
            // lblBannerText
            // 
            this.lblBannerText.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblBannerText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.lblBannerText, "lblBannerText");
            this.lblBannerText.ForeColor = System.Drawing.Color.FromArgb(74, 84, 85);
            this.lblBannerText.Name = "lblBannerText";
            // 
            // storageTypeGroupBox
            // 
            this.storageTypeGroupBox.Controls.Add(this.fileSystemRB);
            this.storageTypeGroupBox.Controls.Add(this.sqlserverRbtn);
            this.storageTypeGroupBox.Controls.Add(this.azureRbtn);
            this.storageTypeGroupBox.Controls.Add(this.amazonRbtn);
            resources.ApplyResources(this.storageTypeGroupBox, "storageTypeGroupBox");
            this.storageTypeGroupBox.Name = "storageTypeGroupBox";
            this.storageTypeGroupBox.TabStop = false;
            // 
            // fileSystemRB
            // 
            resources.ApplyResources(this.fileSystemRB, "fileSystemRB");
            this.fileSystemRB.Name = "fileSystemRB";
            this.fileSystemRB.UseVisualStyleBackColor = true;
            this.fileSystemRB.CheckedChanged += new System.EventHandler(this.FileStreamRbtn_CheckedChanged);
            // 
            // sqlserverRbtn
            // 
            resources.ApplyResources(this.sqlserverRbtn, "sqlserverRbtn");
            this.sqlserverRbtn.Checked = true;
            this.sqlserverRbtn.Name = "sqlserverRbtn";
            this.sqlserverRbtn.TabStop = true;
            this.sqlserverRbtn.UseVisualStyleBackColor = true;
            this.sqlserverRbtn.CheckedChanged += new System.EventHandler(this.sqlserverRbtn_CheckedChanged);
            // 
            // azureRbtn
            // 
            resources.ApplyResources(this.azureRbtn, "azureRbtn");
            this.azureRbtn.Name = "azureRbtn";
            this.azureRbtn.UseVisualStyleBackColor = true;
            this.azureRbtn.CheckedChanged += new System.EventHandler(this.azureRbtn_CheckedChanged);
            // 
            // amazonRbtn
            // 
            resources.ApplyResources(this.amazonRbtn, "amazonRbtn");
            this.amazonRbtn.Name = "amazonRbtn";
            this.amazonRbtn.UseVisualStyleBackColor = true;
            this.amazonRbtn.CheckedChanged += new System.EventHandler(this.amazonRbtn_CheckedChanged);
            // 
            // amazonS3GroupBox
            // 
            this.amazonS3GroupBox.Controls.Add(this.cmbAmazonAuthType);
            this.amazonS3GroupBox.Controls.Add(this.lblAuthType);
            this.amazonS3GroupBox.Controls.Add(this.regionLabel);
            this.amazonS3GroupBox.Controls.Add(this.cmbRegion);
            this.amazonS3GroupBox.Controls.Add(this.txtbucketName);
            this.amazonS3GroupBox.Controls.Add(this.lblAmazonBucketName);
            this.amazonS3GroupBox.Controls.Add(this.txtSecretKey);
            this.amazonS3GroupBox.Controls.Add(this.lblAmazonSecretKey);
            this.amazonS3GroupBox.Controls.Add(this.txtAccessKey);
            this.amazonS3GroupBox.Controls.Add(this.lblAmazonAccessKey);
            resources.ApplyResources(this.amazonS3GroupBox, "amazonS3GroupBox");
            this.amazonS3GroupBox.Name = "amazonS3GroupBox";
            this.amazonS3GroupBox.TabStop = false;
            // 
            // cmbAmazonAuthType
            // 
            resources.ApplyResources(this.cmbAmazonAuthType, "cmbAmazonAuthType");
            this.cmbAmazonAuthType.FormattingEnabled = true;
            this.cmbAmazonAuthType.Name = "cmbAmazonAuthType";
            this.cmbAmazonAuthType.SelectedIndexChanged += new System.EventHandler(this.cmbAmazonAuthType_SelectedIndexChanged);
            // 
            // lblAuthType
            // 
            resources.ApplyResources(this.lblAuthType, "lblAuthType");
            this.lblAuthType.Name = "lblAuthType";
            // 
            // regionLabel
            // 
            resources.ApplyResources(this.regionLabel, "regionLabel");
            this.regionLabel.Name = "regionLabel";
            // 
            // cmbRegion
            // 
            resources.ApplyResources(this.cmbRegion, "cmbRegion");
            this.cmbRegion.FormattingEnabled = true;
            this.cmbRegion.Name = "cmbRegion";
            // 
            // txtbucketName
            // 
            resources.ApplyResources(this.txtbucketName, "txtbucketName");
            this.txtbucketName.Name = "txtbucketName";
            // 
            // lblAmazonBucketName
            // 
            resources.ApplyResources(this.lblAmazonBucketName, "lblAmazonBucketName");
            this.lblAmazonBucketName.Name = "lblAmazonBucketName";
            // 
            // txtSecretKey
            // 
            resources.ApplyResources(this.txtSecretKey, "txtSecretKey");
            this.txtSecretKey.Name = "txtSecretKey";
            // 
            // lblAmazonSecretKey
            // 
            resources.ApplyResources(this.lblAmazonSecretKey, "lblAmazonSecretKey");
            this.lblAmazonSecretKey.Name = "lblAmazonSecretKey";
            // 
            // txtAccessKey
            // 
            resources.ApplyResources(this.txtAccessKey, "txtAccessKey");
            this.txtAccessKey.Name = "txtAccessKey";
            // 
            // lblAmazonAccessKey
            // 
            resources.ApplyResources(this.lblAmazonAccessKey, "lblAmazonAccessKey");
            this.lblAmazonAccessKey.Name = "lblAmazonAccessKey";
            // 
            // azureGroupBox
            // 
            this.azureGroupBox.Controls.Add(this.lblAzureConnectionString);
            this.azureGroupBox.Controls.Add(this.txtAzureContainerName);
            this.azureGroupBox.Controls.Add(this.lblAzureContainerName);
            this.azureGroupBox.Controls.Add(this.txtAzureConnectionString);
            resources.ApplyResources(this.azureGroupBox, "azureGroupBox");
            this.azureGroupBox.Name = "azureGroupBox";
            this.azureGroupBox.TabStop = false;
            // 
            // lblAzureConnectionString
            // 
            resources.ApplyResources(this.lblAzureConnectionString, "lblAzureConnectionString");
            this.lblAzureConnectionString.Name = "lblAzureConnectionString";
            // 
            // txtAzureContainerName
            // 
            resources.ApplyResources(this.txtAzureContainerName, "txtAzureContainerName");
            this.txtAzureContainerName.Name = "txtAzureContainerName";
            // 
            // lblAzureContainerName
            // 
            resources.ApplyResources(this.lblAzureContainerName, "lblAzureContainerName");
            this.lblAzureContainerName.Name = "lblAzureContainerName";
            // 
            // txtAzureConnectionString
            // 
            resources.ApplyResources(this.txtAzureConnectionString, "txtAzureConnectionString");
            this.txtAzureConnectionString.Name = "txtAzureConnectionString";
            // 
            // fileSystemGrpBox
            // 
            this.fileSystemGrpBox.Controls.Add(this.lblTrainingSetsStorage);
            this.fileSystemGrpBox.Controls.Add(this.cmbTrainingSetsFileGroups);
            this.fileSystemGrpBox.Controls.Add(this.storageLabel);
            this.fileSystemGrpBox.Controls.Add(this.fileGroupComboBox);
            this.fileSystemGrpBox.Controls.Add(this.rootPathTextbox);
            resources.ApplyResources(this.fileSystemGrpBox, "fileSystemGrpBox");
            this.fileSystemGrpBox.Name = "fileSystemGrpBox";
            this.fileSystemGrpBox.TabStop = false;
            // 
            // lblTrainingSetsStorage
            // 
            resources.ApplyResources(this.lblTrainingSetsStorage, "lblTrainingSetsStorage");
            this.lblTrainingSetsStorage.Name = "lblTrainingSetsStorage";
            // 
            // cmbTrainingSetsFileGroups
            // 
            resources.ApplyResources(this.cmbTrainingSetsFileGroups, "cmbTrainingSetsFileGroups");
            this.cmbTrainingSetsFileGroups.FormattingEnabled = true;
            this.cmbTrainingSetsFileGroups.Name = "cmbTrainingSetsFileGroups";
            this.cmbTrainingSetsFileGroups.SelectedIndexChanged += new System.EventHandler(this.cmbTrainingSetsFileGroups_SelectedIndexChanged);
            this.cmbTrainingSetsFileGroups.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbTrainingSetsFileGroups_KeyDown);
            // 
            // storageLabel
            // 
            resources.ApplyResources(this.storageLabel, "storageLabel");
            this.storageLabel.Name = "storageLabel";
            // 
            // fileGroupComboBox
            // 
            resources.ApplyResources(this.fileGroupComboBox, "fileGroupComboBox");
            this.fileGroupComboBox.FormattingEnabled = true;
            this.fileGroupComboBox.Name = "fileGroupComboBox";
            this.fileGroupComboBox.SelectedIndexChanged += new System.EventHandler(this.fileGroupComboBox_SelectedIndexChanged);
            this.fileGroupComboBox.Click += new System.EventHandler(this.filegroupcb_click);
            this.fileGroupComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fileGroupComboBox_KeyDown);
            // 
            // rootPathTextbox
            // 
            resources.ApplyResources(this.rootPathTextbox, "rootPathTextbox");
            this.rootPathTextbox.Name = "rootPathTextbox";
            // 
            // StorageTypeSelectionPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentPanel);
            this.Name = "StorageTypeSelectionPanel";
            this.contentPanel.ResumeLayout(false);
            this.storageTypeGroupBox.ResumeLayout(false);
            this.storageTypeGroupBox.PerformLayout();
            this.amazonS3GroupBox.ResumeLayout(false);
            this.amazonS3GroupBox.PerformLayout();
            this.azureGroupBox.ResumeLayout(false);
            this.azureGroupBox.PerformLayout();
            this.fileSystemGrpBox.ResumeLayout(false);
            this.fileSystemGrpBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
