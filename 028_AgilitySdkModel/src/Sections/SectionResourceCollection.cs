/*
 * Declares the data-contract list of SectionResource items, paired with the core SectionResources
 * type through the generic base, adding only a parameterless constructor.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Sections
{
    [CollectionDataContract(Name = "SectionResourceCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SectionResourceCollection : BaseCollection<SectionResource, DalsaTix.Core.Model.Sections.SectionResources>
    {
        #region Public Constructors

        public SectionResourceCollection()
            : base()
        {
        }

        #endregion Public Constructors
    }
}
