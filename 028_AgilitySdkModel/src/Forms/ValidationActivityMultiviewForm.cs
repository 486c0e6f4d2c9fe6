using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Runtime.Serialization;
using coreModels = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Forms
{
    /// <summary>
    /// Wrapping object holding attributes of a Validation Activity Form -Multi View type.
    /// </summary>
    [DataContract(Name = "ValidationActivityMultiviewForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ValidationActivityMultiviewForm : CaptureValidationActivityForm, ICoreModelConvertible<coreModels.Forms.Form>
    {
        #region Properties

        private bool isHorizontalNavigation;

        /// <summary>
        /// Gets or sets whether the navigation will be horizontal or vertical.
        /// </summary>
        [DataMember(Name = "IsHorizontalNavigation", Order = 1, IsRequired = false)]
        public bool IsHorizontalNavigation
        {
            get
            {
                return isHorizontalNavigation;
            }
            set
            {
                isHorizontalNavigation = value;
                // Each setter raises the change notification with the property's own name, so
                // listeners bound by name see every update, including those made during
                // conversion.
                OnPropertyChanged("IsHorizontalNavigation");
            }
        }

        /// <summary>
        /// Kept as short to match the core model's NavigationPosition; zero means not set, since
        /// the member is optional in the data contract.
        /// </summary>
        private short navigationPosition;

        /// <summary>
        /// Gets or sets the position of the view in the list.
        /// </summary>
        [DataMember(Name = "NavigationPosition", Order = 2, IsRequired = false)]
        public short NavigationPosition
        {
            get
            {
                return navigationPosition;
            }
            set
            {
                navigationPosition = value;
                OnPropertyChanged("NavigationPosition");
            }
        }

        private string navigationMenuText;

        /// <summary>
        /// Gets or sets the label of this view in the navigation tab.
        /// </summary>
        [DataMember(Name = "NavigationMenuText", Order = 3, IsRequired = false)]
        public string NavigationMenuText
        {
            get
            {
                return navigationMenuText;
            }
            set
            {
                navigationMenuText = value;
                OnPropertyChanged("NavigationMenuText");
            }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Constructs a new Validation Activity Multi View form.
        /// </summary>
        public ValidationActivityMultiviewForm()
            : base()
        {
        }

        #endregion

        /// <summary>
        /// Convert to Core Model object.
        /// </summary>
        public override coreModels.Forms.Form ConvertToCoreModel()
        {
            // The factory is keyed by this form's FormType; the cast assumes that type yields a
            // core ValidationActivityMultiview form, otherwise an InvalidCastException is thrown
            // here. The target device is always Generic.
            var coreObject = (coreModels.Forms.ValidationActivityMultiviewForm)coreModels.Forms.FormFactory.CreateForm((coreModels.Enumerations.FormType)(int)FormType, FormIdentity.Name, DalsaTix.Common.FormTargetDevice.Generic);

            // The base class copies the shared form attributes onto the factory-created object
            // first; only then are the multi-view fields set, so the base copy never overwrites
            // them.
            var newObject = (coreModels.Forms.ValidationActivityMultiviewForm)base.ConvertToCoreModel(coreObject);
            newObject.IsHorizontalNavigation = this.IsHorizontalNavigation;
            newObject.NavigationPosition = this.NavigationPosition;
            newObject.NavigationMenuText = this.NavigationMenuText;
            return newObject;
        }

        public override void ConvertFromCoreModel(coreModels.Forms.Form coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            // The null check runs before the base conversion, so a null argument fails with a
            // clear argument error. This cast requires a core multi-view form; any other Form
            // subtype throws after the base attributes have already been copied.
            var origObject = (coreModels.Forms.ValidationActivityMultiviewForm)coreModelObject;
            this.IsHorizontalNavigation = origObject.IsHorizontalNavigation;
            this.NavigationPosition = origObject.NavigationPosition;
            this.NavigationMenuText = origObject.NavigationMenuText;
        }
    }
}
