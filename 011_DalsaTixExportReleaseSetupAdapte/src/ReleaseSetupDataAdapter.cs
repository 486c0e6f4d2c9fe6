using System;
using DalsaTix.Common;
using System.IO;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Linq;
using DalsaTix.Core.Model.SecureStorage;

using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Export.UtilsAdapter;
using DalsaTix.Core.Model;

using DalsaTix.Export.VariablesAdapter;




using DalsaTix.Common.Security;
using DalsaTix.Core.Model.Interfaces.Capture.Export;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
	/// <summary>
	/// CoClass designed to be COM instantiable. This class provides a concrete mapping
	/// from .Net code and data to the IReleaseSetupDataAdapter interface.
	/// </summary>
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("00040002-BEF2-11CF-9EB0-00AA0017B76B")]
	[ComVisible(true)]
	public class ReleaseSetupDataAdapter : IReleaseSetupDataAdapter, ISerialize
	{
		#region ctor/dtor

		/// <summary>
		/// Every encrypted property value depends on this salt and on GlobalSettings.SecurityKey.
		/// Changing either makes previously saved values undecryptable.
		/// </summary>
		private const string Salt = "SALT_PLACEHOLDER";

		private LogUtil m_log;
		
		/// <summary>
		/// Default class constructor
		/// </summary>
		public ReleaseSetupDataAdapter()
		{
			m_log = new LogUtil();
			Name = string.Empty;
			Language = System.Threading.Thread.CurrentThread.CurrentUICulture.Name; 
			// Both defaults fall on today's local date. For example, at 14:30 the start is
			// 00:00:00 and the end is 23:59:00.
			var now = DateTime.Now;
			StartTime = new DateTime(now.Year, now.Month, now.Day); 
            EndTime = new DateTime(now.Year, now.Month, now.Day, 23, 59, 00);
			Priority = 0;			
			ServicePackVersion = 0;
			ImageFilePath = string.Empty;
			ImageType = 0;
			StorageType = 0;
			ConnectString = string.Empty;
			UserName = string.Empty;
			Password = string.Empty;
			TableName = string.Empty;
			BatchClassDescription = string.Empty;
			BatchClassSupportsNonImageFiles = false;
			SkipFirstPage = false;
            RowSeparator = ";";
            TextFileEnabled = false;
            TextFilePath = string.Empty;
			IndexFields = new IndexFieldsAdapter();
			CustomProperties = new PropertiesAdapter();
            Links = new LinksAdapter();
			BatchFields = new BatchFieldsAdapter();
            New = true;
            GaltarixPDFDocClassEnabled = true;
		}

		~ReleaseSetupDataAdapter()
		{
		}

		#endregion


        #region IIndexingSetupDataAdapter Members - metadata

        public string ProgID
        {
            get;
            set;
        }

        /// <summary>
		/// Gets or sets the language parameter.
		/// </summary>
		public string Language
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the name parameter.
		/// </summary>
		public string Name
		{
			get;
			set;
		}	

		/// <summary>
		/// Gets or sets the start time parameter  (also known as the index date and time).
		/// </summary>
		public System.DateTime StartTime
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the end time parameter.
		/// </summary>
		public System.DateTime EndTime
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the priority parameter.
		/// </summary>
		public short Priority
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the service pack version parameter.
		/// </summary>
		public int ServicePackVersion
		{
			get;
			set;
		}
		
		/// <summary>
		/// Gets or sets the image file path parameter.
		/// </summary>
		public string ImageFilePath
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the image type parameter of externally processed documents.
		/// </summary>
		public int ImageType
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the storage type parameter of externally processed documents.
		/// </summary>
		public int StorageType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the external database connect string parameter used in exporting.
		/// </summary>
		public string ConnectString
		{
			get;
			set;
		}

		
		/// <summary>
		/// Gets or sets the external database user name parameter used in exporting.
		/// </summary>
		public string UserName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the external database password parameter used for exporting.
		/// </summary>
		public string Password
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the table name parameter.
		/// </summary>
		public string TableName
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the batch class ID parameter.
		/// </summary>
		public int BatchClassID
		{
			get;
			set;
		}
		
		/// <summary>
		/// Gets or sets the batch class name parameter.
		/// </summary>
		public string BatchClassName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the batch class description parameter.
		/// </summary>
		public string BatchClassDescription
		{
			get;
			set;
		}

        public bool BatchClassSupportsNonImageFiles
        {
            get;
            set;
        }

		/// <summary>
		/// Gets the external batch class ID parameter.
		/// </summary>
		public int ExternalBatchClassID
		{
			// This always mirrors BatchClassID and has no separate storage.
			get
			{
				return BatchClassID;
			}
		}
		
		/// <summary>
		/// Gets or sets the skip first page parameter.
		/// </summary>
		public bool SkipFirstPage
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the row separator parameter.
		/// </summary>
		public string RowSeparator
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the release original file names parameter.
		/// </summary>
		public bool ReleaseOriginalFileNames
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the support original file names parameter.
		/// </summary>
		public bool SupportOriginalFileNames
		{
			get;
			set;
		}


		/// <summary>
		/// Gets the document class ID parameter.
		/// </summary>
		public int DocClassID
		{
			// This always mirrors BatchClassID, just as DocClassName mirrors BatchClassName.
			get
			{
				return BatchClassID;
			}
		}
		
		/// <summary>
		/// Gets the document class name parameter.
		/// </summary>
		public string DocClassName
		{
			get
			{
				return BatchClassName;
			}
		}

		/// <summary>
		/// Gets or sets the flag indicating whether to generate text files.
		/// </summary>
		public bool TextFileEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the path where the generated text files will be stored.
		/// </summary>
		public string TextFilePath
		{
			get;
			set;
		}

        public bool GaltarixPDFDocClassEnabled
        {
            get;
            set;
        }

        public string GaltarixPDFPath
        {
            get;
            set;
        }

        #endregion

        public bool New { get; set; }

        #region IReleaseSetupDataAdapter Members - metadata

        /// <summary>
        /// Exceptions thrown by SetupDataApplied handlers are logged and then rethrown to the
        /// caller.
        /// </summary>
        public void Apply()
		{
			try
			{
				
				OnSetupDataApplied();
			}
			catch (Exception e)
            {
                m_log.LogError(0, 0, 0, e.Message, "ReleaseSetupDataAdapter", 0);
				throw;
			}
		}
		
		[XmlIgnore]
		public IPropertiesAdapter CustomProperties { get; set; }

        /// <summary>
        /// XmlSerializer cannot write interface-typed members, so this concrete wrapper is what is
        /// written to XML. The getter throws InvalidCastException if CustomProperties holds
        /// anything other than a PropertiesAdapter.
        /// </summary>
        [XmlElement("PropertiesAdapter")]

        public PropertiesAdapter ExtraProperties { get { return (PropertiesAdapter)CustomProperties; } 
            set { CustomProperties = value; } }

        [XmlIgnore]
        public ILinksAdapter Links { get; set; } 

        /// <summary>
        /// This is the concrete XML wrapper for Links. The cast fails if Links holds another
        /// ILinksAdapter type.
        /// </summary>
        [XmlElement("LinksAdapter")]
        public LinksAdapter ExtraLinks { get { return (LinksAdapter)Links; } 
            set { Links = value; } }
        
		[XmlIgnore]
		public IIndexFieldsAdapter IndexFields { get; set; }

		[XmlIgnore]
		public IBatchFieldsAdapter BatchFields { get; set; }
		#endregion

		#region IReleaseSetupDataAdapter Members - variables

		[XmlIgnore]
		public IVariableInterfaceAdapter VariableInterface { get; set; }

		#endregion

		#region event SetupDataApplied

		public event EventHandler SetupDataApplied;
		
		private void OnSetupDataApplied()
		{
			// With no subscribers, applying does nothing.
			if (SetupDataApplied != null)
			{
				SetupDataApplied(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Persist

		public string SerializeSettings()
		{
            // The saved language always comes from the current UI culture, not from the value
            // loaded earlier.
            Language = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;

			try
			{
                EncryptPropertiesAdapter(ExtraProperties);

                // The flagged custom property values are encrypted in place on the live object,
                // and the finally block turns them back into plain text even if writing fails.
                // Decryption errors are ignored there, so a value that fails to decrypt keeps its
                // encrypted text instead of masking the original exception.
                using (var ms = (MemoryStream)TextSerializer.WriteStream(GetType(), this))
				{
					return Encoding.UTF8.GetString(ms.ToArray());
				}
			}
			finally
			{
                DecryptPropertiesAdapter(ExtraProperties, true);
			}
		}

		public void DeserializeSettings(string settings)
		{
			// A null or empty string leaves every current value unchanged.
			if (string.IsNullOrEmpty(settings))
			{
				return;
			}

			using (var  ms = new MemoryStream(Encoding.UTF8.GetBytes(settings)))
			{
				var settings2 = (ReleaseSetupDataAdapter)TextDeserialize.ReadStream(GetType(),ms);

				// Copy values from settings to this
                this.ProgID = settings2.ProgID;
				this.Name = settings2.Name;
				this.Language = settings2.Language;
				this.StartTime = settings2.StartTime;
				this.EndTime = settings2.EndTime;
				this.Priority = settings2.Priority;
				this.ImageFilePath = settings2.ImageFilePath;
				this.ImageType = settings2.ImageType;
				this.StorageType = settings2.StorageType;
				this.SkipFirstPage = settings2.SkipFirstPage;
                this.UserName = settings2.UserName;
                this.Password = settings2.Password;
                this.ConnectString = settings2.ConnectString;
                this.TableName = settings2.TableName;        
                this.GaltarixPDFPath = settings2.GaltarixPDFPath;

                // Decryption failures throw here, after the fields above are already copied, so
                // the object ends up partly updated.
                DecryptPropertiesAdapter(settings2.ExtraProperties, false);

                this.ExtraProperties = settings2.ExtraProperties;
                this.ExtraLinks = settings2.ExtraLinks;

				int nProperties = this.ExtraProperties.Properties.Count;
                // This is set to true whatever the saved settings contain.
                this.GaltarixPDFDocClassEnabled = true;

                int nLinks = this.ExtraLinks.Links.Count;

				this.New = settings2.New;
			}
		}

		#region encryption/decryption

		public string decrypt(string inputString)
		{
			string securitykey = GlobalSettings.SecurityKey;

			return PasswordEncryption.Decrypt(inputString, Salt, securitykey);
		}

		public string encrypt(string inputString)
		{
			string securitykey = GlobalSettings.SecurityKey;

			return PasswordEncryption.Encrypt(inputString, Salt, securitykey);
		}

		#endregion

		#region secure storage
		public string[] getCredentialsExternal (string usernameSecret, string passwordSecret)
		{
			var ssHelper = new RetrieveSecureStorageHelper();
			StringCollection credentials = ssHelper.GetTwoValuesFromExternalStorage (usernameSecret, passwordSecret);
			// This returns null when the helper finds no values, so callers must check for null.
			return credentials != null ? credentials.ToArray () : null;
		}

		public string getConnectionStringExternal (string connectionStringSecretName)
		{
			var ssHelper = new RetrieveSecureStorageHelper();
			return ssHelper.GetSingleValueFromExternalStorage (connectionStringSecretName);
		}
		#endregion

        public void UpdateBreakLineAfterDeserialize()
        {
            // convert LF to CRLF if needed
            foreach (LinkAdapter link in this.ExtraLinks.Links.Where(p => !string.IsNullOrEmpty(p.Source)))
            {
                link.Source = link.Source.Replace("\n", "\r\n");
            }
        }

        #endregion

        #region ISerialize members

        public int ClassVersion
        {
            get { return 1; }
        }

        public void Serialize(Serializer serializer)
        {
            serializer.Write("Name", Name);
            serializer.Write("Language", Language);
            serializer.Write("StartTime", StartTime);
            serializer.Write("EndTime", EndTime);
            serializer.Write("Priority", (int)Priority);
            serializer.Write("ImageFilePath", ImageFilePath);
            serializer.Write("ImageType", ImageType);
            serializer.Write("StorageType", StorageType);
            serializer.Write("GaltarixPDFPath", GaltarixPDFPath);
            
            try
            {
                // This follows the same in-place encrypt and restore pattern as SerializeSettings,
                // so only the written copy holds encrypted values.
                EncryptPropertiesAdapter(ExtraProperties);
                serializer.Write("CustomProperties", ExtraProperties);
            }
            finally
            {
                DecryptPropertiesAdapter(ExtraProperties, true);
            }

            serializer.Write("Links", Links);
            serializer.Write("New", New);
        }

        private void EncryptPropertiesAdapter(PropertiesAdapter propertiesAdapter)
        {
            foreach (PropertyAdapter pa in propertiesAdapter.Properties)
            {
                if (pa.Encrypted)
                {
                    string encryptedPropertyAdapter = encrypt(pa.Value);

                    pa.Value = encryptedPropertyAdapter;
                }
            }
        }

        public void Deserialize(DalsaTix.Core.Model.Capture.Export.Deserialize deserializer, int classVersion)
        {
            Name = deserializer.Read<string>("Name");
            Language = deserializer.Read<string>("Language");
            StartTime = deserializer.Read<DateTime>("StartTime");
            EndTime = deserializer.Read<DateTime>("EndTime");
            // Priority is written as an int and cast back to short without a check, so
            // out-of-range values wrap; for example, 40000 becomes -25536.
            Priority = (short)deserializer.Read<int>("Priority");
            ImageFilePath = deserializer.Read<string>("ImageFilePath");
            ImageType = deserializer.Read<int>("ImageType");
            StorageType = deserializer.Read<int>("StorageType");
            GaltarixPDFPath = deserializer.Read<string>("GaltarixPDFPath");
           
            // The key names read here must match those written in Serialize.
            ExtraProperties = deserializer.Read<PropertiesAdapter>("CustomProperties");

            // Decryption errors are not ignored here, so a flagged value that cannot be decrypted
            // makes the whole read fail.
            DecryptPropertiesAdapter(ExtraProperties, false);

            Links = deserializer.Read<LinksAdapter>("Links");
            New = deserializer.Read<bool>("New");
        }

        private void DecryptPropertiesAdapter(PropertiesAdapter propertiesAdapter, bool ignoreDecryptErrors)
        {
            // Only properties flagged as Encrypted are touched, and their values are replaced in
            // place.
            foreach (PropertyAdapter pa in propertiesAdapter.Properties)
            {
                string value = pa.Value;
                var key = pa.Name;

                if (pa.Encrypted)
                {
                    try
                    {
                        value = decrypt(pa.Value);

                        pa.Value = value;
                    }
                    catch
                    {
                        // With ignoreDecryptErrors set, a value that fails to decrypt keeps its
                        // current text.
                        if (!ignoreDecryptErrors)
                        {
                            throw;
                        }
                    }
                }
            }
        }
        #endregion ISerialize members
    }
}
