using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Navigation
{
    /// <summary>
    /// The control type a navigation menu is shown with.
    /// </summary>
    [DataContract]
    public class NavigationControlIdentity
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
