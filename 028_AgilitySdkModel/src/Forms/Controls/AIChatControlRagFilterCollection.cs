namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// A collection of <see cref="AIChatControlRagFilter"/> objects.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract(Name = "AIChatControlRagFilterCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIChatControlRagFilterCollection : BaseCollection<AIChatControlRagFilter, DalsaTix.Core.Model.Forms.Controls.AIChatControlRagFilter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIChatControlRagFilterCollection"/> class.
        /// </summary>
        public AIChatControlRagFilterCollection()
        {
        }
    }
}
