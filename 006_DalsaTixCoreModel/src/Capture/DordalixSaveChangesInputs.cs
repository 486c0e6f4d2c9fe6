/*
 * Input for saving changes to one item, given by id, with a flag for folder versus document and a
 * collection of field inputs. Initialize supplies an empty id, false and an empty Fields
 * collection on construction and before deserialization, so Fields is never null unless assigned
 * null.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class DordalixSaveChangesInputs
    {
        #region C'tor(s)

        public DordalixSaveChangesInputs()
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public bool IsFolder { get; set; }

        [DataMember]
        public DordalixFieldInputCollection Fields { get; set; }

        #endregion

        // Note Bene: this must be the last method in this class (after all fields)!
        #region Initialization

        private void Initialize()
        {
            Id = string.Empty;
            IsFolder = false;
            // A payload without Fields therefore yields an empty collection, so callers can
            // iterate it without a null check.
            Fields = new DordalixFieldInputCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
