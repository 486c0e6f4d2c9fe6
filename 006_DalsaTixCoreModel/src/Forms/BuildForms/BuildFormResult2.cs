using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
    /// <summary>
    /// Form build result for sever operation
    /// </summary>
    [DataContract()]
    public class BuildFormResult2
    {
        /// <summary>
        /// Constructor to initialize the collection
        /// </summary>
        public BuildFormResult2()
        {
            // Errors and Forms are never null on a new instance, so callers can add to them or
            // read Count without a null check.
            Initialize();
        }

        /// <summary>
        /// Form build error
        /// </summary>
        [DataMember()]
        public StringCollection Errors { get; set; }

        /// <summary>
        /// Collection of form built with identity
        /// </summary>
        [DataMember()]
        public FormIdentityCollection Forms { get; set; }

        /// <summary>
        /// Initialize the type of collection for data member
        /// </summary>
        private void Initialize()
        {
            Errors = new StringCollection();
            this.Forms = new FormIdentityCollection();
        }

        [OnSerializing()]
        private void OnSerializing(StreamingContext context)
        {
        }

        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so this rebuilds both collections; a
            // payload that omits either member still yields an empty collection rather than null.
            Initialize();
        }

    }
}
