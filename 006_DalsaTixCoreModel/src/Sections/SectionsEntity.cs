/*
 * The whole list of sections as a single data contract.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Sections
{
    [DataContract]
    public class SectionsEntity
    {
        /// <summary>
        /// DataContractSerializer skips constructors, so only instances built in code start with an
        /// empty list.
        /// </summary>
        public SectionsEntity()
        {
            this.Sections = new SectionEntityCollection();
        }

        [DataMember]
        public SectionEntityCollection Sections { get; set; }
    }
}
