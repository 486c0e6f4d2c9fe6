using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// A Field Status.
    /// </summary>
    [DataContract(Name = "FieldStatus", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldStatus : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.Capture.FieldStatus>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Field Identity.
        /// </summary>
        /// <value>The Field Identity.</value>
        [DataMember(Name = "FieldIdentity", Order = 1, IsRequired = false)]
        public RuntimeFieldIdentity FieldIdentity { get; set; }

        /// <summary>
        /// Gets or sets the Status.
        /// </summary>
        /// <value>The Status.</value>
        [DataMember(Name = "Status", Order = 2, IsRequired = false)]
        public short Status { get; set; }

        /// <summary>
        /// Gets or sets the FieldValue.
        /// </summary>
        /// <value>The FieldValue.</value>
        [DataMember(Name = "FieldValue", Order = 3, IsRequired = false)]
        public object FieldValue { get; set; }

        /// <summary>
        /// Gets or sets the ErrorMessage.
        /// </summary>
        /// <value>The ErrorMessage.</value>
        [DataMember(Name = "ErrorMessage", Order = 4, IsRequired = false)]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// See http://msdn.microsoft.com/en-us/library/aa347875.aspx
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Properties

        #region ConvertToCoreModel()

        /// <summary>
        /// Convert the Model to the core type.
        /// </summary>
        /// <returns>Core model type.</returns>
        public CoreModel.Capture.FieldStatus ConvertToCoreModel()
        {
           // Status crosses between short and FieldStatusUpdateAction by a plain cast. The number
           // is carried unchanged, and a value that is not a defined member is not rejected.
           // FieldValue is passed by reference, so both objects share the same instance.
           var  coreModelData = new CoreModel.Capture.FieldStatus()
            {
                FieldIdentity = this.FieldIdentity != null ? this.FieldIdentity.ConvertToCoreModel() : null,
                Status = (CoreModel.Capture.FieldStatusUpdateAction)Status,
                FieldValue = FieldValue,
                ErrorMessage = ErrorMessage
            };

            return coreModelData;
        }

        #endregion ConvertToCoreModel()

        #region ConvertFromCoreModel(CoreModel.FieldStatus coreModelObject)

        /// <summary>
        /// Convert the core to the model.
        /// </summary>
        /// <param name="coreModelObject">Core Model type.</param>
        public void ConvertFromCoreModel(CoreModel.Capture.FieldStatus coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core identity leaves the current FieldIdentity as it is, rather than setting
            // it to null.
            if (coreModelObject.FieldIdentity != null)
            {
                this.FieldIdentity = new RuntimeFieldIdentity();
                this.FieldIdentity.ConvertFromCoreModel(coreModelObject.FieldIdentity);
            }
            this.Status = (short)coreModelObject.Status;
            // FieldValue is typed object. DataContractSerializer can only send a non-primitive
            // value here if its type is a known type for the contract.
            this.FieldValue = coreModelObject.FieldValue;
            this.ErrorMessage = coreModelObject.ErrorMessage;
        }

        #endregion ConvertFromCoreModel(CoreModel.FieldStatus coreModelObject)
    }
}
