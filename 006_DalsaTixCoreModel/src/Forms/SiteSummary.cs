/*
 * Describes a site: its identity, theme, header form, both navigation menus, modification date,
 * lock holder, category, and how the vertical menu collapses. Initialize gives every object-valued
 * member except LockedBy an empty instance, at construction and again before deserialization.
 */
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class SiteSummary
    {
        public SiteSummary()
        {
            Initialize();
        }

        [DataMember]
        public SiteIdentity SiteIdentity { get; set; }

        [DataMember]
        public ThemeSummary ThemeSummary { get; set; }

        [DataMember]
        public FormIdentity HeaderForm { get; set; }

        [DataMember]
        public NavigationMenuSummary HorizontalNavigationMenu { get; set; }

        [DataMember]
        public NavigationMenuSummary VerticalNavigationMenu { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }
        
        /// <summary>
        /// Initialize does not create this, so it stays null when nothing sets it.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// IsRequired = false lets payloads that lack these two flags still deserialize, and the
        /// flags are then left false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsVerticalNavMenuCollapsible { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsVerticalNavMenuCollapsed { get; set; }

        private void Initialize()
        {
            SiteIdentity = new SiteIdentity();
            ThemeSummary = new ThemeSummary();
            HeaderForm = new FormIdentity();
            HorizontalNavigationMenu = new NavigationMenuSummary();
            VerticalNavigationMenu = new NavigationMenuSummary();
            Category = new CategoryIdentity();
        }

        /// <summary>
        /// Required because the serializer skips constructors; it runs before member values arrive,
        /// so values in the payload overwrite these defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
