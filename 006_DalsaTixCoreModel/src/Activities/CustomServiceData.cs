/*
 * Carries a custom service's owner and its input and output parameter lists. On construction and
 * before deserialization, Owner defaults to an empty string and both lists to empty collections.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.BusinessRules;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract()]
    public class CustomServiceData
    {
        public CustomServiceData()
        {
            Initialize();
        }

        [DataMember]
        public string Owner { get; set; }

        [DataMember]
        public ParameterDetailsCollection Inputs { get; set; }

        [DataMember]
        public ParameterDetailsCollection Outputs { get; set; }

        void Initialize()
        {
            Owner = string.Empty;
            Inputs = new ParameterDetailsCollection();
            Outputs = new ParameterDetailsCollection();
        }

        /// <summary>
        /// The data contract serializer skips constructors; without this, members missing from the
        /// payload would be null.
        /// </summary>
        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
