using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using System;
using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Used to serialize the <see cref="JobField"/>.
    /// </summary>
    [DataContract(Name = "JobField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobField>
    {
        /// <summary>
        /// Constructor for the class <see cref="JobField"/>.
        /// </summary>
        public JobField()
        {
            // A FieldType of 0 converts to whichever JobStandardField member has value 0. The
            // empty name keeps MetaDataFieldName non-null on new instances.
            this.FieldType = 0;
            this.MetaDataFieldName = string.Empty;
        }

        #region properties

        /// <summary>
        /// Gets or sets <see cref="FieldType"/>.
        /// </summary>
        /// <remarks>Determines the standard field type whether it is a Custom Field or a Built-In field e.g. Alerts,Description, Job Changes, Duration, Start Date, User, Status, Last Update, OnHold, OnHold Reason, Flagged, Flagged Color, Version, Priority, Level, Suspend Date, Suspend Days, Queue Status.</remarks>
        [DataMember(Name = "FieldType", Order = 1, IsRequired = false)]
        public Int16 FieldType { get; set; }


        /// <summary>
        /// Gets or sets <see cref="MetaDataFieldName"/>.
        /// </summary>
        /// <remarks>Returns the property name of the <see cref="JobField"/>.</remarks>
        [DataMember(Name = "MetaDataFieldName", Order = 2, IsRequired = false)]
        public string MetaDataFieldName { get; set; }

        /// <summary>
        /// Gets or sets <see cref="TimeSeriesType"/>.
        /// </summary>
        /// <remarks>Determines the possibilities to select the max result of the Time Series.</remarks>
        [DataMember(Name = "TimeSeriesType", Order = 3, IsRequired = false)]
        public Int16 TimeSeriesType { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Gets or sets <see cref="ExtensionDataObject"/>.
        /// </summary>
        /// <remarks>Not Used.</remarks>  
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts SDK Model <see cref="JobField"/> to Core Model <see cref="JobField"/>.
        /// </summary>
        /// <returns>Core Model object representation.</returns>
        public DalsaTix.Core.Model.Jobs.JobField ConvertToCoreModel()
        {
            // Both Int16 fields are cast to core enums without validation. An undefined number
            // passes through as an undefined enum value rather than raising an error.
            var jobField = new DalsaTix.Core.Model.Jobs.JobField()
            {
                FieldType = (DalsaTix.Core.Model.Enumerations.JobStandardField)FieldType,
                MetaDataFieldName = MetaDataFieldName,
                TimeSeriesType = (DalsaTix.Core.Model.Enumerations.TimeSeriesType)TimeSeriesType
            };

            return jobField;
        }

        /// <summary>
        /// Converts Core Model <see cref="JobField"/> to SDK Model <see cref="JobField"/>.
        /// </summary>
        /// <param name="coreModelObject">Core Model object representation.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Casting the core enums back to Int16 narrows them. In an unchecked context, values
            // beyond 32767 wrap to negative numbers, for example 40000 becomes -25536.
            this.FieldType = (Int16)coreModelObject.FieldType;
            // The name is copied as-is. A null core name replaces the empty default with null.
            this.MetaDataFieldName = coreModelObject.MetaDataFieldName;
            this.TimeSeriesType = (Int16)coreModelObject.TimeSeriesType;
        }

        #endregion
    }
}
