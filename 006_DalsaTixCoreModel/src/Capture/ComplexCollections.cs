/*
 * Defines the data-contract types that carry a captured document's system properties, its
 * per-field system properties and its file-retrieval options, plus typed collections over them
 * built on BaseCollection. DocumentSystemProperties exposes its values as a RuntimeFieldCollection
 * keyed by fixed string ids, and FieldSystemProperties goes the other way, taking one value at a
 * time through SetSystemProperty keyed by the same kind of ids. Both classes reset their defaults
 * in an OnDeserializing hook, because DataContractSerializer does not run constructors, so each
 * member missing from the payload keeps those defaults instead of zero or null.
 * ClassificationResultCollection converts thin-client classification results into model
 * ClassificationResult items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class ClassificationGroupSummaryCollection : BaseCollection<ClassificationGroupSummary>
    { }

    /// <summary>
    /// CA1710 is suppressed because the type is named Actions, not ActionsCollection; the same name
    /// is set for both DataContract and XmlSerializer so either serializer produces an Actions
    /// element.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "ok as per PAD")]
    [CollectionDataContract(Name = "Actions")]
    [XmlRoot(ElementName = "Actions")]
    public class Actions : BaseCollection<Action>
    { }

    [CollectionDataContract]
    public class DocumentFieldsCollection : BaseCollection<DocumentFields>
    { }

    /// <summary>
    /// Document-level flags and identifiers; its ids can be read back as runtime fields through
    /// GetSystemPropertiesList.
    /// </summary>
    [DataContract]
    public class DocumentSystemProperties
    {
        [DataMember]
        public string InstanceId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string TypeId { get; set; }
        [DataMember]
        public string ParentId { get; set; }
        [DataMember]
        public int NoOfPages { get; set; }
        [DataMember]
        public bool Valid { get; set; }
        [DataMember]
        public string ErrorDescription { get; set; }
        [DataMember]
        public bool ReviewValid { get; set; }
        [DataMember]
        public bool ReviewForcedValid { get; set; }
        [DataMember]
        public bool Verified { get; set; }
        [DataMember]
        public bool Rejected { get; set; }
        [DataMember]
        public string RejectedReason { get; set; }
        [DataMember]
        public bool IsReadOnly { get; set; }
        [DataMember]
        public OnlineLearningOptions OnlineLearningOptions { get; set; }
        [DataMember]
        public string OnlineLearningComments { get; set; }
        [DataMember]
        public MimeType MimeType { get; set; }
        [DataMember]
        public bool ClassificationConfident { get; set; }
        [DataMember]
        public bool HasRejections { get; set; }
        [DataMember]
        public bool RejectedByFailure { get; set; }

        /// <summary>
        /// Builds one RuntimeField for every field that
        /// CaptureConfigurationConstants.GetDocumentTypeSystemFields returns, in that list's order,
        /// and copies the matching property into its Value. A field whose id matches no case is
        /// still added, with whatever Value the RuntimeField constructor leaves, so the result
        /// always has as many items as the configured list. A null list throws in the foreach.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
        public RuntimeFieldCollection GetSystemPropertiesList()
        {
            var rfc = new RuntimeFieldCollection();
            List<CaptureField> documentTypeSystemFields = CaptureConfigurationConstants.GetDocumentTypeSystemFields();
            foreach (CaptureField field in documentTypeSystemFields)
            {
                var runtimeField = new RuntimeField(field.Identity.Id);
                switch (field.Identity.Id)
                {
                    // Each case pairs a fixed id string with one property; adding a property means
                    // adding both a case here and the field to the configured list, or the value
                    // is never emitted.
                    case "F938266C4CC640FC8C289D1FE732CD3E":
                        runtimeField.Value = InstanceId;
                        break;
                    case "AC1929D2A30444979E0E2205BCC5F533":
                        runtimeField.Value = Name;
                        break;
                    case "0AFBFAD4D6C74C9BBD809DFD6AB799AF":
                        runtimeField.Value = TypeId;
                        break;
                    case "F54574DE15514CD58572E40F8BEA6FE2":
                        runtimeField.Value = ParentId;
                        break;
                    case "2B4DDB6410E44F7DA94139788CDAECB4":
                        // Value is object, so value types such as this int and the bools below are
                        // boxed.
                        runtimeField.Value = NoOfPages;
                        break;
                    case "5B83535412F142669762C8C08CFE690F":
                        runtimeField.Value = Valid;
                        break;
                    case "D0D4F7EB416C4E91BD8A10FC805D5390":
                        runtimeField.Value = ErrorDescription;
                        break;
                    case "D735014F88744E3899D6AB8EAA84634A":
                        runtimeField.Value = ReviewValid;
                        break;
                    case "D03C74648AA54281B6DC8891BA8BAB13":
                        runtimeField.Value = ReviewForcedValid;
                        break;
                    case "037EE38EF08F48B485DD62F0214E5C34":
                        runtimeField.Value = Verified;
                        break;
                    case "A6E9047F80954F12A9F17896705012C3":
                        runtimeField.Value = Rejected;
                        break;
                    case "A852B51DCC6A47E68146B5DA8C56BD6E":
                        runtimeField.Value = RejectedReason;
                        break;
                    case "9DE528380F6C4B5FBDB0825A2A3BC683":
                        runtimeField.Value = IsReadOnly;
                        break;
                    case "DD30500FCB0C467193110FB8631ECAB2":
                        // The enum is stored as its numeric value cast to short, not as the enum
                        // type, so readers must cast back from short.
                        runtimeField.Value = (short)OnlineLearningOptions;
                        break;
                    case "66A8E1BB50B94C829C9016A5D34BB608":
                        runtimeField.Value = OnlineLearningComments;
                        break;
                    case "7D7F45CFFD4147298DDE9651686B5E34":
                        // MimeType is likewise stored as a short, matching the
                        // OnlineLearningOptions case.
                        runtimeField.Value = (short)MimeType;
                        break;
                    case "CBF5FD7FF3364B7AB575EC7654E15CD4":
                        runtimeField.Value = ClassificationConfident;
                        break;
                    case "A26F4EB254824DBFB181B698AAE15605":
                        runtimeField.Value = HasRejections;
                        break;
                    case "E98B7081499C4DF1A3CD89288FEF376B":
                        runtimeField.Value = RejectedByFailure;
                        break;
                }
                rfc.Add(runtimeField);
            }
            return rfc;
        }

        /// <summary>
        /// Sets defaults: all four status flags true, Rejected, IsReadOnly and ReviewForcedValid
        /// false, MimeType Tiff and the id and text strings empty. Name, NoOfPages,
        /// OnlineLearningOptions, HasRejections and RejectedByFailure are not touched and keep
        /// their CLR defaults (null, 0, false). It is protected, so a derived type can call it too.
        /// </summary>
        protected void Initialize()
        {
            Verified = true;
            ReviewValid = true;
            ClassificationConfident = true;
            Valid = true;
            Rejected = false;
            IsReadOnly = false;
            ReviewForcedValid = false;
            MimeType = MimeType.Tiff;
            InstanceId = string.Empty;
            TypeId = string.Empty;
            ParentId = string.Empty;
            OnlineLearningComments = string.Empty;
            ErrorDescription = string.Empty;
            RejectedReason = string.Empty;
        }

        /// <summary>
        /// Runs before DataContractSerializer fills members, so each member that is present in the
        /// payload overwrites these defaults and each absent one keeps them; for example a payload
        /// without Verified yields Verified true, not false.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    [CollectionDataContract]
    public class ClassificationResultCollection : BaseCollection<ClassificationResult>
    {
        public ClassificationResultCollection()
        { }

        /// <summary>
        /// Wraps each thin-client result in a model ClassificationResult through
        /// PopulateClassificationResults; a null sequence gives an empty collection.
        /// </summary>
        public ClassificationResultCollection(IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.ClassificationResult> classificationResultsCollection)
        {
            PopulateClassificationResults(classificationResultsCollection);
        }

        /// <summary>
        /// A null sequence is skipped and nothing is added. Nothing here clears existing items, so
        /// calling this again adds to what the collection already holds. The Select is lazy and is
        /// only enumerated when AddRange walks it, one new ClassificationResult per source item.
        /// </summary>
        public void PopulateClassificationResults(IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.ClassificationResult> classificationResultsCollection)
        {
            if (classificationResultsCollection is not null)
            {
                AddRange(classificationResultsCollection.Select(thinClientResult => new ClassificationResult(thinClientResult)));
            }
        }
    }

    [CollectionDataContract]
    public class FieldPropertiesCollection : BaseCollection<FieldProperties> { }

    public class FieldPropertiesIdentity
    {
        /// <summary>
        /// Both members start as new empty instances, so code built through this constructor can
        /// add system property identities without a null check.
        /// </summary>
        public FieldPropertiesIdentity()
        {
            Identity = new RuntimeFieldIdentity();
            SystemProperties = new FieldSystemPropertyIdentityCollection();
        }

        [DataMember]
        public RuntimeFieldIdentity Identity { get; set; }
        [DataMember]
        public FieldSystemPropertyIdentityCollection SystemProperties { get; set; }
    }

    [CollectionDataContract]
    public class FieldPropertiesIdentityCollection : BaseCollection<FieldPropertiesIdentity>
    { }


    /// <summary>
    /// Per-field status, confidence, location and alternatives; values arrive one at a time through
    /// SetSystemProperty keyed by string ids.
    /// </summary>
    [DataContract]
    public class FieldSystemProperties
    {
        [DataMember]
        public bool Valid { get; set; }
        [DataMember]
        public string ErrorDescription { get; set; }
        [DataMember]
        public bool ReviewForcedValid { get; set; }
        [DataMember]
        public bool Verified { get; set; }
        [DataMember]
        public double Confidence { get; set; }
        [DataMember]
        public string ReviewForcedValidDescription { get; set; }
        [DataMember]
        public bool ExtractionConfident { get; set; }
        /// <summary>
        /// The location members are optional in the contract, so payloads without them still
        /// deserialize and leave them at zero.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Left { get; set; }
        [DataMember(IsRequired = false)]
        public int Top { get; set; }
        [DataMember(IsRequired = false)]
        public int Width { get; set; }
        [DataMember(IsRequired = false)]
        public int Height { get; set; }
        [DataMember(IsRequired = false)]
        public int PageIndex { get; set; }
        [DataMember(IsRequired = false)]
        public FieldAlternativeCollection DocumentFieldAlternatives { get; set; }

        /// <summary>
        /// Returns a new list on each call, so callers may change it freely. It holds 13 ids; of
        /// these, SetSystemProperty handles all but AC1929D2A30444979E0E2205BCC5F533 and
        /// 0B8889DC16EA4F32AFFED1A48E49A720, which fall to its default case and are ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "a static method is appropriate")]
        public static List<string> GetFieldSystemFieldIds()
        {
            return new List<string>(){
                                    "D0D4F7EB416C4E91BD8A10FC805D5390",
                                    "079B5DD225E94E1FA058999481DE8023",
                                    "384FA246ECF1459AADB808396B01E9A7",
                                    "524C9361F40F47B299F0C2D02AE388DC",
                                    "5B83535412F142669762C8C08CFE690F",
                                    "037EE38EF08F48B485DD62F0214E5C34",
                                    "AC1929D2A30444979E0E2205BCC5F533",
                                    "41BDC0FFE6B84814813567D39A06D883",
                                    "9B3664814F774B37A0E8BA94288EFF4C",
                                    "BC0BFE7CE83D448D86EF1EBB1308415E",
                                    "57491C9612194E639DBF85ECD794ECB2",
                                    "0D5434EA13E643D19E84881202A74271",
                                    "0B8889DC16EA4F32AFFED1A48E49A720"
            };
        }

        /// <summary>
        /// The table-cell list is the field list minus two ids: 079B5DD225E94E1FA058999481DE8023,
        /// which SetSystemProperty maps to Confidence, and AC1929D2A30444979E0E2205BCC5F533, so
        /// table cells come to 11 ids. It is also a fresh list per call.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "a static method is appropriate")]
        public static List<string> GetTableCellFieldSystemFieldIds()
        {
            return new List<string>(){
                                    "D0D4F7EB416C4E91BD8A10FC805D5390",
                                    "384FA246ECF1459AADB808396B01E9A7",
                                    "524C9361F40F47B299F0C2D02AE388DC",
                                    "5B83535412F142669762C8C08CFE690F",
                                    "037EE38EF08F48B485DD62F0214E5C34",
                                    "41BDC0FFE6B84814813567D39A06D883",
                                    "9B3664814F774B37A0E8BA94288EFF4C",
                                    "BC0BFE7CE83D448D86EF1EBB1308415E",
                                    "57491C9612194E639DBF85ECD794ECB2",
                                    "0D5434EA13E643D19E84881202A74271",
                                    "0B8889DC16EA4F32AFFED1A48E49A720"
            };
        }

        /// <summary>
        /// Converts value with invariant culture and stores it in the property matched by id; an
        /// unknown id is a no-op. A null value gives an empty string, false or 0 from the Convert
        /// calls; a value that cannot be converted throws, for example the string "abc" for a bool
        /// id throws FormatException. As an example, the string "0.75" for the Confidence id gives
        /// 0.75 whatever the thread culture.
        /// </summary>
        public void SetSystemProperty(string id, object value)
        {
            switch (id)
            {
                // These first ids are the same strings that DocumentSystemProperties uses for
                // ErrorDescription, Valid and Verified, so document and field levels share ids for
                // the same concepts.
                case "D0D4F7EB416C4E91BD8A10FC805D5390":
                    ErrorDescription = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "079B5DD225E94E1FA058999481DE8023":
                    Confidence = System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "384FA246ECF1459AADB808396B01E9A7":
                    ExtractionConfident = System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "524C9361F40F47B299F0C2D02AE388DC":
                    ReviewForcedValid = System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "5B83535412F142669762C8C08CFE690F":
                    Valid = System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "037EE38EF08F48B485DD62F0214E5C34":
                    Verified = System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                // The ids for ReviewForcedValidDescription and for the alternatives are handled
                // here but appear in neither list above.
                case "7C873B47BBD14B4EA4D63FAE3236808F":
                    ReviewForcedValidDescription = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "41BDC0FFE6B84814813567D39A06D883":
                    // Convert.ToInt32 rounds a floating-point value to the nearest even integer,
                    // so 2.5 becomes 2 and 3.5 becomes 4, while a string such as "3.5" throws
                    // FormatException.
                    PageIndex = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "9B3664814F774B37A0E8BA94288EFF4C":
                    Left = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "BC0BFE7CE83D448D86EF1EBB1308415E":
                    Top = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "57491C9612194E639DBF85ECD794ECB2":
                    Width = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "0D5434EA13E643D19E84881202A74271":
                    Height = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "AAF0519036A8409E8C7A7FD120C5A56E":
                    // The exact-type check means null, a derived collection type or any other type
                    // is ignored and leaves DocumentFieldAlternatives unchanged instead of
                    // throwing.
                    if (value != null && value.GetType() == typeof(FieldAlternativeCollection))
                    {
                        DocumentFieldAlternatives = value as FieldAlternativeCollection;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Defaults the confidence-related flags and Verified and Valid to true, Confidence to
        /// 100.0 and the description strings to empty. Location members and
        /// DocumentFieldAlternatives are not set and stay at 0 and null.
        /// </summary>
        protected void Initialize()
        {
            ExtractionConfident = true;
            Verified = true;
            Valid = true;
            ReviewForcedValid = false;
            Confidence = 100.0;
            ErrorDescription = string.Empty;
            ReviewForcedValidDescription = string.Empty;
        }

        /// <summary>
        /// Applies the defaults before deserialization fills members, because the serializer
        /// creates the object without calling a constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }



    [DataContract]
    public class FieldSystemProperty
    {
        /// <summary>
        /// Starts with an empty identity so GetId does not fail on a default-constructed item.
        /// </summary>
        public FieldSystemProperty()
        {
            SystemFieldIdentity = new FieldSystemPropertyIdentity();
        }

        /// <summary>
        /// The identity is stored as passed, so a null here makes a later GetId throw
        /// NullReferenceException.
        /// </summary>
        public FieldSystemProperty(FieldSystemPropertyIdentity runtimeFieldIdentity, object value)
        {
            SystemFieldIdentity = runtimeFieldIdentity;
            Value = value;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "As required.")]
        public FieldSystemProperty(string fieldId, object value = null)
        {
            SystemFieldIdentity = new FieldSystemPropertyIdentity { Id = fieldId };
            Value = value;
        }

        [DataMember]
        public FieldSystemPropertyIdentity SystemFieldIdentity { get; set; }
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Reads the id from SystemFieldIdentity and never checks it for null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "As Required")]
        public string GetId()
        {
            return SystemFieldIdentity.Id;
        }

        /// <summary>
        /// Returns an empty string for a null Value so callers can concatenate without a null
        /// check.
        /// </summary>
        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }

    [CollectionDataContract]
    public class FieldSystemPropertyCollection : BaseCollection<FieldSystemProperty>
    {
    }

    [CollectionDataContract]
    public class FieldSystemPropertyIdentityCollection : BaseCollection<FieldSystemPropertyIdentity>
    {
        /// <summary>
        /// Joins every item as " FieldSystemPropertyIdentity [i]:-text", with i counting from 0 and
        /// the text taken from Convert.ToString of the item. For two items "a" and "b" the result
        /// is " FieldSystemPropertyIdentity [0]:-a FieldSystemPropertyIdentity [1]:-b", and an
        /// empty collection gives an empty string.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString", Justification = "ok")]
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = 0;
            foreach (var fsp in this)
            {
                // The index is added to the format string itself; an int has only digits and no
                // braces, so it cannot clash with the {0} placeholder.
                sb.AppendFormat(
                    System.Globalization.CultureInfo.InvariantCulture,
                    " FieldSystemPropertyIdentity [" + i.ToString() + "]:-{0}",
                    System.Convert.ToString(fsp, System.Globalization.CultureInfo.InvariantCulture));
                i++;
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Options passed when asking for a document's file content, covering page range, page
    /// combination, TIFF compression, export formats and annotations.
    /// </summary>
    [DataContract]
    public class FileRetrievingOptions
    {
        [DataMember]
        public string FileType { get; set; }

        /// <summary>
        /// The -1 initializer applies only when the object is constructed in code;
        /// DataContractSerializer skips initializers, so a payload without StartPageIndex
        /// deserializes it as 0.
        /// </summary>
        [DataMember]
        public int StartPageIndex { get; set; } = -1;

        [DataMember]
        public bool CombinePages { get; set; }

        [DataMember]
        public bool SkipFirstPage { get; set; }

        [DataMember]
        public TiffCompressionType TiffCompressionOption { get; set; }

        [DataMember]
        public DocumentExportFormats ExportFormats { get; set; }

        [DataMember]
        public IncludeAnnotationOption IncludeAnnotations { get; set; }

        /// <summary>
        /// No default is set here, so PageCount is 0 unless the caller or the payload sets it.
        /// </summary>
        [DataMember]
        public int PageCount { get; set; }
    }
}
