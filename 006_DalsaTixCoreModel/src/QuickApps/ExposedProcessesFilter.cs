using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.QuickApps
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Filter that defines which exposed processes must be retrieved whe accessing "/exposed.svc/processes".
    /// </summary>
    [DataContract]
    public class ExposedProcessesFilter
    {
        #region Construction

        /// <summary>
        /// Construction of the Exposed Process Filter.
        /// </summary>
        public ExposedProcessesFilter()
        {
            Initialize();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a flag that specifies if the exposed processes must be synchronous, non-syncrhonous or both. 
        /// If undefined, both synchronous and non-synchronous processes must be retrieved.
        /// </summary>
        /// <value>True if we only want the exposed processes that are synchronous.</value>
        [DataMember]
        public bool SynchronousOnly { get; set; }

        #endregion

        #region Deserialization

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // False means both synchronous and non-synchronous processes are returned. A bool has
            // no separate unset state.
            this.SynchronousOnly = false;
        }

        /// <summary>
        /// Method invoked during the deserialization process.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // A payload that omits SynchronousOnly therefore deserializes to false and requests
            // both kinds, because the serializer does not run the constructor.
            this.Initialize();
        }

        #endregion
    }
}
