/*
 * Pairs a resource identity with its extra settings; only the identity gets an empty default.
 */
namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ResourceExtraSettingsSummary
    {
        public ResourceExtraSettingsSummary()
        {
            Initialize();
        }

        [DataMember]
        public ResourceExtraSettings ResourceExtraSettings { get; set; }

        [DataMember]
        public ResourceIdentity Resource { get; set;}

        /// <summary>
        /// ResourceExtraSettings stays null until it is assigned or deserialized.
        /// </summary>
        private void Initialize()
        {
            this.Resource = new ResourceIdentity();
         }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
