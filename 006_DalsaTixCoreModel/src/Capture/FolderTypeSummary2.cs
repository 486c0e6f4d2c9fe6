/*
 * Summarizes one folder type: its id, name, whether it is a root folder, and its field groups.
 * Initialize creates only the FieldGroups collection, so Id and Name stay null and IsRootFolder
 * stays false until set.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class FolderTypeSummary2
    {
        #region C'tor(s)

        public FolderTypeSummary2()
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsRootFolder { get; set; }

        [DataMember]
        public FieldGroupCollection FieldGroups { get; set; }

        #endregion

        // Note Bene: this must be the last method in this class (after all fields)!

        #region Initialization

        private void Initialize()
        {
            // Running this before deserialization means a payload without FieldGroups still leaves
            // an empty, usable collection.
            FieldGroups = new FieldGroupCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
