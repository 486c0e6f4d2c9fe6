/*
 * Identifies a regular expression by Id and Name, converts both straight to and from the
 * core-model RegularExpressionIdentity, and raises PropertyChanged whenever either is set.
 * RegularExpression2 holds one of these and updates it in place during conversion, so listeners
 * attached here are told of Id and Name changes coming from a core object.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Server
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RegularExpressionIdentity")]
    public class RegularExpressionIdentity : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.RegularExpressionIdentity>
    {
        /// <summary>
        /// Both start null and no constructor sets them, so a new instance converts to a core
        /// identity with null Id and Name.
        /// </summary>
        private string id = null;
        private string name = null;

        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(IsRequired = false, Name = "Id", Order = 0)]
        [Identity]
        public string Id
        {
            get { return this.id; }
            set
            {
                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }

        [DataMember(IsRequired = false, Name = "Name", Order = 1)]
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Server.RegularExpressionIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Server.RegularExpressionIdentity
            {
                Id = this.Id,
                Name = this.Name
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.RegularExpressionIdentity coreModelObject)
        {
            // Assigning through the properties rather than the fields is what raises the two
            // PropertyChanged notifications, Id first, then Name.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }

        private void OnPropertyChanged(
            string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
