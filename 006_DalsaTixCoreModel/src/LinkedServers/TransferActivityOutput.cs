using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.LinkedServers
{
    /// <summary>
    /// The output of a linked server activity in the repository.
    /// </summary>
    [DataContractAttribute]
    public class TransferActivityOutput
    {
        /// <summary>
        /// The error code from a transfer activity
        /// </summary>
        [DataMemberAttribute]
        public string ErrorCode { get; set; }

        /// <summary>
        /// The job id associated to the linked server import activity.
        /// </summary>
        [DataMemberAttribute]
        public string JobId { get; set; }

        /// <summary>
        /// Display this object in a friendly text format.
        /// </summary>
        /// <returns>The error codes as text, for traces and debugging.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text the same on every machine; null fields are
            // formatted as empty text.
            return string.Format(CultureInfo.InvariantCulture, "ErrorCode:{0}, JobId:{1}",
                ErrorCode,
                JobId);
        }
    }
}
