using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Rest
{
    /// <summary>
    /// The data Transfer Object that will represent the TimeOfDay object
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TimeOfDaySettings")]
    public class TimeOfDaySettings : ICoreModelConvertible<DalsaTix.Core.Model.TimeOfDay>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public TimeOfDaySettings()
        {
            // set the default values
            this.Hour = 0;
            // Hour, Minute and Second all start at zero, so a freshly built object stands for
            // midnight, 00:00:00.
            this.Minute = 0;
            this.Second = 0;
        }

        #region Data Members

        /// <summary>
        /// Required has no effect on a non-nullable Int16 that always holds a value, and IsRequired
        /// is false, so a payload missing Hour deserializes as zero.
        /// </summary>
        [Required]
        /// <summary>
        /// Hour
        /// </summary>
        [DataMember(Name = "Hour", Order = 0, IsRequired = false)]
        public System.Int16 Hour { get; set; }

        [Required]
        /// <summary>
        /// Minute
        /// </summary>
        [DataMember(Name = "Minute", Order = 1, IsRequired = false)]
        public System.Int16 Minute { get; set; }

        [Required]
        /// <summary>
        /// Second
        /// </summary>
        [DataMember(Name = "Second", Order = 2, IsRequired = false)]
        public System.Int16 Second { get; set; }

        #endregion
        
        #region ICoreModelConvertible<DalsaTix.Core.Model.TimeOfDay> Implementation

        /// <summary>
        /// Converts this REST data transfer object to its corresponding Core model object.
        /// </summary>
        /// <returns>
        /// The corresponding Core model object.
        /// </returns>
        public DalsaTix.Core.Model.TimeOfDay ConvertToCoreModel()
        {
            // The three values are copied as they are, with no range check, so an Hour of 25 or a
            // negative Minute reaches the core model unchanged.
            DalsaTix.Core.Model.TimeOfDay coreModel = new DalsaTix.Core.Model.TimeOfDay
            {
                Hour = this.Hour,
                Minute = this.Minute,
                Second = this.Second
            };

            return coreModel;
        }

        /// <summary>
        /// Converts the specified, corresponding Core model object into this REST data transfer object.
        /// </summary>
        /// <param name="coreModelObject">
        /// The corresponding Core model object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.TimeOfDay coreModelObject)
        {
            // A null source is rejected before any field is assigned, so this object is never left
            // partly overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The casts to short truncate silently in an unchecked context if the core values ever
            // fall outside the Int16 range.
            this.Hour = (short)coreModelObject.Hour;
            this.Minute = (short)coreModelObject.Minute;
            this.Second = (Int16)coreModelObject.Second;
        }

        #endregion
    }
}
