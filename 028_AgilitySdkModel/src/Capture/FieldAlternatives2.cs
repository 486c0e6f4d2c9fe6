using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Class FieldAlternatives2 extends FieldAlternatives
    /// </summary>      
    [DataContract(
        Name = "FieldAlternatives2",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldAlternatives2 : FieldAlternatives, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FieldAlternatives>
    {        
        /// <summary>
        /// Both conversion methods use DocumentFieldAlternatives2 without a null check, so it must
        /// be non-null before either is called. Deserialization skips this constructor, so an
        /// absent element leaves it null.
        /// </summary>
        public FieldAlternatives2()
        {
            DocumentFieldAlternatives2 = new FieldAlternative2Collection();
        }

        /// <summary>
        /// Without Name or Order, the element takes the property name.
        /// </summary>
        [DataMember]
        public FieldAlternative2Collection DocumentFieldAlternatives2 { get; set; }

        #region ICoreObjectConvertible Member

        /// <summary>
        /// Converts this model to its core object representation
        /// </summary>
        /// <returns>Core TaldeRo FieldAlternatives object</returns>
        public new DalsaTix.Core.Model.Capture.FieldAlternatives ConvertToCoreModel()
        {
            var coreModelObject = base.ConvertToCoreModel();

            // These items are appended after whatever base.ConvertToCoreModel already put into the
            // core DocumentFieldAlternatives.
            foreach (var item in DocumentFieldAlternatives2.ConvertToCoreModel())
            {
                coreModelObject.DocumentFieldAlternatives.Add(item);
            }
         
            return coreModelObject;
        }

        /// <summary>
        /// Sets the properties of this class using information from the 
        /// corresponding core object 
        /// </summary>
        /// <param name="coreModelObject">Core TaldeRo FieldAlternatives object</param>
        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FieldAlternatives coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);            
            // This fills the collection already held in DocumentFieldAlternatives2 instead of
            // assigning a new one.
            DocumentFieldAlternatives2.ConvertFromCoreModel(coreModelObject.DocumentFieldAlternatives);
        }

        #endregion
    }
}
