/*
 * Maps one capture field to an inline string value or a variable, raises PropertyChanged from each
 * property setter, and converts to and from the core model class of the same name. The constructor
 * gives FieldIdentity and MappedVariable non-null defaults and MappedInlineValue an empty string.
 * Both conversion methods depend on those defaults, because they call into FieldIdentity and
 * MappedVariable without null checks. ConvertFromCoreModel fills the existing FieldIdentity and
 * MappedVariable in place rather than replacing them.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "CaptureFieldMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureFieldMapping : Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureFieldMapping>
    {
        private FieldIdentity fieldIdentity;
        private bool useInlineValue;
        private string mappedInlineValue;
        private Variables.VariableSummary mappedVariable;
        /// <summary>
        /// Assigns through the property setters, which call OnPropertyChanged, but no handler can
        /// be subscribed yet, so none runs.
        /// </summary>
        public CaptureFieldMapping()
        {
            this.FieldIdentity = new FieldIdentity();
            this.MappedInlineValue = string.Empty;
            this.MappedVariable = new Agility.Sdk.Model.Variables.VariableSummary();
        }

        /// <summary>
        /// The Order values fix the serialized sequence of the four members as 1 to 4, regardless
        /// of their names.
        /// </summary>
        [DataMember(Name = "FieldIdentity", Order = 1, IsRequired = false)]
        public FieldIdentity FieldIdentity
        {
            get { return this.fieldIdentity; }
            set 
            {
                this.fieldIdentity = value;
                OnPropertyChanged("FieldIdentity");
            }
        }

        [DataMember(Name = "UseInlineValue", Order = 2, IsRequired = false)]
        public bool UseInlineValue
        {
            get { return this.useInlineValue; }
            set 
            {
                this.useInlineValue = value;
                OnPropertyChanged("UseInlineValue");
            }
        }

        [DataMember(Name = "MappedInlineValue", Order = 3, IsRequired = false)]
        public string MappedInlineValue
        {
            get { return this.mappedInlineValue; }
            set 
            {
                this.mappedInlineValue = value;
                OnPropertyChanged("MappedInlineValue");
            }
        }

        [DataMember(Name = "MappedVariable", Order = 4, IsRequired = false)]
        public Sdk.Model.Variables.VariableSummary MappedVariable
        {
            get { return this.mappedVariable; }
            set 
            {
                this.mappedVariable = value;
                OnPropertyChanged("MappedVariable");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region ICoreModelConvertible<CaptureFieldMapping> Members

        /// <summary>
        /// Builds a new core mapping. It throws NullReferenceException if FieldIdentity or
        /// MappedVariable has been set to null, since both are converted unconditionally.
        /// </summary>
        public DalsaTix.Core.Model.Capture.CaptureFieldMapping ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.CaptureFieldMapping()
            {
                FieldIdentity = this.FieldIdentity.ConvertToCoreModel(),
                UseInlineValue = this.UseInlineValue,
                MappedInlineValue = this.MappedInlineValue,
                MappedVariable = this.MappedVariable.ConvertToCoreModel()
            };
        }

        /// <summary>
        /// FieldIdentity and MappedVariable are filled in place, so PropertyChanged fires only for
        /// UseInlineValue and MappedInlineValue. Any code holding references to those two objects
        /// sees the new values.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureFieldMapping coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.FieldIdentity.ConvertFromCoreModel(coreModelObject.FieldIdentity);
            this.UseInlineValue = coreModelObject.UseInlineValue;
            this.MappedInlineValue = coreModelObject.MappedInlineValue;
            this.MappedVariable.ConvertFromCoreModel(coreModelObject.MappedVariable);
        }
        #endregion

        protected void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate to a local first, so a handler removed on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }

    /// <summary>
    /// Declares no members of its own. The generic arguments pair each SDK mapping with its core
    /// counterpart for BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "CaptureFieldMappingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureFieldMappingCollection : BaseCollection<CaptureFieldMapping, DalsaTix.Core.Model.Capture.CaptureFieldMapping>
    {
    }
}
