using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
	/// This class holds a collection of LocalisedString objects.
	/// </summary>
	[DataContract(Name = nameof(TranslatedStrings), Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TranslatedStrings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.TranslatedStrings>
	{
		/// <summary>
		/// This default constructor initializes a newly created instance of
		/// this class.
		/// </summary>
		public TranslatedStrings()
		{
		}

		/// <summary>
		/// This returns or sets the localised strings.
		/// </summary>
		[DataMember(Name = "LocalisedStrings", Order = 0, IsRequired = false)]
		public LocalisedStringCollection LocalisedStrings
		{
			get;
			set;
		}

		/// <summary>
		/// This returns or sets the status for the generated strings.
		/// </summary>
		[DataMember(Name = "Status", Order = 1, IsRequired = false)]
		public short Status
		{
			get;
			set;
		}

		/// <summary>
		/// This returns or sets the error message for a failed translation.
		/// </summary>
		[DataMember(Name = "ErrorMessage", Order = 2, IsRequired = false)]
		public string ErrorMessage
		{
			get;
			set;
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
		/// <returns>Returns the translated strings core model.</returns>
		public DalsaTix.Core.Model.Server.TranslatedStrings ConvertToCoreModel()
		{
			var coreTranslatedString = new DalsaTix.Core.Model.Server.TranslatedStrings();

			if (this.LocalisedStrings != null)
			{
				// Entries are added to the collection the new core object already exposes. When
				// LocalisedStrings is null, nothing is added.
				foreach (var localisedString in this.LocalisedStrings.ConvertToCoreModel())
				{
					coreTranslatedString.LocalisedStrings.Add(localisedString);
				}
			}
			
			// Status travels as its numeric value. The cast maps the short to GeneratedItemStatus
			// without checking that it is a defined member, and the reverse cast is used in
			// ConvertFromCoreModel.
			coreTranslatedString.Status = (GeneratedItemStatus) this.Status;
			coreTranslatedString.ErrorMessage = this.ErrorMessage;

			return coreTranslatedString;
		}

		/// <summary>
		/// This method converts a specified core model object to this object.
		/// </summary>
		/// <param name="coreModelObject">Specifies the translated strings core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.TranslatedStrings coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

			// LocalisedStrings is always replaced with a new collection. After conversion it is
			// empty rather than null even when the core model has none, and earlier entries are
			// dropped.
			this.LocalisedStrings = new LocalisedStringCollection();
			if (coreModelObject.LocalisedStrings != null)
			{
				this.LocalisedStrings.ConvertFromCoreModel(coreModelObject.LocalisedStrings);
			}

			// ErrorMessage is copied whatever the status.
			this.ErrorMessage = coreModelObject.ErrorMessage;
			this.Status = (short)coreModelObject.Status;
		}
	}
}
