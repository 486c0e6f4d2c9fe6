/*
 * Holds a levelness check's settings as a data contract: an on/off flag plus pitch and roll pairs
 * of declination and threshold values. Each value is a short integer in its own field, passed
 * through its property unchanged. Construction and deserialization both run Initialize, so any
 * default there applies whichever way an instance is made.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract]
    public class LevelnessThreshold
    {
        /// <summary>
        /// A bool field starts false, so a new instance is disabled unless Initialize or the
        /// serialized data says otherwise.
        /// </summary>
        private bool enabled;
        /// <summary>
        /// The four Int16 fields start at zero and accept -32768..32767, and the properties do no
        /// range or sign check.
        /// </summary>
        private Int16 declinationPitch;
        private Int16 declinationRoll;
        private Int16 thresholdPitch;
        private Int16 thresholdRoll;

        public LevelnessThreshold()
        {
            Initialize();
        }

        [DataMember]
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }

        [DataMember]
        public Int16 DeclinationPitch
        {
            get
            {
                return this.declinationPitch;
            }
            set
            {
                this.declinationPitch = value;
            }
        }

        [DataMember]
        public Int16 DeclinationRoll
        {
            get
            {
                return this.declinationRoll;
            }
            set
            {
                this.declinationRoll = value;
            }
        }

        [DataMember]
        public Int16 ThresholdPitch
        {
            get
            {
                return this.thresholdPitch;
            }
            set
            {
                this.thresholdPitch = value;
            }
        }

        [DataMember]
        public Int16 ThresholdRoll
        {
            get
            {
                return this.thresholdRoll;
            }
            set
            {
                this.thresholdRoll = value;
            }
        }

        /// <summary>
        /// Empty, so every field keeps its type default: Enabled is false and all four Int16 values
        /// are 0.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// The serializer bypasses the constructor, so this runs Initialize first and the stored
        /// members then overwrite its values. For example, data holding only Enabled=true leaves
        /// the four Int16 members at whatever Initialize set.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
