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

        /// <summary>Whether the control can show the menu vertically (NAVIGATION_CONTROLS.VERTICAL_SUPPORTED).</summary>
        [DataMember]
        public bool UseVertical { get; set; }

        /// <summary>Whether the control can show the menu horizontally (NAVIGATION_CONTROLS.HORIZONTAL_SUPPORTED).</summary>
        [DataMember]
        public bool UseHorizontal { get; set; }
    }
}
