/*
 * Models a security token for the SDK contract: a name, a description, a selection flag, the
 * last-modified date and user, and an identity that carries the token's id and category. Every
 * property setter except ExtensionData raises PropertyChanged with the property's name, including
 * the assignments made by the constructor and by ConvertFromCoreModel. ConvertToCoreModel copies
 * values into a new core token and converts nested objects only when they are non-null.
 * ConvertFromCoreModel fills this instance from a non-null core token.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Security;

namespace Agility.Sdk.Model.Security
{
    /// <summary>
    /// This class represents an implemented security token
    /// </summary>
    [DataContract(
        Name = "SecurityToken",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SecurityToken : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Security.SecurityToken>
    {
        #region Private Members

        /// <summary>
        /// Backing field for ExtensionData, which keeps elements from a newer contract version so
        /// they survive a round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        private string name;

        private SecurityTokenIdentity identity;

        private string description;

        private bool selected;

        private DateTime lastModifiedDate;

        private Resources.ResourceIdentity lastModifiedUser;
        #endregion
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #region "Constructor"
        /// <summary>
        /// Starts a token with empty identity and user objects and the current local time, so
        /// conversions find non-null nested objects. DataContractSerializer does not run
        /// constructors or field initializers when it deserializes. A deserialized token therefore
        /// gets none of these defaults, and its PropertyChanged starts out null.
        /// </summary>
        public SecurityToken()
        {
            Identity = new SecurityTokenIdentity();
            LastModifiedUser = new Resources.ResourceIdentity();
            // DateTime.Now gives local time, and ConvertToCoreModel passes this value on as it is.
            LastModifiedDate = System.DateTime.Now;
        }
        #endregion
        /// <summary>
        /// Provides a data structure to store extra data elements that are not defined in the current version of a data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// Represents a human-assigned name of a security token.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// Represents a Identity of a security token.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public SecurityTokenIdentity Identity
        {
            // Identity has Order 1 and Name has Order 2, so the serializer writes Identity first
            // even though Name is declared above it.
            get { return identity; }
            set { identity = value; OnPropertyChanged("Identity"); }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description
        {
            get { return description; }
            set { description = value; OnPropertyChanged("Description"); }
        }

        /// <summary>
        /// Represents a flag that indicates if the current SecurityToken is selected for transactions.
        /// </summary>
        [DataMember(Name = "Selected", Order = 4, IsRequired = false)]
        public bool Selected
        {
            get { return selected; }
            set { selected = value; OnPropertyChanged("Selected"); }
        }

        /// <summary>
        /// Represents the date this security token definition was last saved.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public DateTime LastModifiedDate
        {
            get { return lastModifiedDate; }
            set { lastModifiedDate = value; OnPropertyChanged("LastModifiedDate"); }
        }

        /// <summary>
        /// Represents the user who last modified this security token definition.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 6, IsRequired = false)]
        public Resources.ResourceIdentity LastModifiedUser
        {
            get { return lastModifiedUser; }
            set { lastModifiedUser = value; OnPropertyChanged("LastModifiedUser"); }
        }

        #region ICoreModelConvertible<SecurityToken> Implementation

        public DalsaTix.Core.Model.Security.SecurityToken ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Security.SecurityToken();
            coreModelObject.Name = Name;

            coreModelObject.Description = Description;
            coreModelObject.LastModifiedDate = LastModifiedDate;
            coreModelObject.Selected = Selected;

            // Identity and LastModifiedUser are non-null after construction but can be set to
            // null. In that case the core token's matching property keeps the default of a new
            // core SecurityToken.
            if (Identity != null)
            {
                coreModelObject.Identity = Identity.ConvertToCoreModel();
            }

            if (LastModifiedUser != null)
            {
                coreModelObject.LastModifiedUser = LastModifiedUser.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Security.SecurityToken coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each assignment here goes through a setter. A full conversion therefore raises
            // PropertyChanged for Name, Description, LastModifiedDate and Selected, and for
            // Identity and LastModifiedUser when they are present.
            Name = coreModelObject.Name;

            Description = coreModelObject.Description;

            LastModifiedDate = coreModelObject.LastModifiedDate;

            Selected = coreModelObject.Selected;

            // A null core identity keeps the current Identity, which for a freshly constructed
            // token is the empty one from the constructor. The same applies to LastModifiedUser.
            if (coreModelObject.Identity != null)
            {
                Identity = new Agility.Sdk.Model.Security.SecurityTokenIdentity();
                Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            if (coreModelObject.LastModifiedUser != null)
            {
                LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
                LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }
        }

        #endregion
        /// <summary>
        /// Copying the event to a local means the null test and the call use the same delegate. The
        /// test matters for deserialized instances, whose event field was never initialized.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
