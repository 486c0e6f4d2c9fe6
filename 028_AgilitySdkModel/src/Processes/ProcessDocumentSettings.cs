/*
 * Holds the settings for producing a process document: image and format choices, the processes to
 * include, header, footer, title, author, logo and extra text, and the output path. Each public
 * property except ExtensionData is backed by a private field and raises PropertyChanged with its
 * own name on every set, even when the value does not change. ConvertToCoreModel copies the
 * settings into a new core ProcessDocumentSettings and casts the three numeric choices to core
 * enums. ConvertFromCoreModel copies them back through the setters, so one call raises a burst of
 * change notifications.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ProcessDocumentSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessDocumentSettings : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessDocumentSettings>
    {
        #region Members
        
        /// <summary>
        /// Backs OutputProcessImages; the field name is singular while the property and wire names
        /// are plural.
        /// </summary>
        private bool outputProcessImage;
        /// <summary>
        /// These three hold the numeric codes for OutputFormat, AssociatedDataToDocument and
        /// DataToDocument, which become MapDocumentFormat, AssociatedMapDocument and
        /// ParentMapDocument in the core model.
        /// </summary>
        private short outputFormat;
        private short associatedDataToDocument;
        private short dataToDocument;
        /// <summary>
        /// Changed only through the Processes setter; adding or removing items changes the
        /// collection without raising PropertyChanged here.
        /// </summary>
        private ProcessIdentityCollection processes;
        /// <summary>
        /// The header, footer, title, author, logo and detail strings are each copied unchanged in
        /// both conversions, null included.
        /// </summary>
        private string leftHeaderText;
        private string leftHeaderImageUrl;
        private string rightHeaderImageUrl;
        private string rightHeaderText;
        private string leftFooterImageUrl;
        private string leftFooterText;
        private string rightFooterImageUrl;
        private string rightFooterText;
        private string documentTitle;
        private string authorDetails;
        private string logoImageUrl;
        private string moreDetails;
        private string docPath;
        #endregion
        
        #region Public Events

        /// <summary>
        /// Starts with an empty handler when built in code. The serializer skips field
        /// initializers, so on a deserialized object the event begins null.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #endregion

        #region Public properties

        /// <summary>
        /// Order fixes the element sequence, 1 to 18 across all members, independent of where each
        /// property appears in the class.
        /// </summary>
        [DataMember(Name = "OutputProcessImages", Order = 1, IsRequired = false)]
        public bool OutputProcessImages
        {
            get { return this.outputProcessImage; }
            // Setting raises the event at once, also while the serializer fills the object, which
            // is why OnPropertyChanged must tolerate a null event.
            set { this.outputProcessImage = value; OnPropertyChanged("OutputProcessImages"); }
        }


        /// <summary>
        /// A short on the wire. The core model reads it as MapDocumentFormat without validation, so
        /// a value of 3 becomes enum value 3.
        /// </summary>
        [DataMember(Name = "OutputFormat", Order = 2, IsRequired = false)]
        public short OutputFormat
        {
            get { return outputFormat; }
            set { outputFormat = value; OnPropertyChanged("OutputFormat"); }
        }

        /// <summary>
        /// Cast to AssociatedMapDocument in ConvertToCoreModel and back to short in
        /// ConvertFromCoreModel.
        /// </summary>
        [DataMember(Name = "AssociatedDataToDocument", Order = 3, IsRequired = false)]
        public short AssociatedDataToDocument
        {
            get { return associatedDataToDocument; }
            set { associatedDataToDocument = value; OnPropertyChanged("AssociatedDataToDocument"); }
        }


        /// <summary>
        /// Cast to ParentMapDocument going to the core model and back to short coming from it.
        /// </summary>
        [DataMember(Name = "DataToDocument", Order = 4, IsRequired = false)]
        public short DataToDocument
        {
            get { return dataToDocument; }
            set { dataToDocument = value; OnPropertyChanged("DataToDocument"); }
        }

        /// <summary>
        /// The setter notifies only when a whole new collection is assigned. ConvertFromCoreModel
        /// fills the existing one instead, so it raises no event for this property.
        /// </summary>
        [DataMember(Name = "Processes", Order = 5, IsRequired = false)]
        public ProcessIdentityCollection Processes
        {
            get { return processes; }
            set { processes = value; OnPropertyChanged("Processes"); }
        }
        /// <summary>
        /// Image locations are kept as plain strings and passed through unchanged; no parsing or
        /// checking happens in this class.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "we need to port as it is, Hnece no changes are required.")]
        [DataMember(Name = "LeftHeaderImageUrl", Order = 6, IsRequired = false)]
        public string LeftHeaderImageUrl
        {
            get { return leftHeaderImageUrl; }
            set { leftHeaderImageUrl = value; OnPropertyChanged("LeftHeaderImageUrl"); }
        }
        
        [DataMember(Name = "LeftHeaderText", Order = 7, IsRequired = false)]
        public string LeftHeaderText
        {
            get { return leftHeaderText; }
            set { leftHeaderText = value; OnPropertyChanged("LeftHeaderText"); }
        }
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "we need to port as it is, Hnece no changes are required.")]
        [DataMember(Name = "RightHeaderImageUrl", Order = 8, IsRequired = false)]
        public string RightHeaderImageUrl
        {
            get { return rightHeaderImageUrl; }
            set { rightHeaderImageUrl = value; OnPropertyChanged("RightHeaderImageUrl"); }
        }

        [DataMember(Name = "RightHeaderText", Order = 9, IsRequired = false)]
        public string RightHeaderText
        {
            get { return rightHeaderText; }
            set { rightHeaderText = value; OnPropertyChanged("RightHeaderText"); }
        }
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "we need to port as it is, Hnece no changes are required.")]
        [DataMember(Name = "LeftFooterImageUrl", Order = 10, IsRequired = false)]
        public string LeftFooterImageUrl
        {
            get { return leftFooterImageUrl; }
            set { leftFooterImageUrl = value; OnPropertyChanged("LeftFooterImageUrl"); }
        }

        [DataMember(Name = "LeftFooterText", Order = 11, IsRequired = false)]
        public string LeftFooterText
        {
            get { return leftFooterText; }
            set { leftFooterText = value; OnPropertyChanged("LeftFooterText"); }
        }
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "we need to port as it is, Hnece no changes are required.")]
        [DataMember(Name = "RightFooterImageUrl", Order = 12, IsRequired = false)]
        public string RightFooterImageUrl
        {
            get { return rightFooterImageUrl; }
            set { rightFooterImageUrl = value; OnPropertyChanged("RightFooterImageUrl"); }
        }

        [DataMember(Name = "RightFooterText", Order = 13, IsRequired = false)]
        public string RightFooterText
        {
            get { return rightFooterText; }
            set { rightFooterText = value; OnPropertyChanged("RightFooterText"); }
        }

        [DataMember(Name = "DocumentTitle", Order = 14, IsRequired = false)]
        public string DocumentTitle
        {
            get { return documentTitle; }
            set { documentTitle = value; OnPropertyChanged("DocumentTitle"); }
        }

        [DataMember(Name = "AuthorDetails", Order = 15, IsRequired = false)]
        public string AuthorDetails
        {
            get { return authorDetails; }
            set { authorDetails = value; OnPropertyChanged("AuthorDetails"); }
        }

        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "we need to port as it is, Hnece no changes are required.")]
        [DataMember(Name = "LogoImageUrl", Order = 16, IsRequired = false)]
        public string LogoImageUrl
        {
            get { return logoImageUrl; }
            set { logoImageUrl = value; OnPropertyChanged("LogoImageUrl"); }
        }

        [DataMember(Name = "MoreDetails", Order = 17, IsRequired = false)]
        public string MoreDetails
        {
            get { return moreDetails; }
            set { moreDetails = value; OnPropertyChanged("MoreDetails"); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Assigns through the setter, so PropertyChanged fires once here. It reaches only the
        /// empty handler from the field initializer, since no one can subscribe before construction
        /// ends.
        /// </summary>
        public ProcessDocumentSettings()
        {
            this.Processes = new ProcessIdentityCollection();
        }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps elements the contract does not know so they survive a round trip through this
        /// object.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raises PropertyChanged with this object as sender. The local copy means the null check
        /// and the call see the same delegate.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            var temp = this.PropertyChanged;
            if (temp != null)
            {
                temp.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Public properties


        /// <summary>
        /// Declared after the event helpers, but its Order of 18 still puts it last on the wire.
        /// </summary>
        [DataMember(Name = "DocPath", Order = 18, IsRequired = false)]
        public string DocPath
        {
            get { return this.docPath; }
            set { this.docPath = value; OnPropertyChanged("DocPath"); }
        }

        #endregion

        #region ICoreModelConvertible<ProcessDocumentSettings> Members


        /// <summary>
        /// Builds a fresh core object on each call. Strings are shared by reference and the enums
        /// come from unchecked casts.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessDocumentSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.ProcessDocumentSettings coreModelObject = new DalsaTix.Core.Model.Processes.ProcessDocumentSettings();
            coreModelObject.OutputProcessImages = this.OutputProcessImages;
            // The short code is cast straight to the enum, so any number passes; for example, 7
            // becomes enum value 7 even without a matching member.
            coreModelObject.OutputFormat = (MapDocumentFormat)this.OutputFormat;
            coreModelObject.AssociatedDataToDocument = (AssociatedMapDocument)AssociatedDataToDocument;
            coreModelObject.DataToDocument = (ParentMapDocument)this.DataToDocument;
            // Fills the core object's existing Processes collection when Processes is set.
            // Deserialization without that element leaves it null.
            if (Processes != null)
                Processes.ConvertCollectionToCoreModel(coreModelObject.Processes);
            // The remaining string settings copy across one to one, null included.
            coreModelObject.LeftHeaderImageUrl = this.LeftHeaderImageUrl;
            coreModelObject.LeftHeaderText = this.LeftHeaderText;
            coreModelObject.RightHeaderImageUrl = this.RightHeaderImageUrl;
            coreModelObject.RightHeaderText = this.RightHeaderText;
            coreModelObject.LeftFooterImageUrl = this.LeftFooterImageUrl;
            coreModelObject.LeftFooterText = this.LeftFooterText;
            coreModelObject.RightFooterImageUrl = this.RightFooterImageUrl;
            coreModelObject.RightFooterText = this.RightFooterText;
            coreModelObject.DocumentTitle = this.DocumentTitle;
            coreModelObject.AuthorDetails = this.AuthorDetails;
            coreModelObject.LogoImageUrl = this.LogoImageUrl;
            coreModelObject.MoreDetails = this.MoreDetails;
            coreModelObject.DocPath = this.DocPath;
            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model to the client implementation.
        /// </summary>
        /// <param name="coreModelObject">The Core Model instance to convert from.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="coreModelObject" /> cannot be a null reference (Nothing in Visual Basic)
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessDocumentSettings coreModelObject)
        {
            // Throws before any property is touched, so a null argument leaves this object and its
            // listeners unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Every assignment below goes through a setter, so one call raises 17 PropertyChanged
            // events, one per property except Processes.
            OutputProcessImages = coreModelObject.OutputProcessImages;
            OutputFormat = (short)coreModelObject.OutputFormat;
            AssociatedDataToDocument = (short)coreModelObject.AssociatedDataToDocument;
            DataToDocument = (short)coreModelObject.DataToDocument;
            // Fills the existing Processes collection rather than assigning a new one, so
            // Processes must be non-null and no event is raised for it.
            Processes.ConvertFromCoreModel(coreModelObject.Processes);
            LeftHeaderImageUrl = coreModelObject.LeftHeaderImageUrl;
            LeftHeaderText = coreModelObject.LeftHeaderText;
            RightHeaderImageUrl = coreModelObject.RightHeaderImageUrl;
            RightHeaderText = coreModelObject.RightHeaderText;
            LeftFooterImageUrl = coreModelObject.LeftFooterImageUrl;
            LeftFooterText = coreModelObject.LeftFooterText;
            RightFooterImageUrl = coreModelObject.RightFooterImageUrl;
            RightFooterText = coreModelObject.RightFooterText;
            DocumentTitle = coreModelObject.DocumentTitle;
            AuthorDetails = coreModelObject.AuthorDetails;
            LogoImageUrl = coreModelObject.LogoImageUrl;
            MoreDetails = coreModelObject.MoreDetails;
            DocPath = coreModelObject.DocPath;
        }

        #endregion
    }
}
