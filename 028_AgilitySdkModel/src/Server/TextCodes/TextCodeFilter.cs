using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Server.TextCodes
{
    /// <summary>
    /// Filter to fetch Text code matching the filter criteria
    /// </summary>
    [DataContract(Name = "TextCodeFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TextCodeFilter: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.TextCodes.TextCodeFilter>
    {
        /// <summary>
        /// SearchText starts empty rather than null for filters built with new. The data contract
        /// serializer skips constructors, so a received filter without SearchText holds null.
        /// </summary>
        public TextCodeFilter()
        {
            SearchText = string.Empty;
        }

        /// <summary>
        /// Search placeholder for text code searching e.g. ".%Default%."
        /// </summary>
        [DataMember(Name = "SearchText", Order = 0, IsRequired=false)]
        public string SearchText { get; set; }

		/// <summary>
		/// Gets or sets the extension data object for this object
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts to the core model
		/// </summary>
		/// <returns></returns>
		public DalsaTix.Core.Model.Server.TextCodes.TextCodeFilter ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Server.TextCodes.TextCodeFilter temp = new DalsaTix.Core.Model.Server.TextCodes.TextCodeFilter();
            // The search text, wildcards included, is passed on unchanged; no trimming or escaping
            // happens here.
            temp.SearchText = SearchText;

			return temp;
		}

		/// <summary>
		/// Converts from the core model
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.TextCodes.TextCodeFilter coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core SearchText is copied as null, replacing the empty default.
            SearchText = coreModelObject.SearchText;
		}


    }
}
