using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.RetentionPolicy;

namespace Agility.Sdk.Model.Rest.Tenants
{
    /// <summary>
    /// The data Transfer Object that will represent the RetentionPolicyDuration object
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RetentionPolicyDuration")]
    public class RetentionPolicyDuration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyDuration>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public RetentionPolicyDuration()
        {
            // The default duration is one year, with all smaller units at zero.
            this.Years = 1;
            this.Months = 0;
            this.Days = 0;
            this.Hours = 0;
            this.Minutes = 0;
        }

        #region Data Members
        /// <summary>
        /// Years
        /// </summary>
        [DataMember(Name = "Years", Order = 0, IsRequired = false)]
        public int Years { get; set; }

        /// <summary>
        /// Months
        /// </summary>
        [DataMember(Name = "Months", Order = 1, IsRequired = false)]
        public int Months { get; set; }

        /// <summary>
        /// Days
        /// </summary>
        [DataMember(Name = "Days", Order = 2, IsRequired = false)]
        public int Days { get; set; }

        /// <summary>
        /// Hours
        /// </summary>
        [DataMember(Name = "Hours", Order = 3, IsRequired = false)]
        public int Hours { get; set; }

        /// <summary>
        /// Minutes
        /// </summary>
        [DataMember(Name = "Minutes", Order = 4, IsRequired = false)]
        public int Minutes { get; set; }
        #endregion

        #region IExtensibleDataObject Implementation
        /// <summary>
        /// Gets or sets the structure that contains extra data from serialization
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
        #region ICoreModelConvertible<RetentionPolicyDuration> Implementation

        /// <summary>
        /// Converts this REST data transfer object to its corresponding Core model object.
        /// </summary>
        /// <returns>
        /// The corresponding Core model object.
        /// </returns>
        public DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyDuration ConvertToCoreModel()
        {
            // Units are copied separately, with no normalisation or range check, so 0 years and 18
            // months stays as 18 months.
            var coreModel = new DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyDuration
            {
                Years = this.Years,
                Months = this.Months,
                Days = this.Days,
                Hours = this.Hours,
                Minutes = this.Minutes
            };

            return coreModel;
        }

        /// <summary>
        /// Converts the specified, corresponding Core model object into this REST data transfer object.
        /// </summary>
        /// <param name="coreModelObject">
        /// The corresponding Core model object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyDuration coreModelObject)
        {
            // A null source is rejected before any unit is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Years = coreModelObject.Years;
            this.Months = coreModelObject.Months;
            this.Days = coreModelObject.Days;
            this.Hours = coreModelObject.Hours;
            this.Minutes = coreModelObject.Minutes;
        }
        #endregion
    }
}
