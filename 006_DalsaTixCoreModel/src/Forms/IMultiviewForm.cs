/*
 * Navigation settings that a multiview form exposes: layout direction, a short position value and
 * the menu text, each marked as a data member.
 */
#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Forms
{
    public interface IMultiviewForm
    { 
        [DataMember]
        bool IsHorizontalNavigation { get; set; }
         
        [DataMember]
        short NavigationPosition{ get; set; }

        [DataMember]
        string NavigationMenuText{ get; set; }
    }
}
