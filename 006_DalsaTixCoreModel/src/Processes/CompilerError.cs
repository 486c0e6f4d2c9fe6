/*
 * Data contract pairing one compiler error message with the identity of the process it belongs to.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model;

    [DataContract]
    public class CompilerError
    {
        #region Constructors

        public CompilerError()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// IsRequired makes deserialization fail when ErrorText is missing from the payload, and
        /// Order places it before ProcessIdentity in the serialized form.
        /// </summary>
        [DataMember(Name = "ErrorText", Order = 1, IsRequired = true)]
        public string ErrorText { get; set; }

        [DataMember(Name = "ProcessIdentity", Order = 2, IsRequired = true)]
        public ProcessIdentity ProcessIdentity { get; set; }

        #endregion Public properties

        #region Private methods

        private void Initialize()
        {
        }

        #endregion Private methods

        #region item serialization methods

        /// <summary>
        /// Runs Initialize before members are read, because the serializer does not call the
        /// constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods
    }
}
