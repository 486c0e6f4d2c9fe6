#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Assets
{
    /// <summary>
    /// Contains template information.
    /// </summary>
    [DataContract]
    public class TemplateInfo
    {
        /// <summary>
        /// Constructor used by framework during deserialization.
        /// </summary>
        public TemplateInfo()
        {
            // Starts with an empty list for local construction. The serializer does not call this
            // constructor.
            this.DocumentTemplates = new AssetSummaryCollection();
        }

        /// <summary>
        /// DocumentTemplates list.
        /// </summary>
        [DataMember]
        public AssetSummaryCollection DocumentTemplates { get; set; }

    }
}
