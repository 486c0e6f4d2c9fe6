/*
 * Wire form of a named regular expression, an identity plus the expression text, that maps to the
 * core-model RegularExpression and notifies listeners through INotifyPropertyChanged when either
 * property is set. The identity is its own convertible object: ConvertToCoreModel asks it for a
 * core identity, and ConvertFromCoreModel updates it in place rather than replacing it.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Server
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RegularExpression2")]
    public class RegularExpression2 : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.RegularExpression>
    {        
        private RegularExpressionIdentity identity = null;
        private string expression = null;

        public event PropertyChangedEventHandler PropertyChanged;

        public RegularExpression2()
        {
            // Set through the property, so PropertyChanged is raised, though nothing can be
            // subscribed yet during construction.
            this.Identity = new RegularExpressionIdentity();
        }

        [DataMember(IsRequired = false, Name = "Identity", Order = 0)]
        public RegularExpressionIdentity Identity
        {
            get { return this.identity; }
            set
            {
                this.identity = value;
                this.OnPropertyChanged("Identity");
            }
        }

        /// <summary>
        /// With Order 2 after Identity's 0, Expression is written second.
        /// </summary>
        [DataMember(IsRequired = false, Name = "Expression", Order = 2)]
        public string Expression
        {
            get { return this.expression; }
            set
            {
                // The event is raised on every set, even when the new value equals the old one.
                this.expression = value;
                this.OnPropertyChanged("Expression");
            }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Server.RegularExpression ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Server.RegularExpression
            {
                Identity = this.Identity.ConvertToCoreModel(),
                Expression = this.Expression,
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.RegularExpression coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Expression = coreModelObject.Expression;
        }

        private void OnPropertyChanged(
            string propertyName)
        {
            // Copying the delegate to a local keeps a subscriber removed on another thread between
            // the null check and the call from causing a NullReferenceException.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
