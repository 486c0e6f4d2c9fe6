/*
 * Holds four SLA status thresholds (statuses 2 to 5) as Duration values, each paired with a
 * Boolean flag, for data-contract transfer. GetDurationInSecs turns a Duration's days, hours,
 * minutes and seconds into a whole number of seconds, signed only on request. ToString uses the
 * unsigned form to judge whether the thresholds form an accepted set, answering null when they do
 * and String.Empty when they don't. The copy constructor reads every threshold and flag through
 * the public properties. Initialize is empty, and OnDeserializing calls it because the serializer
 * creates instances without running a constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Targets;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Skins
{
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "RAG is a technology platform")]
    [DataContract]
    public class RAGEntity
    {
        /// <summary>
        /// One threshold per status, 2 to 5. ToString tests each one for null and then by its
        /// unsigned second count.
        /// </summary>
        private Duration slaStatus2Threshold;
        private Duration slaStatus3Threshold;
        private Duration slaStatus4Threshold;
        private Duration slaStatus5Threshold;
        /// <summary>
        /// One flag per status threshold. Apart from the properties and the copy constructor,
        /// nothing in this class reads them.
        /// </summary>
        private Boolean slaStatus2IsPre;
        private Boolean slaStatus3IsPre;
        private Boolean slaStatus4IsPre;
        private Boolean slaStatus5IsPre;
        public RAGEntity()
        {
            Initialize();
        }


        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is valid property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "RAG is a technology platform")]
        public RAGEntity(RAGEntity ragEntity)
        {
            // The source is handed to ArgumentValidator before any of its properties is read. The
            // Duration values are then assigned exactly as the source's getters return them.
            ArgumentValidator.ValidateForNotNull("RAG Entity", (Object)ragEntity);
            slaStatus2Threshold = ragEntity.SLAStatus2Threshold;
            slaStatus3Threshold = ragEntity.SLAStatus3Threshold;
            slaStatus4Threshold = ragEntity.SLAStatus4Threshold;
            slaStatus5Threshold = ragEntity.SLAStatus5Threshold;
            slaStatus2IsPre = ragEntity.SLAStatus2_IsPre;
            slaStatus3IsPre = ragEntity.SLAStatus3_IsPre;
            slaStatus4IsPre = ragEntity.SLAStatus4_IsPre;
            slaStatus5IsPre = ragEntity.SLAStatus5_IsPre;
        }

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is valid property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "SLA is a technology platform")]
        [DataMember]
        public Boolean SLAStatus2_IsPre
        {
            get { return slaStatus2IsPre; }
            set { slaStatus2IsPre = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is valid property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "SLA is a technology platform")]
        [DataMember]
        public Boolean SLAStatus3_IsPre
        {
            get { return slaStatus3IsPre; }
            set { slaStatus3IsPre = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is valid property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "SLA is a technology platform")]
        [DataMember]
        public Boolean SLAStatus4_IsPre
        {
            get { return slaStatus4IsPre; }
            set { slaStatus4IsPre = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is valid property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "SLA is a technology platform")]
        [DataMember]
        public Boolean SLAStatus5_IsPre
        {
            get { return slaStatus5IsPre; }
            set { slaStatus5IsPre = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is valid property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "RAG is a technology platform")]
        [DataMember]
        public Duration SLAStatus2Threshold
        {
            get { return slaStatus2Threshold; }
            set { slaStatus2Threshold = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is valid property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "RAG is a technology platform")]
        [DataMember]
        public Duration SLAStatus3Threshold
        {
            get { return slaStatus3Threshold; }
            set { slaStatus3Threshold = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is valid property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "RAG is a technology platform")]
        [DataMember]
        public Duration SLAStatus4Threshold
        {
            get { return slaStatus4Threshold; }
            set { slaStatus4Threshold = value; }

        }

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is valid property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "RAG is a technology platform")]
        [DataMember]
        public Duration SLAStatus5Threshold
        {
            get { return slaStatus5Threshold; }
            set { slaStatus5Threshold = value;}
        }

       
        /// <summary>
        /// Virtual with an empty body, so a derived class can add cleanup by overriding it.
        /// </summary>
        public virtual void Dispose()
        {

        }

        //this overload gets the value without making it negative
        public int GetDurationInSecs(Duration duration)
        {
            // Delegates with makeNegativeIfNecessary set to false, so a Duration flagged Negative
            // still yields a positive count.
            ArgumentValidator.ValidateForNotNull("duration", duration);
            bool makeNegativeIfNecessary = false;
            return this.GetDurationInSecs(duration, makeNegativeIfNecessary);
        }

        //this overload is to provide user the option to make the value negative or not
        public int GetDurationInSecs(Duration duration, bool makeNegativeIfNecessary)
        {
            ArgumentValidator.ValidateForNotNull("duration", duration);
            // Builds a TimeSpan from the four parts only, so any smaller unit is left out. For
            // example, 1 day 2 h 3 min 4 s gives 86400 + 7200 + 180 + 4 = 93784 seconds. The
            // TimeSpan constructor throws ArgumentOutOfRangeException if the parts exceed the
            // TimeSpan range.
            TimeSpan slaTs = new TimeSpan(duration.Days, duration.Hours, duration.Minutes, duration.Seconds);
            int thresholdDuration = (int)slaTs.TotalSeconds;
            // The sign is applied only when the Duration is flagged Negative and the caller asked
            // for it. With both true, 93784 becomes -93784; if either is false, it stays 93784.
            if (duration.Negative && makeNegativeIfNecessary)
            {
                thresholdDuration = (-thresholdDuration);
            }
            return thresholdDuration;
        }


        public override String ToString()
        {
            // Starts as true, so if any of the four thresholds is null the checks are skipped and
            // null is returned.
            bool isValid = true;
            if (this.SLAStatus2Threshold != null && this.SLAStatus3Threshold != null && this.SLAStatus4Threshold != null && this.SLAStatus5Threshold != null)
            {
                // Uses the unsigned overload, so the Negative flag never affects these tests. The
                // set is accepted when all four counts are above zero.
                if (GetDurationInSecs(this.SLAStatus2Threshold) > 0 && GetDurationInSecs(this.SLAStatus3Threshold) > 0 && GetDurationInSecs(this.SLAStatus4Threshold) > 0 && GetDurationInSecs(this.SLAStatus5Threshold) > 0)
                {
                    isValid = true;
                }
                else if (GetDurationInSecs(this.SLAStatus2Threshold) > 0 && GetDurationInSecs(this.SLAStatus3Threshold) <= 0)
                {
                    isValid = true;
                }
                else
                {
                    isValid = false;
                }
            }

            // Null stands for an accepted set and String.Empty for a rejected one, so callers have
            // to tell the two apart rather than display the result.
            if (isValid)
                return null;
            else
                return String.Empty;
        }

        private void Initialize()
        {

        }

        /// <summary>
        /// DataContractSerializer builds instances without calling a constructor, so this hook runs
        /// Initialize before the members are filled.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
