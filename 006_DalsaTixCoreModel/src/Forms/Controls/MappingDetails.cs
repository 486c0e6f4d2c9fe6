/*
 * Carries a Source string and a Value string as a serializable data contract. Both stay null until
 * they are assigned, and Initialize runs from the constructor and again before deserialization.
 */
#define CODE_ANALYSIS
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class MappingDetails
    {
        public MappingDetails()
        {
            this.Initialize();
        }

        string source;
        /// <summary>
        /// SuppressMessage attributes are compiled in only when CODE_ANALYSIS is defined, which the
        /// #define at the top of the file provides.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        [DataMember()]
        public string Source
        {
            get { return this.source; }
            set { this.source = value; }
        }

        
        string value;
        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        [DataMember()]
        public string Value
        {
            get { return this.value; }
            // The field has the same name as the setter's implicit parameter, so this. is needed
            // to assign the field and not the parameter to itself.
            set { this.value = value; }
        }


        #region Initialization/Constructor
        void Initialize()
        { }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
    }
}
