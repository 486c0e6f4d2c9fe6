/*
 * Identifies a category by id and name and can fill a missing id on demand. Reading Id while
 * automatic population is on, the id is empty and a name is set asks the core category service for
 * the matching identity and caches its id. The name "All" instead maps to a fixed id, and Name
 * maps that id back to "All". Serializing switches automatic population off, so writing the object
 * never calls the service.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Categories
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;

	/// <summary>
	/// Defines the identity of the category.
	/// </summary>
	[DataContract]
	[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "id", Justification = "Namespace hierarchy must match names in Interface Spec")]
	[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Namespace hierarchy must match names in Interface Spec")]
	public class CategoryIdentity
	{
		/// <summary>
		/// Not a data member; the data-contract serializer bypasses field initializers, so
		/// deserialized instances start with this false and never look up ids until it is set true.
		/// </summary>
		private bool automaticallyPopulate = true;

		private string id = string.Empty;
		private string name = string.Empty;

		/// <summary>
		/// Instantiates an empty <see cref="CategoryIdentity"/> instance,
		/// </summary>
		public CategoryIdentity()
		{
			Initialize();
		}

		/// <summary>
		/// Instantiates a <see cref="CategoryIdentity"/> instance with default content,
		/// </summary>
		public CategoryIdentity(string id, string name)
		{
            // Unlike the parameterless constructor this one skips Initialize, so Description stays
            // null.
            Id = id;
            Name = name;
		}

		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CategoryIdentity", Justification = "This is required for logging")]
		public string Id
		{
			get
			{
				if (automaticallyPopulate)
				{
					if (string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(name) && !name.Equals("All", StringComparison.OrdinalIgnoreCase))
					{
						DalsaTix.Common.Logging.Logger.LogMessage("CategoryIdentity.Id - get Id via automaticallyPopulate", DalsaTix.Common.Logging.LogCategory.Debug);
						// The factory is disposed after one call; a null reply leaves id empty, so
						// the next read queries the service again.
						using (var coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreCategoryServiceChannelFactory())
						{
							CategoryIdentity categoryIdentity = coreServiceChannelFactory.CreateChannel().GetCategoryIdentity(GlobalSettings.SystemSessionId, this);
							if (categoryIdentity != null) { id = categoryIdentity.Id; }
						}
					}
                    else if (string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(name) && name.Equals("All", StringComparison.OrdinalIgnoreCase))
                    {
                        // Assigned without any service call; the match is case-insensitive, so
                        // "all" or "ALL" gets the same id.
                        id = "DF6F07856D1D47BBB68F35901162EAD1";
                    }
				}
				return id;
			}
			set { id = value; }
		}

		public bool AutomaticallyPopulate
		{
			get { return automaticallyPopulate; }
			set { automaticallyPopulate = value; }
		}

		[DataMember]
		public string Name
		{
			get
			{
                if (string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(id) && id.Equals("DF6F07856D1D47BBB68F35901162EAD1", StringComparison.OrdinalIgnoreCase))
                {
                    name = "All";
                }
				return name;
			}
			// Names longer than 64 characters are cut to their first 64; null and empty values
			// pass through unchanged.
			set { name = CheckCategoryNameLength(value); }
		}

		[DataMember]
		public String Description { get; set; }

		public override string ToString()
		{
			// Uses the id field rather than Id, so formatting never triggers a service lookup.
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}", id, Name, AutomaticallyPopulate);
		}

		#region Private methods

		private void Initialize()
		{
			Id = string.Empty;
			Name = string.Empty;
			Description = string.Empty;
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			// Runs before the serializer reads the members, so reading Id during serialization
			// returns the stored value instead of calling the service; the flag stays off
			// afterwards.
			automaticallyPopulate = false;
		}

		private string CheckCategoryNameLength(string categoryName)
		{
			if (!string.IsNullOrEmpty(categoryName))
			{
				if (categoryName.Length > 64)
				{                    
					categoryName = categoryName.Substring(0, 64);
				}
			}
			return categoryName;
		}
		#endregion
	}
}
