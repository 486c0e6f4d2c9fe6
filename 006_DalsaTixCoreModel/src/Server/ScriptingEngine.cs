/*
 * Holds serializable scripting settings and keeps ScriptLanguages non-null whether the object is
 * constructed or deserialized.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class ScriptingEngine
    {
        #region Constructor

        public ScriptingEngine()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public bool UseDefaultPreloadScript { get; set; }

        [DataMember]
        public string DefaultScriptEngineName { get; set; }

        [DataMember]
        public ScriptLanguageCollection ScriptLanguages { get; set; }

        #endregion

        void Initialize()
        {
            ScriptLanguages = new ScriptLanguageCollection();
        }

        /// <summary>
        /// Data contract deserialization skips the constructor, so this runs Initialize first; a
        /// serialized ScriptLanguages then replaces the empty collection, and data without it still
        /// leaves it non-null.
        /// </summary>
        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
