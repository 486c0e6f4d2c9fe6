/*
 * Data contract that pairs an AllowByDefault flag with a Resources array of strings; callers
 * decide how the flag applies to the resources. Initialize runs on construction and before
 * deserialization.
 */
#define CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class SecuritySetting
    {
        public SecuritySetting()
        {
            this.Initialize();
        }

        bool allowByDefault;
        [DataMember()]
        public bool AllowByDefault
        {
            get { return this.allowByDefault; }
            set { this.allowByDefault = value; }
        }

        string[] resources;
        [SuppressMessage("Microsoft.Performance", "CA1819", Justification = "This should be an array")]
        [DataMember()]
        public string[] Resources
        {
            // Returns the stored array itself, so a caller's changes to its elements show up in
            // this instance; the array is null until it is assigned.
            get { return this.resources; }
            set { this.resources = value; }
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
