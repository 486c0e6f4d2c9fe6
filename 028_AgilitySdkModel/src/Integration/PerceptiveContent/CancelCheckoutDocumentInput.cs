using System;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Data contract naming the document whose checkout should be cancelled.
    /// </summary>
    [DataContract(Name = "CancelCheckoutDocumentInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CancelCheckoutDocumentInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.CancelCheckoutDocumentInput>
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public CancelCheckoutDocumentInput()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The DocumentId whose checkout is to be cancelled
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
        public String DocumentId { get; set; }

        #endregion

        #region ICoreModelConvertible

        /// <summary>
        /// ConvertToCoreModel is used
        /// to convert an SDK model object to an DalsaTix.Core.Model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Integration.PerceptiveContent.CancelCheckoutDocumentInput ConvertToCoreModel()
        {
            // Only the id is copied. No check is made that it is non-empty.
            var coreModel = new DalsaTix.Core.Model.Integration.PerceptiveContent.CancelCheckoutDocumentInput();
            coreModel.DocumentId = this.DocumentId;

            return coreModel;
        }

        /// <summary>
        /// ConvertFromCoreModel is used
        /// to populate the SDK model object with the values from a DalsaTix.Core.Model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.CancelCheckoutDocumentInput coreModelObject)
        {
            // Rejects a null source object before the id is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.DocumentId = coreModelObject.DocumentId;
        }
        #endregion

       #region IExtensibleDataObject Members
       /// <summary>
       /// Exention Data Obect
       /// </summary>
       public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
