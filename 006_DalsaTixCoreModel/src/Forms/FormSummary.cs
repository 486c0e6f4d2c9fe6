/*
 * Summarizes a form: its identity, header form, horizontal and vertical navigation menus, status,
 * modification dates, and touch and toolbar settings. The nullable Use* and ToolBarsEnabled flags
 * can hold no value as well as true or false. The constructor and deserialization share
 * Initialize, so the identity and menu members start as empty objects. The two menu identity
 * properties carry no DataMember attribute and so are not part of the serialized form.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Navigation;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class FormSummary
    {
        public FormSummary()
        {
            Initialize();
        }

        [DataMember]
        public FormIdentity FormIdentity { get; set; }
       
        [DataMember]
        public FormIdentity HeaderIdentity { get; set; }

        [DataMember]
        public NavigationMenuSummary HorizontalNavigationMenu { get; set; }

        [DataMember]
        public NavigationMenuSummary VerticalNavigationMenu { get; set; }

        /// <summary>
        /// The horizontal menu the forms server deploys with the form (the form's own or its site's).
        /// </summary>
        public NavigationMenuIdentity HorizontalNavigationMenuIdentity { get; set; }

        /// <summary>
        /// The vertical menu the forms server deploys with the form (the form's own or its site's).
        /// </summary>
        public NavigationMenuIdentity VerticalNavigationMenuIdentity { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public FormStatus Status { get; set; }

        [DataMember]
        public DateTime InternalModifiedDate { get; set; }

        [DataMember]
        public DateTime HeaderInternalModifiedDate { get; set; }

        [DataMember]
        public bool TouchEnabled { get; set; }

        [DataMember]
        public bool? UseHeader { get; set; }

        [DataMember]
        public bool? UseHorizontalNavigation { get; set; }

        [DataMember]
        public bool? UseVerticalNavigation { get; set; }

        [DataMember]
        public FormType FormType { get; set; }

        [DataMember]
        public FormActionCollection TouchNavigations { get; set; }

        [DataMember]
        public bool? ToolBarsEnabled { get; set; }

        /// <summary>
        /// Only object-valued members get instances here; the dates, flags and FormType keep type
        /// defaults, and TouchNavigations stays null unless it is set.
        /// </summary>
        private void Initialize()
        {
            FormIdentity = new FormIdentity();
            HeaderIdentity = new FormIdentity();          
            HorizontalNavigationMenu = new NavigationMenuSummary();
            VerticalNavigationMenu = new NavigationMenuSummary();
        }

        /// <summary>
        /// Needed because the serializer creates the object without calling the constructor. The
        /// two menu identity properties are still null after deserialization, since nothing here or
        /// in the payload sets them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
