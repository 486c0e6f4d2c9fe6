using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.LinkedServers
{
    #region TransformationInfo

    /// <summary>
    /// Binary data transferred to a linked server, with its transfer information.
    /// </summary>
    [DataContract()]
    public class TransformationInfo
    {

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TransformationInfo()
        {
            Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Info pertaining to transfer and conversion
        /// </summary>
        [DataMember()]
        public TransferBinaryInfo TransferBinaryInfo
        {
            get;
            set;
        }

        /// <summary>
        /// The data in the file, that was either streamed or read in its binary state.
        /// </summary>
        [DataMember()]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Ok")]
        public byte[] Data
        {
            // Nothing initializes Data, so it is null until assigned or read from a payload.
            get;
            set;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Initializes this object.
        /// </summary>
        private void Initialize()
        {
            this.TransferBinaryInfo = new TransferBinaryInfo();
        }


        /// <summary>
        /// The serializer skips the constructor, so this gives a non-null TransferBinaryInfo even
        /// when the payload omits it. A value in the payload replaces it.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
    #endregion
}
