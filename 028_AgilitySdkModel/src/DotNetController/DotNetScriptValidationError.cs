/*
 * Carries one script validation diagnostic (its number, message, file, warning flag, line and
 * column) as a data contract. It copies those six values field for field to and from the core
 * model error, with no transformation in either direction. ExtensionData is not carried across in
 * either direction, so unknown wire members stay only on this object.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.DotNetController
{
    /// <summary>
    /// Every member is optional on the wire, so an absent Line or Column deserializes as 0, an
    /// absent IsWarning as false and an absent string as null. Order fixes the element sequence.
    /// </summary>
    [DataContract(Name = "DotNetScriptValidationError", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetScriptValidationError : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DotNetController.DotNetScriptValidationError>
    {
        //--------------------------------------------------------------------
        [DataMember(Name = "ErrorNumber", Order = 1, IsRequired=false)]
        public string ErrorNumber {get; set;}

        //--------------------------------------------------------------------
        [DataMember(Name = "ErrorText", Order = 2, IsRequired=false)]
        public string ErrorText {get; set;}

        //--------------------------------------------------------------------
        [DataMember(Name = "FileName", Order = 3, IsRequired=false)]
        public string FileName {get; set;}

        //--------------------------------------------------------------------
        [DataMember(Name = "IsWarning", Order = 4, IsRequired=false)]
        public bool IsWarning {get; set;}

        //--------------------------------------------------------------------
        [DataMember(Name = "Line", Order = 5, IsRequired=false)]
        public int Line {get; set;}

        //--------------------------------------------------------------------
        [DataMember(Name = "Column", Order = 6, IsRequired=false)]
        public int Column {get; set;}

        //--------------------------------------------------------------------
        public ExtensionDataObject ExtensionData {get; set;}

        //--------------------------------------------------------------------
        public DalsaTix.Core.Model.DotNetController.DotNetScriptValidationError ConvertToCoreModel()
        {
            // A new core error is built on each call, so later changes to it do not reach this
            // object. ErrorNumber stays a string on both sides and is not parsed.
            return new DalsaTix.Core.Model.DotNetController.DotNetScriptValidationError()
            {
                Column = Column,
                ErrorNumber = ErrorNumber,
                ErrorText = ErrorText,
                FileName = FileName,
                IsWarning = IsWarning,
                Line = Line
            };
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DotNetController.DotNetScriptValidationError coreModelObject)
        {
            // A null core object is ignored, and all six properties keep whatever values they held
            // before the call.
            if (coreModelObject != null)
            {
                Column = coreModelObject.Column;
                ErrorNumber = coreModelObject.ErrorNumber;
                ErrorText = coreModelObject.ErrorText;
                FileName = coreModelObject.FileName;
                // IsWarning is taken straight from the core object, so that object alone decides
                // whether this entry counts as a warning.
                IsWarning = coreModelObject.IsWarning;
                Line = coreModelObject.Line;
            }
        }
    }
}
