using System.CodeDom;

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
    /// Defines a Content Composer Organisational Project data include:
    ///     Project Identity.
    ///     DataBackbone.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMProjectData : ICoreModelConvertible<Core.CCMProjectData>
    {
        /// <summary> The project </summary>
        private CCMProjectIdentity project;

        /// <summary>
        /// The data backbone
        /// </summary>
        private CCMDataBackbone dataBackbone;

        /// <summary>
        /// Initializes a new instance of the <see cref="CCMProjectData" /> class.
        /// </summary>
        public CCMProjectData()
        {
            // Both members are created up front so a fresh instance can be converted in either
            // direction without extra setup.
            this.Project = new CCMProjectIdentity();
            this.DataBackbone = new CCMDataBackbone();
        }

        /// <summary>
        ///  Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets project field.
        /// </summary>
        [DataMember(Name = "Project", Order = 1, IsRequired = false)]
        public CCMProjectIdentity Project
        {
            get
            {
                return this.project;
            }

            set
            {
                this.project = value;
                this.OnPropertyChanged("Project");
            }
        }

        /// <summary>
        /// Gets or sets dataBackbone field
        /// </summary>
        [DataMember(Name = "DataBackbone", Order = 3, IsRequired = false)]
        public CCMDataBackbone DataBackbone
        {
            get
            {
                return this.dataBackbone;
            }

            set
            {
                this.dataBackbone = value;
                this.OnPropertyChanged("DataBackbone");
            }
        }

        /// <summary>
        /// Converts the object to a DTO into a core object.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public Core.CCMProjectData ConvertToCoreModel()
        {
            // Project and DataBackbone must be non-null. Neither conversion tolerates a null
            // member.
            return new Core.CCMProjectData
            {
                Project = this.Project.ConvertToCoreModel(),
                DataBackbone = this.DataBackbone.ConvertToCoreModel()
            };
        }

        /// <summary>
        /// ConvertFromCoreModel model from a core object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(Core.CCMProjectData coreModelObject)
        {
            /// Validate arguments
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Fills the existing Project and DataBackbone in place. Listeners see changes only
            // through events raised inside those objects, never a PropertyChanged for Project or
            // DataBackbone here. The core object's Project and DataBackbone are passed on without
            // a null check here.
            this.Project.ConvertFromCoreModel(coreModelObject.Project);
            this.DataBackbone.ConvertFromCoreModel(coreModelObject.DataBackbone);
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
