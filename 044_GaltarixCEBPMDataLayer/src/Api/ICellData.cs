using System;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// ICellData interface
    /// </summary>
    public interface ICellData : ICellBaseData
    {
        /// <summary>
        /// Gets or sets PageIndex. Default field value
        /// </summary>
        int PageIndex { get; set; }
        /// <summary>
        /// Gets or sets ExtractionConfident. Default field value
        /// </summary>
        bool ExtractionConfident { get; set; }
        /// <summary>
        /// Gets or sets ErrorDescription. Default field value
        /// </summary>
        string ErrorDescription { get; set; }
        /// <summary>
        /// Gets or sets Valid. Default field value
        /// </summary>
        bool Valid { get; set; }
        /// <summary>
        /// Gets or sets value indicating that documents state will not be marked with constraint violated on validate all
        /// </summary>
        bool ForcedValid { get; set; }
        /// <summary>
        /// Gets or sets DateValue. Default field value
        /// </summary>
        DateTime? DateValue { get; set; }
        /// <summary>
        /// Gets or sets DoubleValue. Default field value
        /// </summary>
        double? DoubleValue { get; set; }
        /// <summary>
        /// Gets or sets Verified. Default field value
        /// </summary>
        bool Verified { get; set; }
        /// <summary>
        /// Gets or sets the reason why value is forced valid even if it does not match constraints
        /// </summary>
        string ForcedValidDescription { get; set; }

        /// <summary>
        /// Gets the ids of the OCR words the value was read from.
        /// </summary>
        IEnumerable<int> GetOcrWordAssociations();

        /// <summary>
        /// Sets the ids of the OCR words the value was read from.
        /// </summary>
        void SetOcrWordAssociations(IEnumerable<int> wordIds);
    }
}
