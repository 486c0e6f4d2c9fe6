/*
 * Holds the form identities used for document review, scanning, validation and verification,
 * raises PropertyChanged when one is replaced, and converts to and from the core model class of
 * the same name. The constructor gives all four forms empty FormIdentity objects.
 * ConvertToCoreModel converts only the forms that are non-null and leaves the others at the core
 * object's defaults. ConvertFromCoreModel fills the existing SDK forms in place and skips any form
 * that is null on the core side. ExtensionData keeps members the serializer does not recognise,
 * for round trips.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Sdk.Model.Forms;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "CaptureForms", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureForms : INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureForms>, IExtensibleDataObject
    {
        private Agility.Sdk.Model.Forms.FormIdentity documentReviewForm;
        private Agility.Sdk.Model.Forms.FormIdentity scanForm;
        private Agility.Sdk.Model.Forms.FormIdentity validationForm;
        private Agility.Sdk.Model.Forms.FormIdentity verificationForm;
        public CaptureForms()
        {
            this.DocumentReviewForm = new FormIdentity();
            // Sets the field directly instead of going through ScanForm, so OnPropertyChanged is
            // not called. With no subscribers possible during construction, the result matches the
            // other three lines.
            this.scanForm = new FormIdentity();
            this.ValidationForm = new FormIdentity();
            this.VerificationForm = new FormIdentity();
        }

        [DataMember(Name = "DocumentReviewForm", Order = 1, IsRequired = false)]
        public FormIdentity DocumentReviewForm 
        {
            get { return this.documentReviewForm; }
            set 
            {
                this.documentReviewForm = value;
                OnPropertyChanged("DocumentReviewForm");
            }
        }


        [DataMember(Name = "ScanForm", Order = 2, IsRequired = false)]
        public FormIdentity ScanForm
        {
            get { return this.scanForm; }
            set
            {
                this.scanForm = value;
                OnPropertyChanged("ScanForm");
            }
        }
        /// <summary>
        /// Order puts VerificationForm before ValidationForm in serialized data, while the
        /// constructor and both conversions handle validation first. The handling order has no
        /// effect, because each form is independent.
        /// </summary>
        [DataMember(Name = "VerificationForm", Order = 3, IsRequired = false)]
        public FormIdentity VerificationForm
        {
            get { return this.verificationForm; }
            set
            {
                this.verificationForm = value;
                OnPropertyChanged("VerificationForm");
            }
        }
        [DataMember(Name = "ValidationForm", Order = 4, IsRequired = false)]
        public FormIdentity ValidationForm
        {
            get { return this.validationForm; }
            set
            {
                this.validationForm = value;
                OnPropertyChanged("ValidationForm");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;


        #endregion
        #region ICoreModelConvertible<CaptureForms> Members

        /// <summary>
        /// A null SDK form is not converted, so the matching core property keeps whatever the core
        /// constructor gave it. For example, with ScanForm set to null, only the other three forms
        /// are copied.
        /// </summary>
        public DalsaTix.Core.Model.Capture.CaptureForms ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.CaptureForms captureForms = new DalsaTix.Core.Model.Capture.CaptureForms();
            if (this.DocumentReviewForm != null)
            {
                captureForms.DocumentReviewForm = this.DocumentReviewForm.ConvertToCoreModel();
            }


            if (this.ScanForm != null)
            {
                captureForms.ScanForm = this.ScanForm.ConvertToCoreModel();
            }

            if (this.ValidationForm != null)
            {
                captureForms.ValidationForm = this.ValidationForm.ConvertToCoreModel();
            }

            if (this.VerificationForm != null)
            {
                captureForms.VerificationForm = this.VerificationForm.ConvertToCoreModel();
            }

            return captureForms;
        }

        /// <summary>
        /// Each non-null core form is copied into the FormIdentity this object already holds. The
        /// SDK property must therefore be non-null whenever the core form is, or the call throws
        /// NullReferenceException. No PropertyChanged is raised, because no setter runs.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureForms coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.DocumentReviewForm != null)
            {
                this.DocumentReviewForm.ConvertFromCoreModel(coreModelObject.DocumentReviewForm);
            }
            if (coreModelObject.ScanForm != null)
            {
                this.ScanForm.ConvertFromCoreModel(coreModelObject.ScanForm);
            }

            if (coreModelObject.ValidationForm != null)
            {
                this.ValidationForm.ConvertFromCoreModel(coreModelObject.ValidationForm);
            }

            if (coreModelObject.VerificationForm != null)
            {
                this.VerificationForm.ConvertFromCoreModel(coreModelObject.VerificationForm);
            }
        }

        #endregion

        /// <summary>
        /// Private here, so a subclass cannot raise the event. The local copy keeps the null check
        /// and the invocation on the same delegate.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Stores members the serializer read but this contract does not declare, and writes them
        /// back on serialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
