using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// A <see cref="KeyValuePrediction"/> object links together a field's key term
    /// and a field's value.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    [DataContract(Name = "KeyValuePrediction",
                  Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class KeyValuePrediction : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.KeyValuePrediction>
    {
        /// <summary>
        /// The field's key term found on the document from which this prediction was made.
        /// </summary>
        [DataMember(Name = "Key",
                    Order = 1,
                    IsRequired = false)]
        public Word Key { get; set; }

        /// <summary>
        /// The field's value found on the document from which this prediction was made.
        /// </summary>
        [DataMember(Name = "Value",
                    Order = 2,
                    IsRequired = false)]
        public Word Value { get; set; }

        /// <summary>
        /// Permits optional extra state information for serialization of future updated
        /// versions of this object.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #region Public Methods
        /// <summary>
        /// Converts the SDK object to a core model object that can be used by
        /// the Capture Engine.
        /// </summary>
        /// <returns>A core object that corresponds to this SDK object.</returns>
		public DalsaTix.Core.Model.Capture.KeyValuePrediction ConvertToCoreModel()
		{
            // Key and Value are each optional. A null side is skipped and keeps the core object's
            // default.
            DalsaTix.Core.Model.Capture.KeyValuePrediction coreResult = new DalsaTix.Core.Model.Capture.KeyValuePrediction();

            // The null guard is needed because Key.ConvertToCoreModel would throw on a null
            // reference.
            if (this.Key != null)
                coreResult.Key = Key.ConvertToCoreModel();
            if (this.Value != null)
                coreResult.Value = Value.ConvertToCoreModel();
            return coreResult;
		}

        /// <summary>
        /// Loads the SDK object from a core model object.
        /// </summary>
        /// <param name="coreModelObject">
        /// A core capture engine prediction object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.KeyValuePrediction coreModelObject)
        {
            // A null core object is rejected before any field changes.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core Key leaves this.Key as it was rather than setting it to null, so a
            // reused instance can keep an earlier key. The same applies to Value below.
            if (coreModelObject.Key != null)
            {
                // A fresh Word is built for each load, so no state from a previous Word carries
                // over.
                this.Key = new Word();
                this.Key.ConvertFromCoreModel(coreModelObject.Key);
            }
            if (coreModelObject.Value != null)
            {
                this.Value = new Word();
                this.Value.ConvertFromCoreModel(coreModelObject.Value);
            }
        }
        #endregion
    }
}
