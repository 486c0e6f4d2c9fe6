/*
 * Carries a time span across the REST boundary as separate day, hour, minute and second parts,
 * plus total seconds, total minutes and two preformatted strings. PopulateRestTimePeriodClass
 * fills it from an SDK time period. ConvertToCoreModel and ConvertFromCoreModel map it to and from
 * the core model time period. Parts arriving from either source are cast to Int16.
 */
using System;
using System.Runtime.Serialization;

using DalsaTix.Core.Model;
using Agility.Common.Validation;
using Agility.Sdk.Model.Jobs;

namespace Agility.Sdk.Model.Rest
{
    [DataContract(Name = "TimePeriod")]

    public class TimePeriod
    {
        [DataMember]
        public Int16 Days { get; set; }

        [DataMember]
        public Int16 Hours { get; set; }

        [DataMember]
        public Int16 Minutes { get; set; }

        [DataMember]
        public Int16 Seconds { get; set; }

        [DataMember]
        public string FormattedAsString { get; set; }

        [DataMember]
        public int TotalSeconds { get; set; }

        [DataMember]
        public int TotalMinutes { get; set; }

        [DataMember]
        public string FormattedAsShortString { get; set; }

        #region Public Methods

        public void PopulateRestTimePeriodClass(Agility.Sdk.Model.TimePeriod sdkTimePeriod)
        {
            // A null SDK period is ignored and every field keeps its current value.
            // ConvertFromCoreModel, by contrast, rejects null.
            if (sdkTimePeriod != null)
            {
                this.Days = (Int16)sdkTimePeriod.Days;
                this.Hours = (Int16)sdkTimePeriod.Hours;
                this.Minutes = (Int16)sdkTimePeriod.Minutes;
                this.Seconds = (Int16)sdkTimePeriod.Seconds;
                this.FormattedAsString = sdkTimePeriod.FormattedAsString;
                this.TotalMinutes = sdkTimePeriod.TotalMinutes;
                this.TotalSeconds = sdkTimePeriod.TotalSeconds;
                this.FormattedAsShortString = sdkTimePeriod.FormattedAsShortString;
            }
        }
        #endregion

        #region SDK <-> Core Model
        /// <summary>
        /// Copies every field except FormattedAsShortString into a new core model time period. That
        /// string therefore does not reach the core object.
        /// </summary>
        public DalsaTix.Core.Model.TimePeriod ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.TimePeriod
            {
                Days = this.Days,
                Hours = this.Hours,
                Minutes = this.Minutes,
                Seconds = this.Seconds,
                TotalMinutes = this.TotalMinutes,
                TotalSeconds = this.TotalSeconds,
                FormattedAsString = this.FormattedAsString
            };

            return coreModelObject;
        }

        /// <summary>
        /// Rejects null, then casts the four parts to short and copies the totals and
        /// FormattedAsString. FormattedAsShortString is left as it was.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.TimePeriod coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Days = (short)coreModelObject.Days;
            this.Hours = (short)coreModelObject.Hours;
            this.Minutes = (short)coreModelObject.Minutes;
            this.Seconds = (short)coreModelObject.Seconds;
            this.FormattedAsString = coreModelObject.FormattedAsString;
            this.TotalMinutes = coreModelObject.TotalMinutes;
            this.TotalSeconds = coreModelObject.TotalSeconds;
        }
        #endregion
    }
}
