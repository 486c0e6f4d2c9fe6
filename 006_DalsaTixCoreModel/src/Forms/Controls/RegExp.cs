/*
 * Holds a Name string and an Expression string, neither checked here, as a data contract;
 * Initialize also runs before deserialization because the serializer skips the constructor.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class RegExp
    {
        public RegExp()
        {
            this.Initialize();
        }

        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public string Expression { get; set; }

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
