#region using statements

using System.Runtime.Serialization; // Used for the DataContract, DataMember, and EnumMember attributes

using Agility.Common.Validation; // Used by the ConvertFromCoreModel method... for parameter validation.
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;

#endregion using statements

namespace Agility.Sdk.Model.Variables
{
    /// <summary>
    /// The <c>FolderVariableValue</c> part defines the Folder Variable type.
    /// </summary>
    /// <remarks>
    /// The <c>FolderVariableValue</c> part is used as an Underlying Data Type (UDT) by a wide variety of Actions and Expressions within the SDK.
    /// A Folder Variable is a Business Process Variable that enables you to control the content and properties of a Folder that is part of a business case.
    /// </remarks>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderVariableValue : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.FolderVariableValue>
    {
        #region Public Members

        /// <summary>
        /// This is the name of a type of folder.
        /// </summary>
        [DataMember(IsRequired = false, Name = "FolderType", Order = 0)]
        public string FolderType { get; set; }

        /// <summary>
        /// This is the name of a folder.
        /// </summary>
        [DataMember(IsRequired = false, Name = "FolderName", Order = 1)]
        public string FolderName { get; set; }

        /// <summary>
        /// This is the ID of an instance of a folder.
        /// </summary>
        [DataMember(IsRequired = false, Name = "InstanceID", Order = 2)]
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
        public DalsaTix.Core.Model.Variables.FolderVariableValue ConvertToCoreModel()
        {
            // Builds a fresh core object on each call and copies the three strings by reference.
            // Members omitted from a message are null and pass through as null. ExtensionData is
            // not copied, so unknown members never reach the core model.
            return new DalsaTix.Core.Model.Variables.FolderVariableValue { FolderType = FolderType, InstanceId = InstanceId, FolderName = FolderName };
        }

        /// <summary>
        /// Converts from the core model to this object model.
        /// </summary>
        /// <param name="coreModelObject">The object to be converted.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if the method input parameter identified by <c>coreModelObject</c> is NULL.
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.FolderVariableValue coreModelObject)
        {
            // Validation runs first, so a null argument throws ArgumentNullException with no
            // property overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Now we copy the properties from the Core Model into our properties of the same name and type.
            //
            // NOTE: As a general rule, only change code within a 'CONVERSION MODIFICATION' area to add/remove properties.
            //       The rest of this file (outside those areas) ideally is model generated code should not be hand modified in any way.

            //******************** CONVERSION MODIFICATIONS **************************//
            // START: Code added to support properties/model members that need 
            //        special handling ie. anything not a string or base data type
            //        or needs a UI support attribute or to be marked mandatory.

            FolderType = coreModelObject.FolderType;
            // This property's wire name is "InstanceID" through the DataMember Name. Only that
            // name, not the property name, has to match peers.
            InstanceId = coreModelObject.InstanceId;
            // The three copies do not depend on one another or on their order. ExtensionData keeps
            // whatever this instance already held.
            FolderName = coreModelObject.FolderName;

            // END: Code added to support properties/model members that need 
            //      special handling ie. anything not a string or base data type
            //      or needs a UI support attribute or to be marked mandatory.
            //******************** CONVERSION MODIFICATIONS **************************//
        }

        #endregion Public Members
    }
}
