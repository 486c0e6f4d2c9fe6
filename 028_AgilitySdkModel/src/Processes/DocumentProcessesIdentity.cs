/*
 * Carries document export settings across the service boundary as a data contract and maps them to
 * and from the matching core model type. The client fills the header, footer, title, image and
 * path strings, the process collection and three numeric codes, then ConvertToCoreModel builds a
 * fresh core object. ConvertFromCoreModel goes the other way, overwriting this instance in place.
 * The three short fields travel as plain numbers and become core enumerations only during
 * conversion.
 */
namespace Agility.Sdk.Model.Processes
{
    #region NameSpaces

    using Agility.Common.Validation;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    #endregion
    /// <summary>
    /// The contract name and namespace fix the element names on the wire, so changing either stops
    /// existing callers from matching this type. IExtensibleDataObject lets members this version
    /// does not know survive a round trip through ExtensionData.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DocumentProcessesIdentity")]
    public class DocumentProcessesIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.DocumentProcessesIdentity>
    {
        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DocumentProcessesIdentity()
        {
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// With IsRequired false on every member, an element missing from the message leaves the
        /// default here: false, null or 0. Order fixes the sequence in which members are written,
        /// from 1 to 18.
        /// </summary>
        [DataMember(Name = "OutputProcessImages", Order = 1, IsRequired = false)]
        public bool OutputProcessImages { get; set; }


        /// <summary>
        /// The wire name spells URL in capitals while the property uses Url. The value is kept as a
        /// string, so no URI parsing happens on deserialisation.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Predefined Names or values")]
        [DataMember(Name = "LeftHeaderImageURL", Order = 2, IsRequired = false)]
        public string LeftHeaderImageUrl { get; set; }

        /// <summary>
        /// Left header text for the output document
        /// </summary>
        [DataMember(Name = "LeftHeaderText", Order = 3, IsRequired = false)]
        public string LeftHeaderText { get; set; }

        /// <summary>
        /// Copied unchanged to the core RightHeaderImageURL, inside the object initializer.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Predefined Names or values")]
        [DataMember(Name = "RightHeaderImageURL", Order = 4, IsRequired = false)]
        public string RightHeaderImageUrl { get; set; }

        /// <summary>
        /// Right header text for the output document
        /// </summary>
        [DataMember(Name = "RightHeaderText", Order = 5, IsRequired = false)]
        public string RightHeaderText { get; set; }

        /// <summary>
        /// Copied to the core LeftFooterImageURL after the process collection has been handled.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Predefined Names or values")]
        [DataMember(Name = "LeftFooterImageURL", Order = 6, IsRequired = false)]
        public string LeftFooterImageUrl { get; set; }

        /// <summary>
        /// Left footer text for the output document
        /// </summary>
        [DataMember(Name = "LeftFooterText", Order = 7, IsRequired = false)]
        public string LeftFooterText { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Predefined Names or values")]
        [DataMember(Name = "RightFooterImageURL", Order = 8, IsRequired = false)]
        public string RightFooterImageUrl { get; set; }

        /// <summary>
        /// Carried like the other footer text, with no validation or trimming.
        /// </summary>
        [DataMember(Name = "RightFooterText", Order = 9, IsRequired = false)]
        public string RightFooterText { get; set; }


        /// <summary>
        /// Title of the document
        /// </summary>
        [DataMember(Name = "DocumentTitle", Order = 10, IsRequired = false)]
        public string DocumentTitle { get; set; }

        /// <summary>
        /// Associated details about the document
        /// </summary>
        [DataMember(Name = "AuthorDetails", Order = 11, IsRequired = false)]
        public string AuthorDetails { get; set; }

        /// <summary>
        /// Maps to the core LogoImageURL with no check on its format.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Predefined Names or values")]
        [DataMember(Name = "LogoImageURL", Order = 12, IsRequired = false)]
        public string LogoImageUrl { get; set; }

        /// <summary>
        /// Additional Details.
        /// </summary>
        [DataMember(Name = "MoreDetails", Order = 13, IsRequired = false)]
        public string MoreDetails { get; set; }

        /// <summary>
        /// Document Path
        /// </summary>
        [DataMember(Name = "DocPath", Order = 14, IsRequired = false)]
        public string DocPath { get; set; }

        /// <summary>
        /// Collection of ProcessIdentity objects
        /// </summary>
        [DataMember(Name = "Processes", Order = 15, IsRequired = false)]
        public ProcessIdentityCollection Processes { get; set; }

        /// <summary>
        /// Format of the output document
        /// </summary>
        [DataMember(Name = "OutputFormat", Order = 16, IsRequired = false)]
        public short OutputFormat { get; set; }

        /// <summary>
        /// Sets the content in the exported file
        /// </summary>
        [DataMember(Name = "AssociatedDataToDocument", Order = 17, IsRequired = false)]
        public short AssociatedDataToDocument { get; set; }

        /// <summary>
        /// Holds the numeric value of the core ProcessDataToDocument enumeration; conversion casts
        /// it without checking it against the defined members.
        /// </summary>
        [DataMember(Name = "DataToDocument", Order = 18, IsRequired = false)]
        public short DataToDocument { get; set; }

        #endregion Properties

        /// <summary>
        /// Gets or sets an <see cref="ExtensionDataObject"/> that contains data that is not recognized as belonging to the data contract.
        /// </summary>
        /// <value>An <see cref="ExtensionDataObject"/> that contains data that is not recognized as belonging to the data contract.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<SdkType> Members

        /// <summary>
        /// Converts the object to the Server Core.Model equivalent.
        /// </summary>
        /// <returns>
        /// Equivalent DocumentProcessesIdentity Core.Model object.
        /// </returns>
        public DalsaTix.Core.Model.Processes.DocumentProcessesIdentity ConvertToCoreModel()
        {
            // Enum casts in C# do not validate, so an OutputFormat of 7 becomes
            // (ProcessDocumentOutputFormat)7 even if no member has that value.
            var identity = new DalsaTix.Core.Model.Processes.DocumentProcessesIdentity
            {
                AssociatedDataToDocument = (AssociatedProcessDataToDocument)AssociatedDataToDocument,
                DataToDocument = (DalsaTix.Core.Model.Enumerations.ProcessDataToDocument)DataToDocument, 
                OutputFormat = (ProcessDocumentOutputFormat)OutputFormat, 
                RightHeaderText = RightHeaderText, RightHeaderImageURL = RightHeaderImageUrl, 
                RightFooterText = RightFooterText, RightFooterImageURL = RightFooterImageUrl
            };
            // When no collection was sent, the core object's Processes is left as the core
            // constructor set it.
            if (Processes != null)
            {
                // The items are written into the core object's existing Processes collection
                // rather than assigning a new one. The collection on this object is unchanged.
                Processes.ConvertCollectionToCoreModel(identity.Processes);
            }
            // The remaining members are plain one-to-one copies. Their order does not matter
            // because none depends on another.
            identity.DocPath = DocPath;
            identity.MoreDetails = MoreDetails;
            identity.LogoImageURL = LogoImageUrl;
            identity.LeftHeaderText = LeftHeaderText;
            identity.LeftHeaderImageURL = LeftHeaderImageUrl;
            identity.LeftFooterText = LeftFooterText;
            identity.LeftFooterImageURL = LeftFooterImageUrl;
            identity.DocumentTitle = DocumentTitle;
            identity.AuthorDetails = AuthorDetails;
            // The flag is copied as is; false also results when the element was absent from the
            // message.
            identity.OutputProcessImages = OutputProcessImages;
            return identity;
        }

        /// <summary>
        /// Converts from the Server Core.Model equivalent.
        /// </summary>
        /// <param name="coreModelObject">
        /// The equivalent DocumentProcessesIdentity Core.Model object to use in the conversion.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="coreModelObject"/> is null.
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.DocumentProcessesIdentity coreModelObject)
        {
            // The check comes before any assignment, so a null argument throws and leaves this
            // instance untouched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each enum is narrowed to its underlying number. For example, a core value with
            // numeric value 2 is stored as 2 and cast back to the same member on the next
            // ConvertToCoreModel.
            AssociatedDataToDocument = (short) coreModelObject.AssociatedDataToDocument;
            DataToDocument = (short) coreModelObject.DataToDocument;
            OutputFormat = (short) coreModelObject.OutputFormat;
            RightHeaderText = coreModelObject.RightHeaderText;
            RightHeaderImageUrl = coreModelObject.RightHeaderImageURL;
            RightFooterText = coreModelObject.RightFooterText;
            RightFooterImageUrl = coreModelObject.RightFooterImageURL;
            // A collection is created only when absent, so an existing one is reused and filled in
            // place by the next call.
            if (Processes == null)
            {
                Processes = new ProcessIdentityCollection();
            }
            // The core processes are converted item by item into the SDK collection. This keeps
            // the SDK type on the wire instead of the core type.
            Processes.ConvertFromCoreModel(coreModelObject.Processes);
            DocPath = coreModelObject.DocPath;
            MoreDetails = coreModelObject.MoreDetails;
            LogoImageUrl = coreModelObject.LogoImageURL;
            LeftHeaderText = coreModelObject.LeftHeaderText;
            LeftHeaderImageUrl = coreModelObject.LeftHeaderImageURL;
            LeftFooterText = coreModelObject.LeftFooterText;
            LeftFooterImageUrl = coreModelObject.LeftFooterImageURL;
            DocumentTitle = coreModelObject.DocumentTitle;
            AuthorDetails = coreModelObject.AuthorDetails;
            // After this call every serialised member reflects the core object, while
            // ExtensionData is left as it was.
            OutputProcessImages = coreModelObject.OutputProcessImages;
        }
        #endregion

    }
}
