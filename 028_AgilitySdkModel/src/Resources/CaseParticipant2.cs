using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Personas;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model.Resources;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility Case Participant extended with LastModifiedDate and PhoneNumber
    /// </summary>
    [DataContract(Name = "CaseParticipant2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaseParticipant2 : CaseParticipant, ICoreModelConvertible<DalsaTix.Core.Model.Resources.Resource>
    {
        /// <summary>
        /// Backing fields exist only so the setters below can raise PropertyChanged.
        /// PersonaIdentity and LastModifiedDate are auto-properties and raise nothing.
        /// </summary>
        private String phoneNumber;
        private Boolean isLockedOut;
        private Boolean changePasswordOnNextLogon;

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public CaseParticipant2()
        {
            // ConvertFromCoreModel fills PersonaIdentity in place instead of replacing it, so it
            // must be non-null whenever the core resource carries an identity.
            this.PersonaIdentity = new PersonaIdentity();
        }

        /// <summary>
        /// This property is required to help facilitate in 2 way binding with WPF. In 2 way binding, the wpf component
        /// and the business model maintain its own copy of the model synchronized through change dialog events.
        /// In order for this to work needs to expose the PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The Persona Identity of the Case Participant.
        /// </summary>
        [DataMember(Name = "PersonaIdentity", Order = 0, IsRequired = false)]
        public PersonaIdentity PersonaIdentity { get; set; }

        /// <summary>
        /// The Last Modified Date for this Case Participant.  This property provides the
        /// DateTime for when the Resource was last edited/updated.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 1, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Orders 0 to 4 set the sequence only among this type's members. The base CaseParticipant
        /// members are serialized before them regardless.
        /// </summary>
        [DataMember(Name = "PhoneNumber", Order = 2, IsRequired = false)]
        public String PhoneNumber
        {
            get { return this.phoneNumber; }
            set
            {
                this.phoneNumber = value;
                // Raised on every assignment, including when the value is unchanged and when
                // ConvertFromCoreModel copies values in.
                this.OnPropertyChanged("PhoneNumber");
            }
        }

        [DataMember(Name = "IsLockedOut", Order = 3, IsRequired = false)]
        public Boolean IsLockedOut
        {
            get { return this.isLockedOut; }
            set
            {
                this.isLockedOut = value;
                this.OnPropertyChanged("IsLockedOut");
            }
        }

        /// <summary>
        /// Will user have to change their password on next login?
        /// </summary>
        [DataMember(Name = "ChangePasswordOnNextLogon", Order = 4, IsRequired = false)]
        public Boolean ChangePasswordOnNextLogon
        {
            get { return this.changePasswordOnNextLogon; }
            set
            {
                this.changePasswordOnNextLogon = value;
                this.OnPropertyChanged("ChangePasswordOnNextLogon");
            }
        }

        /// <summary>
        /// This method converts the CaseParticipant2 model object to WorkerResource core model object.
        /// </summary>
        /// <returns>WorkerResource object.</returns>
        public new DalsaTix.Core.Model.Resources.Resource ConvertToCoreModel()
        {
            // The class re-lists ICoreModelConvertible<Resource>, so calls through that interface
            // reach this method. A call through a CaseParticipant-typed reference reaches the base
            // version instead and drops every field set here.
            DalsaTix.Core.Model.Resources.WorkerResource coreModelResource = new DalsaTix.Core.Model.Resources.WorkerResource();

            // convert base object
            coreModelResource = (DalsaTix.Core.Model.Resources.WorkerResource) base.ConvertToCoreModel();

            // convert current object
            if (this.PersonaIdentity != null)
            {
                // With no PersonaIdentity, the core object keeps whatever identity its own
                // construction gave it.
                coreModelResource.PersonaIdentity = this.PersonaIdentity.ConvertToCoreModel();
            }

            ((DalsaTix.Core.Model.Resources.Resource)coreModelResource).LastModifiedDate = this.LastModifiedDate;
            coreModelResource.PhoneNumber = this.PhoneNumber;
            coreModelResource.IsLockedOut = this.IsLockedOut;
            coreModelResource.ChangePasswordOnNextLogon = this.ChangePasswordOnNextLogon;

            return coreModelResource;
        }


        /// <summary>
        /// This method converts the WorkerResource core model object to CaseParticipant2 model object. 
        /// </summary>
        /// <param name="coreModelObject">WorkerResource object instance</param>
        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.Resource coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Throws InvalidCastException for any Resource that is not a WorkerResource. The base
            // conversion relies on the same cast.
            DalsaTix.Core.Model.Resources.WorkerResource coreModelResource = (DalsaTix.Core.Model.Resources.WorkerResource) coreModelObject;

            base.ConvertFromCoreModel(coreModelResource);

            // convert current object
            if(coreModelResource.PersonaIdentity != null)
            {
                // A null core identity leaves the current PersonaIdentity untouched rather than
                // clearing it.
                this.PersonaIdentity.ConvertFromCoreModel(coreModelResource.PersonaIdentity);
            }

            // Read through Resource to match the member that ConvertToCoreModel writes.
            this.LastModifiedDate = ((DalsaTix.Core.Model.Resources.Resource)coreModelResource).LastModifiedDate;
            this.PhoneNumber = coreModelResource.PhoneNumber;
            this.IsLockedOut = coreModelResource.IsLockedOut;
            this.ChangePasswordOnNextLogon = coreModelResource.ChangePasswordOnNextLogon;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
