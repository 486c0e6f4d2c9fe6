/*
 * Wraps a single integer Index for the data contract and copies it to and from the core RowIndex.
 */
namespace Agility.Sdk.Model.Capture
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Provides a mechanism for identifying the row (and index within a row sharing the same column - used in lists)
    /// holding a field.
    /// </summary>
    [DataContract(Name = "RowIndex", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RowIndex : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.RowIndex>
    {
        /// <summary>
        /// Raised only through OnPropertyChanged; assigning Index does not raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(Name = "Index", Order = 1, IsRequired = false)]
        public int Index { get; set; }

        #region Implementation of IExtensibleDataObject


        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// Builds a new core object that carries only Index; ExtensionData is not passed on.
        /// </summary>
        public DalsaTix.Core.Model.Capture.RowIndex ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.RowIndex
            {
                Index = this.Index,
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RowIndex coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Index = coreModelObject.Index;
        }

        public void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that an unsubscribe between the check and the
            // call cannot leave a null delegate to invoke.
            var changed = this.PropertyChanged;
            if (changed != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                changed(this, args);
            }

        }
    }
}
