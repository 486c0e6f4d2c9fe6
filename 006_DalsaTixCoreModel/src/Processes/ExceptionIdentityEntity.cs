using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Class ExceptionIdentityEntity
    /// </summary>
    [DataContract]
    public class ExceptionIdentityEntity
    {
        /// <summary>
        /// Gets or sets the filter for the types of exceptions to be returned.
        /// </summary>
        /// <value>The exceptions filter.</value>
        [DataMember]
        public ExceptionFilter ExceptionsFilter
        {
            // The only member; a missing element gives the enum's default value.
            get;
            set;
        }
    }
}
