/*
 * Declares the data-contract list of Section items, paired with the core-model section type
 * through the generic base collection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Sections
{
    [CollectionDataContract(Name = "SectionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SectionCollection : BaseCollection<Section, DalsaTix.Core.Model.Sections.SectionEntity>
    {
        #region Public Constructors

        public SectionCollection()
            : base()
        {
        }

        #endregion Public Constructors
    }
}
