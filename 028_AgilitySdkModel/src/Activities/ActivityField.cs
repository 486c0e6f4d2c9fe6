using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using CoreEnums = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Defines a query field for the Activityservice
    /// </summary>
    [DataContract(Name = "ActivityField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityField : IExtensibleDataObject,
                                 ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivityField>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ActivityField class.
        /// </summary>
        public ActivityField()
        {
            // With these defaults, an untouched field converts to the core enum member whose value
            // is 0, with an empty name rather than null. TimeSeriesType also stays 0.
            this.FieldType = 0;
            this.MetaDataFieldName = string.Empty;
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
        /// Gets or sets the time series type of the field
        /// </summary>
        [DataMember(Name = "TimeSeriesType", IsRequired = false, Order = 3)]
        public Int16 TimeSeriesType { get; set; }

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

        #region ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivityField> Members

        /// <summary>
        /// Converts the type to a core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public DalsaTix.Core.Model.Activities.ActivityField ConvertToCoreModel()
        {
            // The casts from Int16 to the core enums do no range check. A number with no matching
            // member passes through as that raw value.
            return new DalsaTix.Core.Model.Activities.ActivityField()
            {
                FieldType = (CoreEnums.ActivityStandardField)FieldType,
                MetaDataFieldName = this.MetaDataFieldName,
                TimeSeriesType = (CoreEnums.TimeSeriesType)TimeSeriesType
            };
        }

        /// <summary>
        /// Converts from a core model object to this type.
        /// </summary>
        /// <param name="coreModelObject">A core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivityField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Going back, each enum is narrowed to Int16, so a round trip keeps only values that
            // fit in 16 bits.
            this.FieldType = (Int16)coreModelObject.FieldType;
            this.MetaDataFieldName = coreModelObject.MetaDataFieldName;
            this.TimeSeriesType = (Int16)coreModelObject.TimeSeriesType;
        }

        #endregion
    }
}
