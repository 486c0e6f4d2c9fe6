/*
 * Wraps a form action's identity (id, name and a numeric action type) as a serializable data
 * contract and copies it to and from the core model's FormActionIdentity. Each property setter
 * raises PropertyChanged, and a matching collection type carries lists of these identities in the
 * same contract namespace.
 */
using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using CoreModel = DalsaTix.Core.Model;
    using Interfaces.CoreModelConversion;

    [DataContract(Name = "FormActionIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class FormActionIdentity : ICoreModelConvertible<CoreModel.Forms.Events.FormActionIdentity>, INotifyPropertyChanged, IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataObjectvalue;
        private string id;
        private string name;
        private short actionType;

        /// <summary>
        /// Inherited from INotifyPropertyChanged. Allows the class to raise events if the attributes are changed
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };

        public FormActionIdentity(string eventId) { Id = eventId; }

        /// <summary>
        /// A new instance gets a freshly generated id. DataContractSerializer does not run
        /// constructors, so deserialized objects take their Id from the payload instead.
        /// </summary>
        public FormActionIdentity() { Id = GuidGenerator.GenerateGuid(); }

        /// <summary>
        /// Chaining to this() means an event-typed instance also receives a generated id.
        /// </summary>
        public FormActionIdentity(short eventType)
            : this()
        {
            // Writes the field directly, so building the object raises no ActionType change
            // notification.
            actionType = eventType;
        }

        /// <summary>
        /// Gets or sets the structure containing extra data.
        /// </summary>
        /// <returns>An System.Runtime.Serialization.ExtensionDataObject object that contains data that is not recognized as belonging to the data contract.</returns>
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        [DataMember(Name = "Id", IsRequired = false, Order = 1)]
        public string Id
        {
            get { return id; }
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        [DataMember(Name = "Name", IsRequired = false, Order = 2)]
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        [DataMember(Name = "ActionType", IsRequired = false, Order = 3)]
        public short ActionType
        {
            get { return actionType; }
            set
            {
                actionType = value;
                OnPropertyChanged("ActionType");
            }
        }

        /// <inheritdoc />
        public CoreModel.Forms.Events.FormActionIdentity ConvertToCoreModel()
        {
            // ActionType is cast through int to the enum without range checking, so a stored 7
            // becomes (FormActionType)7 whether or not that member exists.
            return new CoreModel.Forms.Events.FormActionIdentity
            {
                Id = Id,
                Name = Name,
                ActionType = (CoreModel.Enumerations.FormActionType)(int)ActionType
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(CoreModel.Forms.Events.FormActionIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
            // The enum is narrowed back to short, so the value survives a round trip through
            // ConvertToCoreModel.
            ActionType = (short)coreModelObject.ActionType;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }

    [CollectionDataContract(Name = "FormActionIdentityCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class FormActionIdentityCollection : BaseCollection<FormActionIdentity, CoreModel.Forms.Events.FormActionIdentity>
    {
    }
}
