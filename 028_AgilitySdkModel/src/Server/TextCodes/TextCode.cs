using Agility.Sdk.Model.Resources;
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Server.TextCodes
{
    /// <summary>
    /// Holds the details of Text Code
    /// </summary>
    [DataContract(Name = "TextCode", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TextCode: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.TextCodes.TextCode>
    {
        #region DataMembers
        /// <summary>
        /// Unique ID of the given text code
        /// </summary>
        [DataMember(Name = "UniqueID", Order = 0, IsRequired=false)]
        public string UniqueID { get; set; }

        /// <summary>
        /// ID of the given text code
        /// </summary>
        [DataMember(Name = "ID", Order = 1, IsRequired=false)]
        public string ID { get; set; }

        /// <summary>
        /// Name of the text code
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired=false)]
        public string Name { get; set; }

        /// <summary>
        /// Description of the text code
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired=false)]
        public string Description { get; set; }

        /// <summary>
        /// Localised text
        /// </summary>
        [DataMember(Name = "LocalisedText", Order = 4, IsRequired=false)]
        public string LocalisedText { get; set; }

        /// <summary>
        /// Last modified date of the text code
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired=false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Last modified user
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 6, IsRequired=false)]
        public ResourceIdentity LastModifiedUser { get; set; }

        #endregion

		/// <summary>
		/// Gets or sets the extension data object for this object
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts to the core model
		/// </summary>
		/// <returns></returns>
		public DalsaTix.Core.Model.Server.TextCodes.TextCode ConvertToCoreModel()
		{
			// All seven data members are copied; ExtensionData stays on this object.
			DalsaTix.Core.Model.Server.TextCodes.TextCode temp = new DalsaTix.Core.Model.Server.TextCodes.TextCode();
            temp.UniqueID = UniqueID;
            temp.ID = ID;
            temp.Name = Name;
            temp.Description = Description;
		    // A missing user stays null instead of being converted.
		    temp.LastModifiedUser = LastModifiedUser != null? LastModifiedUser.ConvertToCoreModel():null;
		    // LastModifiedDate is a value type, so a text code that never set it carries
		    // default(DateTime) rather than an absent value.
		    temp.LastModifiedDate = LastModifiedDate;
		    temp.LocalisedText = LocalisedText;

            return temp;
		}

		/// <summary>
		/// Converts from the core model
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.TextCodes.TextCode coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            UniqueID = coreModelObject.UniqueID;
            Description = coreModelObject.Description;
            LastModifiedDate = coreModelObject.LastModifiedDate;
            LocalisedText = coreModelObject.LocalisedText;
            ID = coreModelObject.ID;
            Name = coreModelObject.Name;
		    // A null core user leaves any existing LastModifiedUser in place rather than clearing
		    // it. A non-null one always replaces it with a new ResourceIdentity, so the previous
		    // object is not modified.
		    if (coreModelObject.LastModifiedUser != null)
		    {
                LastModifiedUser = new ResourceIdentity();
                LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
		    }
		}


    }
}
