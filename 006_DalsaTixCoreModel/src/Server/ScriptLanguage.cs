/*
 * Serializable data contract describing a script language by its engine name, a sample script and
 * a preload script, each held as a string.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class ScriptLanguage
    {
        [DataMember]
        public string ScriptEngineName { get; set; }

        [DataMember]
        public string SampleScript { get; set; }

        [DataMember]
        public string PreloadScript { get; set; }
    }
}
