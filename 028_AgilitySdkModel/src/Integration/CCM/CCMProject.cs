using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Integration.CCM
{
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ComponentModel;

    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Core = DalsaTix.Core.Model.Integration.CCM;

    /// <summary>
    /// CCMProject
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMProject : ICoreModelConvertible<Core.CCMProject>
    {
        /// <summary> Identity field. </summary>
        private CCMProjectIdentity identity;

        /// <summary> Packs field. </summary>
        private CCMPackCollection packs;

        /// <summary>
        /// Initializes a new instance of the <see cref="CCMProject"/> class.
        /// </summary>
        public CCMProject()
        {
            // Identity and Packs start as empty instances, because both conversion methods
            // dereference them.
            this.identity = new CCMProjectIdentity();
            this.packs = new CCMPackCollection();
        }

        /// <summary>
        ///  Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the project identifier.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public CCMProjectIdentity Identity
        {
            get
            {
                return this.identity;
            }

            set
            {
                this.identity = value;
                this.OnPropertyChanged("Identity");
            }
        }

        /// <summary>
        /// Gets or sets the packs.
        /// </summary>
        [DataMember(Name = "Packs", Order = 2, IsRequired = false)]
        public CCMPackCollection Packs
        {
            get
            {
                return this.packs;
            }

            set
            {
                this.packs = value;
                this.OnPropertyChanged("Packs");
            }
        }

        /// <summary>
        /// Converts the object to a DTO into a core object.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public Core.CCMProject ConvertToCoreModel()
        {
            Core.CCMProject ccmProject = new Core.CCMProject();
            // Identity must be non-null here.
            ccmProject.Identity = this.Identity.ConvertToCoreModel();

            // Packs must be non-null. Each pack is converted in order and appended to the Packs
            // collection of the new core object.
            foreach (CCMDocumentPack csDocPack in this.Packs)
            {
                Core.CCMDocumentPack coreDocPack = new Core.CCMDocumentPack();
                coreDocPack = csDocPack.ConvertToCoreModel();
                ccmProject.Packs.Add(coreDocPack);
            }

            return ccmProject;
        }

        /// <summary>
        /// ConvertFromCoreModel model from a core object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(Core.CCMProject coreModelObject)
        {
            /// Validate arguments
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Converts into the existing Identity and Packs instances, so no PropertyChanged is
            // raised for those two properties.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Packs.ConvertFromCoreModel(coreModelObject.Packs);
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that a subscriber removed between the check and
            // the call cannot cause a null invocation.
            var propertyChanged = this.PropertyChanged;

            if (propertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                propertyChanged(this, e);
            }
        }
    }
}
