/*
 * Carries the options for a job variable history query, a flag for filtering by perform date and
 * the date itself, and copies both to and from the core JobVariableHistoryFilter unchanged.
 */
using System;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Variables
{
    /// <summary>
    /// Defines a JobVariableHistoryFilter
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "JobVariableHistoryFilter")]
    public class JobVariableHistoryFilter : ICoreModelConvertible<DalsaTix.Core.Model.Variables.JobVariableHistoryFilter>, IExtensibleDataObject
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobVariableHistoryFilter()
        {
            // Sets the flag to false, which is the same as the bool default, so a new filter
            // starts out not using the perform date.
            this.UsePerformDate = false;
        }

        /// <summary>
        /// A plain DataMember with no name or order, so both members serialize under their property
        /// names.
        /// </summary>
        [DataMember]
        public bool UsePerformDate
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a filter can leave the date unset, and that null passes through both
        /// conversions unchanged.
        /// </summary>
        [DataMember]
        public Nullable<DateTime> PerformedDate
        {
            get;
            set;
        }

        /// <summary>
        /// ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Convert to core model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Variables.JobVariableHistoryFilter ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Variables.JobVariableHistoryFilter()
            {
                UsePerformDate = this.UsePerformDate,
                PerformedDate = this.PerformedDate
            };
        }

        /// <summary>
        /// Convert from core model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.JobVariableHistoryFilter coreModelObject)
        {
            // Rejects a null core filter before copying either field.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.UsePerformDate = coreModelObject.UsePerformDate;
            this.PerformedDate = coreModelObject.PerformedDate;
        }
    }
}
