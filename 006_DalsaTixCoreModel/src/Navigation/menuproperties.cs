using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Navigation
{
    /// <summary>
    /// The display properties of a navigation menu: the size of its items.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Named as the menu XML names it.")]
    [DataContract]
    public class menuproperties
    {
        [DataMember]
        public int itemwidth { get; set; }

        [DataMember]
        public int itemheight { get; set; }
    }
}
