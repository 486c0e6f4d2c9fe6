/*
 * Pairs the forms requested for building with the identities of forms already built; both
 * collections start empty.
 */
namespace DalsaTix.Core.Model.CaptureSolutions
{
    using System.Runtime.Serialization;
    using Forms;
    using Forms.BuildForms;

    [DataContract]
    public class CaptureSolutionForms
    {
        public CaptureSolutionForms()
        {
            this.Initialize();
        }

        [DataMember]
        public BuildFormInfoCollection FormsToBuild
        {
            get;
            set;
        }

        [DataMember]
        public FormIdentityCollection BuiltForms
        {
            get;
            set;
        }

        private void Initialize()
        {
            this.FormsToBuild = new BuildFormInfoCollection();
            this.BuiltForms = new FormIdentityCollection();
        }

        /// <summary>
        /// Runs before data members are read, since the serializer skips the constructor; an absent
        /// collection member stays empty rather than null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
