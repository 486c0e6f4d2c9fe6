/*
 * Defines the serializable data for a custom action menu: a set of CSS class lists and class names
 * for styling the menu, and menu items that each carry text, an icon, a confirmation message and
 * the actions to run. Each class sets up its collections both in its constructor and in an
 * OnDeserializing hook, because DataContractSerializer skips constructors. As a result, the lists
 * and action collections are never null after either path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class CustomActionMenuStyles
    {
        public CustomActionMenuStyles()
        {
            Initialize();
        }

        /// <summary>
        /// This property has no DataMember attribute, so it is not serialized; after
        /// deserialization it is always a fresh empty list.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kta", Justification = "This is Ok.")]
        public List<String> KtaMenuBodyCss { get; set; }

        [DataMember()]
        public List<string> NoIconMenuCss { get; set; }
        [DataMember()]
        public List<string> NoIconMenuItemTextCss { get; set; }

        [DataMember()]
        public List<string> NoIconMenuItemActiveCss { get; set; }

        [DataMember()]
        public List<string> NoIconMenuItemLinkCss { get; set; }

        [DataMember()]
        public List<string> NoIconMenuItemLinkItemTextCss { get; set; }

        /// <summary>
        /// The class-name strings are not set in Initialize, so they stay null until assigned or
        /// deserialized.
        /// </summary>
        [DataMember()]
        public string NoIconClassName { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kta", Justification = "The name is correct.")]
        [DataMember()]
        public string KtaMenuBodyClassName { get; set; }

        /// <summary>
        /// Only the lists are created here; the two class-name strings are left alone.
        /// </summary>
        protected void Initialize()
        {
            KtaMenuBodyCss = new List<string>();
            NoIconMenuCss = new List<string>();
            NoIconMenuItemTextCss = new List<string>();
            NoIconMenuItemActiveCss = new List<string>();
            NoIconMenuItemLinkCss = new List<string>();
            NoIconMenuItemLinkItemTextCss = new List<string>();
        }

        /// <summary>
        /// Creates the lists before stored values are read, so lists missing from the data end up
        /// empty rather than null.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }


    [DataContract()]
    public class CustomActionMenuItem
    {
        public CustomActionMenuItem()
        {
            Initialize();
        }

        [DataMember()]
        public CustomActionMenuItemIdentity Identity { get; set; }

        [DataMember()]
        public String Text { get; set; }

        [DataMember()]
        public MappedItem Icon { get; set; }

        [DataMember()]
        public bool LoadImageFromStore { get; set; }

        [DataMember()]
        public bool CausesValidation { get; set; }

        [DataMember()]
        public MappedItem ConfirmationMessage { get; set; }

        [DataMember()]
        public FormActionSummaryCollection Actions { get; set; }
        
        /// <summary>
        /// Identity, Icon and ConfirmationMessage are not set here and stay null unless assigned;
        /// Text starts empty and Actions starts as an empty collection.
        /// </summary>
        protected void Initialize()
        {
            Text = String.Empty;
            Actions = new FormActionSummaryCollection();
        }

        /// <summary>
        /// Runs before the stored members are read, so an item without stored Text or Actions keeps
        /// the empty defaults.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
