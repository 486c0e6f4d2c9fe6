/*
 * Input for validating a single field on an item given by id, with a flag telling folder from
 * document. Initialize gives an empty id, false and a new DordalixFieldInput. That input in turn
 * starts with empty Id and Value, so a default instance holds no null strings at any level.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class DordalixValidateFieldInputs
    {
        #region C'tor(s)

        public DordalixValidateFieldInputs()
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
        public DordalixFieldInput Field { get; set; }

        #endregion

        // Note Bene: this must be the last method in this class (after all fields)!
        #region Initialization

        private void Initialize()
        {
            Id = string.Empty;
            IsFolder = false;
            // A fresh field object is created each time, so two requests never share one Field
            // instance.
            Field = new DordalixFieldInput();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
