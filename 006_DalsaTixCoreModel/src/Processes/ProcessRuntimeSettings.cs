/*
 * Data contract pairing a process identity with its business process runtime settings, both
 * created as fresh instances so neither starts null.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessRuntimeSettings
    {
        #region Constructors

        public ProcessRuntimeSettings()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region public properties

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public BusinessProcessSettings RuntimeSettings { get; set; }

        #endregion public properties

        #region Private methods
        private void Initialize()
        {
            this.ProcessIdentity = new ProcessIdentity();
            this.RuntimeSettings = new BusinessProcessSettings();
        }
        #endregion Private methods
        #region item serialization methods

        /// <summary>
        /// The serializer creates the object without its constructor, so this hook re-creates both
        /// members first; values present in the payload then overwrite them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods

    }
}
