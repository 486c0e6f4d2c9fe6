namespace Agility.Sdk.Model.Forms.Events
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// A WebService Action Call.
    /// </summary>
    [DataContract(Name = "WebServiceAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WebServiceAction : FormAction, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        /// <summary>
        /// the identifier of the Action.
        /// </summary>
        private string id;

        /// <summary>
        /// The name of the WebService
        /// </summary>
        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceAction"/> class.
        /// </summary>
        public WebServiceAction()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the identifier of the Action
        /// </summary>
        [DataMember]
        public string Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or sets the name of the WebService.
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Performs a conversion to the CoreModel object type.
        /// </summary>
        /// <returns>A CoreModel representation of this object.</returns>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            // Id and Name are the only fields specific to this action; the rest mirror the
            // base-class mapping shared with the same-page action.
            DalsaTix.Core.Model.Forms.Events.WebServiceAction coreObject = new DalsaTix.Core.Model.Forms.Events.WebServiceAction();
            coreObject.Id = this.Id;
            coreObject.Name = this.Name;
            // Base Class Properties
            coreObject.Identity = this.Identity.ConvertToCoreModel();
            coreObject.Method = this.Method.ConvertToCoreModel();
            coreObject.Description = this.Description;
            coreObject.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

            // The core collection is created lazily, so no SDK languages, or none after
            // conversion, leaves it null.
            if (this.Languages != null)
            {
                foreach (DalsaTix.Core.Model.Forms.Events.EventLanguage eventLanguage in this.Languages.ConvertToCoreModel())
                {
                    if (coreObject.Languages == null)
                    {
                        coreObject.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }

                    coreObject.Languages.Add(eventLanguage);
                }
            }
            return coreObject;
        }

        /// <summary>
        /// Converts the given CoreModel object to this class type.
        /// </summary>
        /// <param name="coreModelObject">The CoreModel object to convert to this class type.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A core action of another kind casts to null and the next line then throws; only
            // web-service actions may be passed.
            DalsaTix.Core.Model.Forms.Events.WebServiceAction coreObject = coreModelObject as DalsaTix.Core.Model.Forms.Events.WebServiceAction;
            // Unlike the same-page action, languages convert first here; the steps do not depend
            // on each other, so the order has no effect.
            this.Languages.ConvertFromCoreModel(coreObject.Languages);
            // Base Class Properties
            this.Identity.ConvertFromCoreModel(coreObject.Identity);
            // ExcludeFromVariablesDeployedForm is copied back along with the other base fields.
            this.ExcludeFromVariablesDeployedForm = coreObject.ExcludeFromVariablesDeployedForm;
            this.Method.ConvertFromCoreModel(coreObject.Method);
            this.Description = coreObject.Description;
            this.Id = coreObject.Id;
            this.Name = coreObject.Name;
        }
    }
}
