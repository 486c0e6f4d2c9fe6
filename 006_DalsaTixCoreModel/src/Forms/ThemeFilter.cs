/*
 * Narrows a theme lookup to one category, its only criterion.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class ThemeFilter
    {
        [DataMember]
        public CategoryIdentity Category { get; set; }
    }
}
