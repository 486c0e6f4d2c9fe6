/*
 * Carries one row of a job summary with a single grouping: the group-by value, a hidden group-by
 * value and the aggregate value. ConvertFromCoreModel copies the three values from the core
 * JobsSummary2 unchanged. JobsSummaryResults builds its rows field by field in the same way rather
 * than calling these methods.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel.DataAnnotations;

#pragma warning disable 1591

namespace Agility.Sdk.Model.Jobs
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobsSummary2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobsSummary2>
    {
        #region Properties

        /// <summary>
        /// Typed as object, so the serializer records each value's runtime type and must know that
        /// type to read the value back.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false)]
        public object GroupByValue
        {
            get;
            set;
        }

        [DataMember(Order = 2, IsRequired = false)]
        public object AggregateValue
        {
            get;
            set;
        }

        [DataMember(Order = 3, IsRequired = false)]
        public object GroupByHiddenValue
        {
            get;
            set;
        }
        #endregion

        #region IExtensibleDataObject members

        public ExtensionDataObject ExtensionData
        { get; set; }
        #endregion

        #region ICoreModelConvertible<JobsSummary2> Members
        public DalsaTix.Core.Model.Jobs.JobsSummary2 ConvertToCoreModel()
        {
            throw new NotImplementedException();
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobsSummary2 coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // No type conversion happens, and a null in the core row stays null here.
            this.GroupByValue = coreModelObject.GroupByValue;
            this.AggregateValue = coreModelObject.AggregateValue;
            this.GroupByHiddenValue = coreModelObject.GroupByHiddenValue;
        }
        #endregion
    }
}
