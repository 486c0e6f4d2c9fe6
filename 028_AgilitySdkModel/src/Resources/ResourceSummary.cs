namespace Agility.Sdk.Model.Resources
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Categories;
    using Server = DalsaTix;

    /// <summary>
    /// Resource Summary Object
    /// </summary>
    /// <remarks>
    /// This object is used to hold key information about a resource.
    /// </remarks>
    [DataContract(Name = "ResourceSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ResourceSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceSummary>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceSummary"/> class.
		/// </summary>
		public ResourceSummary()
		{
            // Deserialization skips this constructor, so Identity and Category are null when their
            // elements are absent. ConvertToCoreModel dereferences both without a check.
            this.Identity = new ResourceIdentity();
            this.Category = new CategoryIdentity();
		}

		/// <summary>
		/// Gets or sets the resource identifier.
		/// </summary>
		/// <value>The identifier.</value>
		[DataMember(Name = "Identity", Order = 1, IsRequired = false)]
		public ResourceIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets the category identifier.
		/// </summary>
		/// <value>The category identifier.</value>
		[DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

		/// <summary>
		/// Gets or sets the security level.
		/// </summary>
		/// <value>The security level.</value>
		[DataMember(Name = "SecurityLevel", Order = 3, IsRequired = false)]
		public int SecurityLevel { get; set; }

		/// <summary>
		/// Gets or sets the skill level max.
		/// </summary>
		/// <value>The skill level max.</value>
		[DataMember(Name = "SkillLevelMax", Order = 4, IsRequired = false)]
		public int SkillLevelMax { get; set; }

		/// <summary>
		/// Gets or sets the skill level min.
		/// </summary>
		/// <value>The skill level min.</value>
		[DataMember(Name = "SkillLevelMin", Order = 5, IsRequired = false)]
		public int SkillLevelMin { get; set; }

		/// <summary>
		/// Gets or sets the supervisor identifier.
		/// </summary>
		/// <value>The supervisor identifier.</value>
        [DataMember(Name = "UserId", Order = 6, IsRequired = false)]
		public string UserId { get; set; }

		/// <summary>
		/// Gets or sets the image Uri.
		/// </summary>
		/// <value>The image uri.</value>
		[XmlIgnore]
		[DataMember(Name = "ResourceImageUrl", Order = 7, IsRequired = false)]
		public System.Uri ResourceImageUrl { get; set; }

        /// <summary>
        /// DataContractSerializer writes members by Order and then by name within one Order.
        /// EmailAddress and ProfilePictureName (both 9) go out after ManagerialLevel (8), in that
        /// name order. Renaming or renumbering any of these changes the wire layout.
        /// </summary>
        [DataMember(Name = "EmailAddress", Order = 9, IsRequired = false)]
        public string EmailAddress { get; set; }

        [DataMember(Name = "ManagerialLevel", Order = 8, IsRequired = false)]
        public short ManagerialLevel { get; set; }

        [DataMember(Name = "ProfilePictureName", Order = 9, IsRequired = false)]
        public string ProfilePictureName { get; set; }

        [DataMember(Name = "NoteCount", Order = 10, IsRequired = false)]
        public int NoteCount { get; set; }

		/// <summary>
		/// Gets or sets the image URL.
		/// </summary>
		/// <value>The image URL.</value>
		[SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is required")]
		public string ImageUrl
		{
			// This is a string view of ResourceImageUrl for XmlSerializer, which cannot handle
			// System.Uri because Uri has no parameterless constructor. That is why
			// ResourceImageUrl carries XmlIgnore.
			get
			{
				if (this.ResourceImageUrl != null)
				{
					return this.ResourceImageUrl.ToString();
				}

				return null;
			}

			set 
			{ 
				// A null value leaves the current URL untouched, so ImageUrl cannot clear it.
				// Setting ResourceImageUrl to null does.
				if(value != null) 
				{
					// This throws UriFormatException for a string that is not a valid absolute
					// URI, such as "images/a.png".
					this.ResourceImageUrl = new Uri(value);
				}
			}
		}
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>ResourceSummary.</returns>
		public DalsaTix.Core.Model.Resources.ResourceSummary ConvertToCoreModel()
		{
            // Identity and Category are converted into new core objects. URLs and strings are
            // passed by reference.
            return new DalsaTix.Core.Model.Resources.ResourceSummary
                       {
                           Identity = this.Identity.ConvertToCoreModel(),
                           Category = this.Category.ConvertToCoreModel(),
                           SecurityLevel = this.SecurityLevel,
                           SkillLevelMax = this.SkillLevelMax,
                           SkillLevelMin = this.SkillLevelMin,
                           UserId = this.UserId,
                           ResourceImageUrl = this.ResourceImageUrl,
                           EmailAddress = this.EmailAddress,
                           ManagerialLevel = this.ManagerialLevel,
                           ProfilePictureName = this.ProfilePictureName,
                           NoteCount = this.NoteCount
                       };
		}

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceSummary coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Identity and Category are filled in place, so both must be non-null here.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Category.ConvertFromCoreModel(coreModelObject.Category);
            this.SecurityLevel = coreModelObject.SecurityLevel;
            this.SkillLevelMax = coreModelObject.SkillLevelMax;
            this.SkillLevelMin = coreModelObject.SkillLevelMin;
            this.UserId = coreModelObject.UserId;
            this.ResourceImageUrl = coreModelObject.ResourceImageUrl;
            this.EmailAddress = coreModelObject.EmailAddress;
            this.ManagerialLevel = coreModelObject.ManagerialLevel;
            this.ProfilePictureName = coreModelObject.ProfilePictureName;
            this.NoteCount = coreModelObject.NoteCount;
        }
	}
}
