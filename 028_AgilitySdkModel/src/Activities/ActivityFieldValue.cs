using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


using CoreEnums = DalsaTix.Core.Model.Enumerations;
using CoreModel = DalsaTix.Core.Model.Activities;
using SdkModel = Agility.Sdk.Model;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Defines a query field value for the Activityservice
    /// </summary>    
    [DataContract(Name = "ActivityFieldValue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityFieldValue : IExtensibleDataObject,
                                       ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivityFieldValue>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ActivityFieldValue class.
        /// </summary>
        public ActivityFieldValue()
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the type of the field
        /// </summary>
        [DataMember(Name = "FieldType", IsRequired = false, Order = 1)]
        public Int16 FieldType { get; set; }

        /// <summary>
        /// Gets or sets the name of the MetaData field 
        /// </summary>
        [DataMember(Name = "MetaDataFieldName", IsRequired = false, Order = 2)]
        public string MetaDataFieldName { get; set; }

        /// <summary>
        /// Declared as object, so the value travels with its runtime type, and the serializer must
        /// know that type.
        /// </summary>
        [DataMember(Name = "FieldValue", IsRequired = false, Order = 3)]
        public object FieldValue { get; set; }

        #endregion
        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivityFieldValue> Members

        /// <summary>
        /// Converts the type to a core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public DalsaTix.Core.Model.Activities.ActivityFieldValue ConvertToCoreModel()
        {
            // FieldValue is passed on as the same reference, not copied, so a mutable value is
            // shared by both objects.
            return new DalsaTix.Core.Model.Activities.ActivityFieldValue()
            {
                FieldType = (CoreEnums.ActivityStandardField)FieldType,
                MetaDataFieldName = this.MetaDataFieldName,
                FieldValue = this.FieldValue
            };
        }

        /// <summary>
        /// Converts from a core model object to this type.
        /// </summary>
        /// <param name="coreModelObject">A core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivityFieldValue coreModelObject)
        {
            // Throws before any member is copied, leaving this instance unchanged.
            ArgumentValidator.ValidateForNotNull("Activity Identity", coreModelObject);
            this.FieldType = (Int16)coreModelObject.FieldType;
            this.MetaDataFieldName = coreModelObject.MetaDataFieldName;
            this.FieldValue = coreModelObject.FieldValue;

        }

        #endregion
    }
}
