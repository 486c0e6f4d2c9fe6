using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Document field model.</summary>
    [DataContract]
    public class DocumentField
    {
        /// <summary>Constructor.</summary>
        public DocumentField()
        {
            // These are the defaults for objects built in code; deserialization skips this
            // constructor and relies on the hook below.
            Initialize();
        }

        #region public

        #region [Field Properties]

        /// <summary>Field name.(Identifier)</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>Display name.</summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>Field type (Text, Table, etc.)</summary>
        [DataMember]
        public CaptureFieldType FieldType { get; set; }

        /// <summary>Field formatter identity (contains all values of formatter, if the formatter is set)</summary>
        [DataMember]
        public FormatterIdentity FormatterIdentity { get; set; }

        /// <summary>QA indicator for indicating that the content of a field must be specified.</summary>
        [DataMember]
        public bool Mandatory { get; set; }

        /// <summary>Field has a minimum length.</summary>
        [DataMember]
        public bool HasMinLength { get; set; }

        /// <summary>Field has a maximum length.</summary>
        [DataMember]
        public bool HasMaxLength { get; set; }

        /// <summary>Minimum field length.</summary>
        [DataMember]
        public short MinFieldLength { get; set; }

        /// <summary>Maximum field length.</summary>
        [DataMember]
        public short MaxFieldLength { get; set; }

        /// <summary>String of allowed characters for the field.</summary>
        [DataMember]
        public string AllowedCharacters { get; set; }

        /// <summary>String of restricted characters for the field.</summary>
        [DataMember]
        public string RestrictedCharacters { get; set; }

        /// <summary>Field is a barcode.</summary>
        [DataMember]
        public bool IsBarcode { get; set; }

        /// <summary>The field has an arbitrary amount of days before a reference date(today or other) whithin which the value of the field is considered valid.</summary>
        [DataMember]
        public bool HasDaysBeforeReference { get; set; }

        /// <summary>The amount of days before the reference date(today or other) whithin which the value of the field is considered valid.</summary>
        [DataMember]
        public int DaysBeforeReference { get; set; }

        /// <summary>The field has an arbitrary amount of days after a reference date(today or other) within which the value of the field is considered valid.</summary>
        [DataMember]
        public bool HasDaysAfterReference { get; set; }

        /// <summary>The amount of days after the reference date(today or other) within which the value of the field is considered valid.</summary>
        [DataMember]
        public int DaysAfterReference { get; set; }

        /// <summary>The reference date is identical to today.</summary>
        [DataMember]
        public bool IsReferenceToday { get; set; }

        /// <summary>Otherwise if the reference date is not today, it is whatever arbitrary date the user decides it to be.</summary>
        [DataMember]
        public DateTime? ReferenceDate { get; set; }

        /// <summary>Collection of barcode type identifiers.</summary>
        [DataMember]
        public StringCollection BarcodeTypeIds { get; set; }

        /// <summary>Collection of keywords.</summary>
        [DataMember]
        public StringCollection Keywords { get; set; }

        /// <summary>Field description.</summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>Is field AutoExtract.</summary>
        [DataMember]
        public bool IsAutoExtract { get; set; }

        /// <summary>Is field part of predefined Document Type</summary>
        [DataMember]
        public bool IsPredefinedDocumentType { get; set; }

        /// <summary>Field name in Document Locator activity</summary>
        [DataMember]
        public string PredefinedDocumentTypeLocatorSubfieldName { get; set; }

        /// <summary>Collection of columns.</summary>
        [DataMember]
        public StringCollection Columns { get; set; }

        /// <summary>This specifies that when using auto extraction, this field cannot be automatically accepted and must be manually confirmed.</summary>
        [DataMember]
        public bool RequireManualFieldConfirmation { get; set; }

        /// <summary>This indicates whether the field will always be valid, regardless of the field formatter and field validator.</summary>
        [DataMember]
        public bool AlwaysValid { get; set; }

        /// <summary>list of validators.</summary>
        [DataMember]
        public Capture.Validation.ValidatorIdentityCollection Validators { get; set; }

        #endregion

        #endregion

        #region private

        /// <summary>
        /// This is the single set of defaults, shared by the constructor and the deserialization
        /// hook so both start from the same state.
        /// </summary>
        private void Initialize()
        {
            Name = string.Empty;
            DisplayName = string.Empty;
            FieldType = CaptureFieldType.Text;
            // Null means no formatter is assigned; a set identity carries all of the formatter's
            // values.
            FormatterIdentity = null;
            Mandatory = false;
            HasMinLength = false;
            HasMaxLength = false;
            // Each length and day count is paired with a Has flag, so a zero value can only be
            // told apart from an unset limit by that flag.
            MinFieldLength = 0;
            MaxFieldLength = 0;
            AllowedCharacters = string.Empty;
            RestrictedCharacters = string.Empty;
            IsBarcode = false;
            HasDaysBeforeReference = false;
            DaysBeforeReference = 0;
            HasDaysAfterReference = false;
            DaysAfterReference = 0;
            IsReferenceToday = false;
            // ReferenceDate is null and IsReferenceToday is false, so a new field has no reference
            // date of either kind.
            ReferenceDate = null;
            // BarcodeTypeIds starts null, unlike Keywords and Columns which start empty, so
            // readers must check it for null before enumerating.
            BarcodeTypeIds = null;
            Keywords = new StringCollection();
            IsAutoExtract = false;
            IsPredefinedDocumentType = false;
            PredefinedDocumentTypeLocatorSubfieldName = string.Empty;
            Columns = new StringCollection();
            RequireManualFieldConfirmation = false;
            AlwaysValid = false;
            // Validators starts as an empty collection rather than null.
            Validators = new Capture.Validation.ValidatorIdentityCollection();
        }

        /// <summary>
        /// The data contract serializer does not run constructors. This hook runs before member
        /// values are read, so members missing from the payload keep the defaults below instead of
        /// arriving as null or zero.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
