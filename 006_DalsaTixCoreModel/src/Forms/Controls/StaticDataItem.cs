/*
 * Serializable item with display text, a value, a default flag, and an Id that fills itself in the
 * first time it is read.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class StaticDataItem
    {
        public StaticDataItem()
        {
            this.Initialize();
        }

        string id;
        [DataMember()]
        public string DisplayText { get; set; }

        [DataMember()]
        public string Id
        {
            get
            {
                // On read, an Id that is null or empty is replaced by BinaryConverter.GenerateGuid
                // and kept, so later reads return the same value; assigning null or empty makes
                // the next read generate a new one.
                if (string.IsNullOrEmpty(this.id))
                {
                    this.id = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
                }
                return this.id;
            }
            set { this.id = value; }
        }

        [DataMember()]
        public string Value { get; set; }

        [DataMember()]
        public bool IsDefaultValue { get; set; }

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
