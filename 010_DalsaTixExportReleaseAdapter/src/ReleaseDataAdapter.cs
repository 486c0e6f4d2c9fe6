/*
 * Exposes one release document's data to COM callers: batch name, current document index and ID,
 * the image, PDF and value adapters created at construction, and a caller-supplied name-to-string
 * map for custom storage. It also decrypts strings with a fixed salt and the global security key,
 * and fetches credentials or a connection string from external secure storage through a new helper
 * on each call. CustomStorageString must be assigned before the get_/set_ accessors are used.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.Model;
using System.Security.Cryptography;
using DalsaTix.Common.Security;

namespace DalsaTix.Export.ReleaseAdapter
{
    /// <summary>
    /// No class interface is generated, so COM clients reach members only through
    /// IReleaseDataAdapter under the fixed GUID.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("00050002-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    [Serializable()]
    public class ReleaseDataAdapter : IReleaseDataAdapter
    {
        #region Constructor

        private const string Salt = "SALT_PLACEHOLDER";
        public ReleaseDataAdapter()
        {
            m_log = new DalsaTix.Export.UtilsAdapter.LogUtil();
            // The three child adapters are created once here and have private setters, so the same
            // instances serve the object's whole lifetime.
            this.ImageFiles = new DalsaTix.Export.ReleaseAdapter.ImageFilesAdapter();
            this.GaltarixPDFFiles = new DalsaTix.Export.ReleaseAdapter.PDFFilesAdapter();
            this.Values = new DalsaTix.Export.ReleaseAdapter.ValuesAdapter();
        }

        ~ReleaseDataAdapter()
        {
        }

        #endregion

        #region IComObjects Members

        public string ProgID { get; set; }

        public bool Released
        {
            // Always false, whatever the object's state.
            get { return false; }
        }
        #endregion

        #region IReleaseDataAdapter Members

        private DalsaTix.Export.UtilsAdapter.LogUtil m_log;

        private DalsaTix.Export.ReleaseSetupAdapter.IReleaseSetupDataAdapter m_oSetupData;
        public DalsaTix.Export.ReleaseSetupAdapter.IReleaseSetupDataAdapter SetupData
        {
            get { return m_oSetupData; }
            set { m_oSetupData = value; }
        }

        public int CurrentDocumentIndex { get; set; }

        public int UniqueDocumentID { get; set; }

        public string BatchName { get; set; }

        public string BatchDescription
        {
            get { return String.Empty; }
        }

        public IImageFilesAdapter ImageFiles { get; private set; }

        public IPDFFilesAdapter GaltarixPDFFiles { get; private set; }

        public IValuesAdapter Values { get; private set; }

        public Dictionary<string, string> CustomStorageString{ get; set; }

        /// <summary>
        /// Returns an empty string instead of throwing when Name is absent, but throws
        /// NullReferenceException if CustomStorageString was never assigned.
        /// </summary>
        public string get_DocumentCustomStorageString(string Name)
        {
            if (CustomStorageString.ContainsKey(Name))
                return CustomStorageString[Name];
            else
                return string.Empty;
        }

        public string decrypt(string inputString)
        {
            // The security key is read from GlobalSettings on every call, so changing it affects
            // all later decryptions.
            var securityKey = DalsaTix.Core.Model.GlobalSettings.SecurityKey;
            return PasswordEncryption.Decrypt(inputString, Salt, securityKey );
        }

        public string[] getCredentialsExternal(string usernameSecret, string passwordSecret)
        {
            RetrieveSecureStorageHelper helper = new RetrieveSecureStorageHelper();
            StringCollection storageValues = helper.GetTwoValuesFromExternalStorage(usernameSecret,passwordSecret);
            // A null result from storage is passed through as null, so callers must check before
            // indexing the array.
            if (storageValues != null)
                return storageValues.ToArray();
            return null;

        }

        public string getConnectionStringExternal(string connectionStringSecretName)
        {
            RetrieveSecureStorageHelper helper = new RetrieveSecureStorageHelper();
            return helper.GetSingleValueFromExternalStorage(connectionStringSecretName);

        }

        /// <summary>
        /// Overwrites an existing key and adds a new one, so a duplicate Name never throws.
        /// </summary>
        public void set_DocumentCustomStorageString(string Name, string pVal)
        {
            if (CustomStorageString.ContainsKey(Name))
                CustomStorageString[Name] = pVal;
            else
                CustomStorageString.Add(Name,pVal);
        }

        #endregion
    }
}
