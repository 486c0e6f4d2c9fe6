using System;

using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Navigation;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Show Navigation Action - Displays the site navigation values to the user via a popup menu.
    /// </summary>
    [DataContract()]
    public class ShowNavigationAction : FormAction
    {
        #region Constructor
        /// <summary>
        ///  Default constructor.
        /// </summary>
        public ShowNavigationAction()
        {
            // Defaults are a left menu, an empty menu identity and site navigation turned on.
            this.Initialize();
        }
        #endregion

        #region MenuDirection Property
        /// <summary>
        /// The menu direction for the menu
        /// </summary>
        [DataMember()]
        public MenuDirection MenuDirection { get; set; }
        #endregion

        #region MenuIdentity Property
        /// <summary>
        /// Represents the menu being shown.
        /// </summary>
        [DataMember()]
        public NavigationMenuIdentity NavigationMenuIdentity { get; set; }
        #endregion

        #region UseSiteNavigation Property
        /// <summary>
        /// Whether the site navigation is used.
        /// </summary>
        [DataMember()]
        public bool UseSiteNavigation { get; set; }
        #endregion

        #region SiteNavigationToUse Property
        /// <summary>
        /// The site navigation to use.
        /// </summary>
        [DataMember()]
        public Enumerations.SiteNavigation SiteNavigationToUse { get; set; }
        #endregion

        #region Method to Initialize object

        /// <summary>
        /// Default initialization on constructor
        /// </summary>
        private void Initialize()
        {
            // Serialized values override these defaults. A member missing from older data keeps
            // the default instead of zero, null or false.
            MenuDirection = Enumerations.MenuDirection.Left;
            NavigationMenuIdentity = new NavigationMenuIdentity();
            UseSiteNavigation = true;
        }
        #endregion

        #region OnDeserializing  
        /// <summary>
        /// OnDeserializing (for versioning)
        /// </summary>
        /// <param name="context"> The context. </param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, because the data contract serializer does not
            // call the constructor.
            Initialize();
        }
        #endregion
    }
}
