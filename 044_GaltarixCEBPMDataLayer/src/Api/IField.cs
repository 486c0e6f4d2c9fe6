using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Data item extracted from a page.
    /// </summary>
    public interface IField : ICellData, ICellBaseData
    {
        /// <summary>
        /// Gets Id
        /// </summary>
        string Id { get; }
        /// <summary>
        /// Gets Name
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Gets IsReadOnly
        /// </summary>
        bool IsReadOnly { get; }
        /// <summary>
        /// Gets Level. Default field value
        /// </summary>
        int Level { get; }
        /// <summary>
        /// Gets Inherited
        /// </summary>
        bool Inherited { get; }
        /// <summary>
        /// Gets FieldType. Default field value
        /// </summary>
        FieldType FieldType { get; }
        /// <summary>
        /// Returns Table object, if field is a table, Null otherwise.
        /// </summary>
        ITable Table { get; }
        /// <summary>
        /// Gets or sets confidence
        /// </summary>
        double Confidence { get; set; }
        /// <summary>
        /// Gets or sets Tag
        /// </summary>
        int Tag { get; set; }
        /// <summary>
        /// Gets or sets StringTag
        /// </summary>
        string StringTag { get; set; }
        /// <summary>
        /// Gets or sets UseForStatistics. Default field value
        /// </summary>
        bool UseForStatistics { get; set; }
        /// <summary>
        /// Determines whether the field could be verified or not
        /// </summary>
        bool UseInVerification { get; }
        /// <summary>
        /// Gets the VerificationMode
        /// </summary>
        FieldVerificationMode VerificationMode { get; }
        /// <summary>
        /// Gets or sets SuppressTraining
        /// </summary>
        bool SuppressTraining { get; set; }
        /// <summary>
        /// Gets or sets TrainingNeeded
        /// </summary>
        bool TrainingNeeded { get; set; }
        /// <summary>
        /// Gets or sets ValidatedText
        /// </summary>
        string ValidatedText { get; set; }
        /// <summary>
        /// Gets or sets Dirty
        /// </summary>
        bool Dirty { get; set; }
        /// <summary>
        /// Gets Default field value
        /// </summary>
        string DefaultValue { get; }
        /// <summary>
        /// Returns collection of ocr alternatives.
        /// </summary>
        IReadOnlyCollection<IAlternative> Alternatives { get; }
        /// <summary>
        /// Original field height
        /// </summary>
        int OriginalHeight { get; set; }
        /// <summary>
        /// Original field width
        /// </summary>
        int OriginalWidth { get; set; }
        /// <summary>
        /// Original field vertical position
        /// </summary>
        int OriginalTop { get; set; }
        /// <summary>
        /// Original field horizontal position
        /// </summary>
        int OriginalLeft { get; set; }
        /// <summary>
        /// Original field page index
        /// </summary>
        int OriginalPageIndex { get; set; }
        /// <summary>
        /// Original field validity state
        /// </summary>
        bool? OriginalValid { get; set; }
        /// <summary>
        /// Original field verification state
        /// </summary>
        bool OriginalVerified { get; set; }
        /// <summary>
        /// Original field text
        /// </summary>
        string OriginalText { get; set; }
        /// <summary>
        /// True if the field is already ensured not to be broken by duplicated stable IDs
        /// </summary>
        bool Preserve { get; set; }

        /// <summary>
        /// Creates an alternative value for the field; it is kept once passed to <see cref="SetAlternatives"/>.
        /// </summary>
        IAlternative CreateAlternative();

        /// <summary>
        /// Replaces the alternative values of the field.
        /// </summary>
        void SetAlternatives(IEnumerable<IAlternative> alternatives);
    }
}
