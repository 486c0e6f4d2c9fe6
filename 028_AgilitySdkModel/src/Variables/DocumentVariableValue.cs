#region using statements

using System.Diagnostics.CodeAnalysis; // Used for the CodeAnalysis attributes
using System.Runtime.Serialization; // Used for the DataContract, DataMember, and EnumMember attributes

using Agility.Common.Validation; // Used by the ConvertFromCoreModel method... for parameter validation.
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

#endregion using statements

namespace Agility.Sdk.Model.Variables
{
    /// <summary>
    /// The <c>DocumentVariableValue</c> part defines the Document Variable type.
    /// </summary>
    /// <remarks>
    /// The <c>DocumentVariableValue</c> part is used as an Underlying Data Type (UDT) by a wide variety of Actions and Expressions within the SDK.
    /// A Document Variable is a Business Process Variable that enables you to control the content and properties of a Document that is part of a business case.
    /// </remarks>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentVariableValue : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.DocumentVariableValue>
    {
        #region Public Members

        /// <summary>
        /// Document Type determines the Image Processing Settings that will be used for documents of this type.
        /// </summary>
        [DataMember(IsRequired = false, Name = "DocumentType", Order = 0)]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "XML is a technology platform")]
        public string DocumentType { get; set; }

        /// <summary>
        /// This is a property related to a document.
        /// </summary>
        [DataMember(IsRequired = false, Name = "DocumentName", Order = 1)]
        public string DocumentName { get; set; }

        /// <summary>
        /// This is the Folder Instance ID for a specific Document Variable.
        /// </summary>
        [DataMember(IsRequired = false, Name = "InstanceID", Order = 2)]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "XML is a technology platform")]
        public string InstanceId { get; set; }

        /// <summary>
        /// To enable versioning of data contract objects we implement IExtensibleDataObject.
        /// This is a member of that interface.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts from a value type of this object model to a value type of the Core Model.
        /// </summary>
        /// <returns>A value type of the Core Model.</returns>        
        public DalsaTix.Core.Model.Variables.DocumentVariableValue ConvertToCoreModel()
        {
            // Copies the three strings by reference into a new core object, so null members stay
            // null. Every DataMember here has IsRequired = false, so a message that omits one
            // deserializes to null and is handed on unchanged. ExtensionData is not carried
            // across, and unknown members received from a newer peer never reach the core model.
            return new DalsaTix.Core.Model.Variables.DocumentVariableValue { DocumentType = DocumentType, InstanceId = InstanceId, DocumentName = DocumentName };
        }

        /// <summary>
        /// Converts from the core model to this object model.
        /// </summary>
        /// <param name="coreModelObject">The object to be converted.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if the method input parameter identified by <c>coreModelObject</c> is NULL.
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.DocumentVariableValue coreModelObject)
        {
            // Throws ArgumentNullException before any property is assigned, so a failed call
            // leaves this instance unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Now we copy the properties from the Core Model into our properties of the same name and type.
            //
            // NOTE: As a general rule, only change code within a 'CONVERSION MODIFICATION' area to add/remove properties.
            //       The rest of this file (outside those areas) ideally is model generated code should not be hand modified in any way.

            //******************** CONVERSION MODIFICATIONS **************************//
            // START: Code added to support properties/model members that need 
            //        special handling ie. anything not a string or base data type
            //        or needs a UI support attribute or to be marked mandatory.

            DocumentType = coreModelObject.DocumentType;
            // The property is InstanceId, but its wire name stays "InstanceID" through the
            // DataMember Name. Renaming the property alone does not change the contract that peers
            // must match.
            InstanceId = coreModelObject.InstanceId;
            // Each property is copied on its own and none is derived from another, so their order
            // here has no effect. Any ExtensionData this instance already holds is left as it was.
            DocumentName = coreModelObject.DocumentName;

            // END: Code added to support properties/model members that need 
            //      special handling ie. anything not a string or base data type
            //      or needs a UI support attribute or to be marked mandatory.
            //******************** CONVERSION MODIFICATIONS **************************//
        }

        #endregion Public Members
    }
}
