namespace Agility.Sdk.Model.CaptureSolutions
{
    using PredefinedFieldModel = global::DalsaTix.Core.Model.CaptureSolutions.PredefinedField;

    /// <summary>
    /// PredefinedFieldCollection
    /// </summary>
    public class PredefinedFieldCollection : BaseCollection<PredefinedField, PredefinedFieldModel>
    {
        /// <summary>
        /// Initializes a new instance of the PredefinedFieldCollection class.
        /// </summary>
        public PredefinedFieldCollection()
            : base() 
        { 
        }
    }
}
