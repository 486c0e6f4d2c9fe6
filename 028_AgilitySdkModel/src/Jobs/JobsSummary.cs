/*
 * Carries one row of a grouped job summary: up to two group-by values, a hidden group-by value and
 * the aggregate value. The row is filled from the core JobsSummary by copying each value across.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;

#pragma warning disable 1591

namespace Agility.Sdk.Model.Jobs
{
    using System.Runtime.Serialization;


    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobsSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobsSummary>
    {
        /// <summary>
        /// Declared as object, so DataContractSerializer writes the runtime type with each value
        /// and can only read back types it knows. Null is allowed.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false)]
        public System.Object GroupByValue
        {
            get;
            set;
        }

        [DataMember(Order = 2, IsRequired = false)]
        public System.Object GroupByValue2
        {
            get;
            set;
        }

        [DataMember(Order = 3, IsRequired = false)]
        public System.Object AggregateValue
        {
            get;
            set;
        }

        [DataMember(Order = 4, IsRequired = false)]
        public object GroupByHiddenValue
        {
            get;
            set;
        }


        #region IExtensibleDataObject members

        public ExtensionDataObject ExtensionData
        { get; set; }
        #endregion

        public DalsaTix.Core.Model.Jobs.JobsSummary ConvertToCoreModel()
        {
            throw new NotImplementedException();
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobsSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Values are assigned as they are, with no type conversion, and nulls pass through
            // unchanged.
            this.GroupByValue = coreModelObject.GroupByValue;
            this.GroupByValue2 = coreModelObject.GroupByValue2;
            this.AggregateValue = coreModelObject.AggregateValue;
            this.GroupByHiddenValue = coreModelObject.GroupByHiddenValue;
        }
    }
}
