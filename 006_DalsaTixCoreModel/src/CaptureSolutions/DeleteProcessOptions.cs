/*
 * Delete options for a process that add no data members to DeleteArtefactOptions, with
 * construction and deserialization both routed through the shared Initialize step.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    [DataContract]
    public class DeleteProcessOptions:DeleteArtefactOptions
    {
        public DeleteProcessOptions():base()
        {
            Initialize();
        }
        void Initialize()
        {
        }

        /// <summary>
        /// Data-contract deserialization does not call the constructor, so this callback runs
        /// Initialize for deserialized instances too.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
