using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
	/// This class holds whitelist information.
	/// </summary>
	[DataContract(Name = nameof(Whitelists), Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class Whitelists : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.Whitelists>
	{
		private StringCollection urls;
		private StringCollection connectionStrings;
		private string publicHostUrl;
		private bool allowAll;

		/// <summary>
		/// This default constructor initializes a newly created instance of Whitelists.
		/// </summary>
		public Whitelists()
		{
			this.Urls = new StringCollection();
			this.ConnectionStrings = new StringCollection();
			// AllowAll defaults to true only for instances built with this constructor. A
			// deserialized instance skips it, so a message without AllowAll yields false, and Urls
			// and ConnectionStrings may then be null.
			this.AllowAll = true;
		}

		/// <summary>
		/// This event is fired when a property changes on this instance.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// This property gets or sets the urls.
		/// </summary>
		[DataMember(Name = "Urls", Order = 1, IsRequired = false)]
		public StringCollection Urls
		{
			get
			{
				return this.urls;
			}

			set
			{
				this.urls = value;
				// PropertyChanged is raised on every set, even when the new value equals the old
				// one.
				this.OnPropertyChanged("Urls");
			}
		}

		/// <summary>
		/// This property gets or sets the connection strings.
		/// </summary>
		[DataMember(Name = "ConnectionStrings", Order = 2, IsRequired = false)]
		public StringCollection ConnectionStrings
		{
			get
			{
				return this.connectionStrings;
			}

			set
			{
				this.connectionStrings = value;
				this.OnPropertyChanged("ConnectionStrings");
			}
		}

		/// <summary>
		/// Indicates whether to allow all urls.
		/// </summary>
		[DataMember(Name = "AllowAll", Order = 3, IsRequired = false)]
		public bool AllowAll
		{
			get
			{
				return this.allowAll;
			}

			set
			{
				this.allowAll = value;
				this.OnPropertyChanged("AllowAll");
			}
		}

		/// <summary>
		/// This property gets or sets the public host url.
		/// </summary>
		[DataMember(Name = "PublicHostUrl", Order = 4, IsRequired = false)]
		public string PublicHostUrl
		{
			get
			{
				return this.publicHostUrl;
			}

			set
			{
				this.publicHostUrl = value;
				this.OnPropertyChanged("PublicHostUrl");
			}
		}

		/// <summary>
		/// This gets or sets the structure that contains the extra data.
		/// </summary>
		public ExtensionDataObject ExtensionData
		{
			get;
			set;
		}

		/// <summary>
		/// This method converts this object to its corresponding core model object.
		/// </summary>
		/// <returns>Returns the whitelists core model.</returns>
		public DalsaTix.Core.Model.Server.Whitelists ConvertToCoreModel()
		{
			var whitelist = new DalsaTix.Core.Model.Server.Whitelists();
			whitelist.AllowAll = this.AllowAll;

			// Either collection may be null on a deserialized instance and is then treated as
			// empty.
			foreach (var connectionString in this.ConnectionStrings ?? new StringCollection())
			{
				whitelist.ConnectionStrings.Add(connectionString);
			}

			foreach (var url in this.Urls ?? new StringCollection())
			{
				whitelist.Urls.Add(url);
			}

			whitelist.PublicHostUrl = this.PublicHostUrl;

			return whitelist;
		}

		/// <summary>
		/// This method converts a specified core model object to this object.
		/// </summary>
		/// <param name="coreModelObject">Specifies the whitelists core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.Whitelists coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

			this.AllowAll = coreModelObject.AllowAll;

			if (coreModelObject.ConnectionStrings != null)
			{
				// Entries are appended to the existing collections rather than replacing them.
				// They go through the collection, not the Urls or ConnectionStrings setters, so no
				// PropertyChanged is raised for them.
				foreach (string connectionString in coreModelObject.ConnectionStrings)
				{
					this.ConnectionStrings.Add(connectionString);
				}
			}

			if (coreModelObject.Urls != null)
			{
				foreach (string url  in coreModelObject.Urls)
				{
					this.Urls.Add(url);
				}
			}

			this.PublicHostUrl = coreModelObject.PublicHostUrl;
		}

		private void OnPropertyChanged(string propertyName)
		{
			// The handler is copied to a local first, so a subscriber removed between the null
			// check and the call cannot cause a null invocation.
			PropertyChangedEventHandler eventHandler = this.PropertyChanged;
			if (eventHandler != null)
			{
				var eventArgs = new PropertyChangedEventArgs(propertyName);
				eventHandler(this, eventArgs);
			}
		}
	}
}
