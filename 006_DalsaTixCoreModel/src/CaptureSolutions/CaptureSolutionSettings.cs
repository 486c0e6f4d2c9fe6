/*
 * Holds the set of processes a capture solution allows. The collection starts empty both on
 * construction and before deserialization, so readers need no null check unless a caller or
 * payload assigns null.
 */
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Represents capture solution settings model class.</summary>
    [DataContract]
    public class CaptureSolutionSettings
    {
        /// <summary>Constructor.</summary>
        public CaptureSolutionSettings()
        {
            Initialize();
        }

        #region public

        /// <summary>Allowed processes</summary>
        [DataMember]
        public AllowedProcessCollection AllowedProcesses { get; set; }

        #endregion

        #region private

        private void Initialize()
        {

            // Each instance gets its own new collection, so two settings objects never share one
            // list.
            AllowedProcesses = new Processes.AllowedProcessCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
