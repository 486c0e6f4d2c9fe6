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
    /// Used to serialize the <see cref="JobFieldValue"/>.
    /// </summary>
    [DataContract(Name = "JobFieldValue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobFieldValue : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobFieldValue>
    {
        /// <summary>
        /// Constructor for the class <see cref="JobFieldValue"/>.
        /// </summary>
        public JobFieldValue()
        {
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
        /// <remarks>Returns the property name of the <see cref="JobFieldValue"/>.</remarks>
        [DataMember(Name = "MetaDataFieldName", Order = 2, IsRequired = false)]
        public string MetaDataFieldName { get; set; }


        /// <summary>
        /// Gets or sets <see cref="FieldValue"/>.
        /// </summary>
        /// <remarks>Stores the type of field value, possible values are Integer, Double, Decimal, DateTime, Boolean, String , Character.</remarks>
        [DataMember(Name = "FieldValue", Order = 3, IsRequired = false)]
        public object FieldValue { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Gets or sets <see cref="ExtensionDataObject"/>.
        /// </summary>
        /// <remarks>Not Used.</remarks>  
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts SDK Model <see cref="JobFieldValue"/> to Core Model <see cref="JobFieldValue"/>.
        /// </summary>
        /// <returns>Core Model object representation.</returns>
        public DalsaTix.Core.Model.Jobs.JobFieldValue ConvertToCoreModel()
        {
            // FieldType travels as Int16 and is cast to JobStandardField without validation. A
            // number with no matching member, such as 999, arrives as an undefined enum value, and
            // Enum.IsDefined returns false for it.
            var jobFieldValue = new DalsaTix.Core.Model.Jobs.JobFieldValue()
            {
                FieldType = (DalsaTix.Core.Model.Enumerations.JobStandardField)FieldType,
                MetaDataFieldName = MetaDataFieldName,
                FieldValue = FieldValue,
            };

            return jobFieldValue;
        }

        /// <summary>
        /// Converts Core Model <see cref="JobFieldValue"/> to SDK Model <see cref="JobFieldValue"/>.
        /// </summary>
        /// <param name="coreModelObject">Core Model object representation.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobFieldValue coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("Job Identity", coreModelObject);
            // The enum is narrowed to Int16. In the default unchecked context, a value outside the
            // Int16 range wraps: 40000 becomes -25536.
            this.FieldType = (Int16)coreModelObject.FieldType;
            this.MetaDataFieldName = coreModelObject.MetaDataFieldName;
            // FieldValue is declared as object, so DataContractSerializer writes the runtime type
            // with the value. Only the reference is assigned, so both objects refer to the same
            // value instance.
            this.FieldValue = coreModelObject.FieldValue;
        }
        #endregion
    }
}
