/*
 * Holds a letterbook identity that carries only a name, raises PropertyChanged on each assignment
 * and converts to and from the core-model CCMLetterbookIdentity. The constructor sets Name through
 * the property, ConvertToCoreModel copies it into a new core object, and ConvertFromCoreModel
 * validates its argument before copying the name back through the setter.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.CCM
{
    /// <summary>
    /// Identity for a letterbook.
    /// </summary>
    [DataContract(Name = "CCMLetterbookIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMLetterbookIdentity : INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMLetterbookIdentity>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CCMLetterbookIdentity class.
        /// </summary>
        public CCMLetterbookIdentity()
        {
            // Name starts as an empty string rather than null; no handler can be attached yet, so
            // this first assignment notifies nobody.
            this.Name = String.Empty;
        }

        #endregion Constructors

        #region INotifyPropertyChanged members

        /// <summary>
        /// Notifies when a property has changed within the object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged members
        #region Properties

        private string name;
        /// <summary>
        /// The name of the letterbook in CCM.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // Every assignment raises the event, even when the new value equals the old one or
                // is null.
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }
        #endregion Properties

        #region ICoreModelConvertible methods

        public DalsaTix.Core.Model.Integration.CCM.CCMLetterbookIdentity ConvertToCoreModel()
        {
            // Each call builds a separate core object, so later changes to this instance don't
            // reach an object already returned.
            return new DalsaTix.Core.Model.Integration.CCM.CCMLetterbookIdentity()
            {
                Name = this.Name
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMLetterbookIdentity coreModelObject)
        {
            // The null check runs before Name is read from the argument.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Name = coreModelObject.Name;
        }
        #endregion ICoreModelConvertible methods
        #region Protected methods

        /// <summary>
        /// Raises the PropertyChanged event for the given property.
        /// </summary>
        /// <param name="propertyName"> PropertyName</param>

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list, even if a subscriber detaches in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (null != handler)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }

        #endregion Protected methods
    }
}
