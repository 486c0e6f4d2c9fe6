/*
 * Holds frame appearance values as a data contract: two colours kept as strings, a border
 * thickness, and a width and height. Each of the five properties reads and writes one backing
 * field with no checks. The constructor and the deserializing callback both go through Initialize,
 * so an instance gets the same defaults whichever way it is made.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract]
    public class FrameSettings
    {
        private string borderColor;
        private string outerColor;
        /// <summary>
        /// Int16 limits the thickness to -32768..32767, and the setter accepts negatives; an int
        /// outside that range must be cast before assignment.
        /// </summary>
        private Int16 borderThickness;
        private double height;
        private double width;

        public FrameSettings()
        {
            Initialize();
        }

        [DataMember]
        public string BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                this.borderColor = value;
            }
        }

        [DataMember]
        public string OuterColor
        {
            get
            {
                return this.outerColor;
            }
            set
            {
                this.outerColor = value;
            }
        }

        [DataMember]
        public Int16 BorderThickness
        {
            get
            {
                return this.borderThickness;
            }
            set
            {
                this.borderThickness = value;
            }
        }

        [DataMember]
        public double Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        [DataMember]
        public double Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }
        
        /// <summary>
        /// Shared setup for both creation paths, so any default placed here also reaches objects
        /// rebuilt by the serializer.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// DataContractSerializer creates instances without calling the constructor, so this
        /// callback stands in for it. It runs before members are read, so values in the data
        /// override whatever Initialize sets, and only members absent from the data keep it.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
