namespace DalsaTix.Core.Model.Forms
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using System.Globalization;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Interfaces.Services;
	using DalsaTix.Common.Logging;

	/// <summary>
	/// This class stores information about a site name and its id.
	/// </summary>
	[DataContract]
	public class SiteIdentity
	{		
		private string id = string.Empty;
		private bool automaticallyPopulate = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="SiteIdentity" /> class.
		/// </summary>
		/// <param name="id">The id.</param>
		public SiteIdentity(string id)
		{
			// Field initializers still set automaticallyPopulate to true here, so an empty id can
			// later be looked up by Name.
			this.Id = id;
		}	
			
		/// <summary>
		/// Initializes a new instance of the <see cref="SiteIdentity" /> class.
		/// </summary>
		public SiteIdentity()
		{
			this.Initialize();
		}

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "SiteIdentity", Justification = "This is required for logging")]
		public string Id
		{ 
			get
			{
				// Make sure the Id is populated by querying the server with the Name for this site 
				// only if it hasn't been populated before and only once this object has been deserialized
				if (this.automaticallyPopulate)
				{
					// An id set to null or empty still triggers the lookup while
					// automaticallyPopulate is true.
					if (string.IsNullOrEmpty(this.id))
					{
						if (!string.IsNullOrEmpty(this.Name))
						{
							Logger.LogMessage("SiteIdentity.Id - get Id via automaticallyPopulate");
							using (CoreServiceChannelFactory<IFormService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory()) 
							{
								// Passing this object as the argument serializes it, and
								// OnSerializing then clears automaticallyPopulate on this
								// instance, so the lookup runs at most once even when the server
								// returns null.
								SiteIdentity tmpSiteIdentity = coreServiceChannelFactory.CreateChannel().GetSiteIdentity(GlobalSettings.SystemSessionId, this);
								if (tmpSiteIdentity != null)
								{
									// Reads the returned object's field rather than its Id
									// property, so that getter cannot start a lookup of its own.
									this.id = tmpSiteIdentity.id;
								}
							}
						}
					}
				}

				return this.id; 
			}
			set 
			{ 
				this.id = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to automatically populate the Id
		/// </summary>
		public bool AutomaticallyPopulate
		{ 
			get { return automaticallyPopulate; }
			set { automaticallyPopulate = value; }
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		///  Converts the SiteIdentity to a string
		/// </summary>
		/// <returns>The SiteIdentity as a string</returns>
		public override string ToString()
		{
			// Uses the field rather than Id so that formatting never calls the server.
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}", this.id, Name, this.AutomaticallyPopulate);
		}

		/// <summary>
		/// This is needed as a workaround to the design flaw in .NET, where if
		/// a deserialized object is missing an element or attribute that contains
		/// the backing store for a property, the backing store is NOT constructed
		/// and will have a value of NULL. 
		/// </summary>
		private void Initialize()
		{
			this.id = string.Empty;
			this.automaticallyPopulate = true;
		}

        /// <summary>
        /// Called on deserialization
        /// </summary>
        /// <param name="context">The context.</param>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			// DataContractSerializer skips constructors and field initializers, so without this a
			// member missing from the message would leave id null and automaticallyPopulate false.
			this.Initialize();
		}
			
        /// <summary>
        /// Called on serializing
        /// </summary>
        /// <param name="context">The context.</param>
		[OnSerializing]
		void OnSerializing(StreamingContext context)
		{
			// Stops further lookups on this instance once it has been sent. AutomaticallyPopulate
			// is not a data member, so a deserialized copy gets true again from Initialize.
			this.automaticallyPopulate = false;
		}
	}
}
