using System;
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
    #region Theme
    /// <summary>
    /// Every Theme starts with a new ThemeIdentity carrying a generated id. All other members keep
    /// their type defaults: null strings, 0, false and DateTime.MinValue.
    /// </summary>
    [DataContract()]
    public class Theme
    {
        #region construction

        /// <summary>
        /// Constructor
        /// </summary>
        public Theme()
        {
            // DataContractSerializer does not run this constructor, so OnDeserializing repeats
            // Initialize.
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the ThemeIdentity for the Theme.
        /// </summary>
        [DataMember()]
        public ThemeIdentity ThemeIdentity
        {
            // Data member names are taken from the property names. Renaming a property changes the
            // serialized name, and older payloads then leave it at its default.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the CategoryIdentity for the Theme.
        /// </summary>
        [DataMember()]
        public CategoryIdentity CategoryIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Description for the Theme.
        /// </summary>
        [DataMember()]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultFont for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultFont
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultFontSize for the Theme.
        /// </summary>
        [DataMember()]
        public int DefaultFontSize
        {
            // 0 when absent. Nothing here checks for a positive size.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultFontBold for the Theme.
        /// </summary>
        [DataMember()]
        public bool DefaultFontBold
        {
            // The four font flags default to false when the payload omits them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultFontItalics for the Theme.
        /// </summary>
        [DataMember()]
        public bool DefaultFontItalics
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultFontStrike for the Theme.
        /// </summary>
        [DataMember()]
        public bool DefaultFontStrike
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultFontULine for the Theme.
        /// </summary>
        [DataMember()]
        public bool DefaultFontULine
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultBackColour for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultBackColour
        {
            // Colours are kept as plain strings. No format is checked here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultForeColour for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultForeColour
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultAssociatedStyleSheetLocation for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultAssociatedStyleSheetLocation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultCheckBoxStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultCheckBoxStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultDropDownStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultDropDownStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultHRuleStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultHRuleStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultLabelStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultLabelStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultHyperlinkStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultHyperlinkStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultRadioButtonStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultRadioButtonStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultPanelStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultPanelStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTabDefaultStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTabDefaultStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTabHoverStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTabHoverStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTabSelectedStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTabSelectedStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTableAlternateRowStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTableAlternateRowStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTableFrameStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTableFrameStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTableHeaderStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTableHeaderStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTableSelectedRowStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTableSelectedRowStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTableTableRowStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTableTableRowStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTableBackgroundColorStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTableBackgroundColorStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTextBoxStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTextBoxStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultButtonStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultButtonStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultCalendarStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultCalendarStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the LastModifiedUser for the Theme.
        /// </summary>
        [DataMember()]
        public ResourceIdentity LastModifiedUser
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the LastModifiedDate for the Theme.
        /// </summary>
        [DataMember()]
        public DateTime LastModifiedDate
        {
            // Stays DateTime.MinValue when the payload carries no date.
            get;
            set;
        }



        /// <summary>
        /// Gets or sets the DefaultMenuDefaultStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultMenuDefaultStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultMenuHoverStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultMenuHoverStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultHeaderStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultHeaderStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultFooterStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultFooterStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultContentStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultContentStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultHeaderOrFooterStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultHeaderOrFooterStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultListRowStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultListRowStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultListAlternateRowStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultListAlternateRowStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultListSelectedRowStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultListSelectedRowStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultImageButtonStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultImageButtonStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultCalendarButtonStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultCalendarButtonStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTableButtonStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTableButtonStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultPickerButtonStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultPickerButtonStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultCellHeaderStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultCellHeaderStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultPanelStatusBarStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultPanelStatusBarStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultPanelErrorStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultPanelErrorStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultCaptureConfirmedStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultCaptureConfirmedStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultCaptureNotConfirmedStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultCaptureNotConfirmedStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTreeSelectedNodeStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTreeSelectedNodeStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultTreeMultipleSelectNodeStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultTreeMultipleSelectNodeStyle
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the DefaultCCMGeneral for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultCCMGeneral
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultCCMGroupHeader for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultCCMGroupHeader
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultFileUploadButtonStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultFileUploadButtonStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultCellStyle for the Theme.
        /// </summary>
        [DataMember()]
        public string DefaultCellStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the H1 style for the Theme.
        /// </summary>
        /// <value>The default form header style H1.</value>
        [DataMember()]
        public string DefaultH1Style
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the H2 style for the Theme.
        /// </summary>
        /// <value>The default form header style H2.</value>
        [DataMember()]
        public string DefaultH2Style
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the H3 style for the Theme.
        /// </summary>
        /// <value>The default form header style H3.</value>
        [DataMember()]
        public string DefaultH3Style
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the H4 style for the Theme.
        /// </summary>
        /// <value>The default form header style H4.</value>
        [DataMember()]
        public string DefaultH4Style
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the H5 style for the Theme.
        /// </summary>
        /// <value>The default form header style H5.</value>
        [DataMember()]
        public string DefaultH5Style
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the H6 style for the Theme.
        /// </summary>
        /// <value>The default form header style H6.</value>
        [DataMember()]
        public string DefaultH6Style
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DesktopSenchaTheme for the Theme.
        /// </summary>
        [DataMember()]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sencha", Justification = "its required")]
        public DesktopTheme DesktopSenchaTheme
        {
            // SuppressMessage affects only code analysis and has no runtime effect. Initialize
            // does not set this member, so it keeps its type default when absent.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TouchSenchaTheme for the Theme.
        /// </summary>
        [DataMember()]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sencha", Justification = "its required")]
        public TouchTheme TouchSenchaTheme
        {
            // Like DesktopSenchaTheme, this is not set by Initialize.
            get;
            set;
        }

        /// <summary>
        /// With no Order given, data members are written in alphabetical order. The place of a
        /// property in this file does not change the serialized order.
        /// </summary>
        [DataMember()]
        public string DefaultToolBarButtonStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Has no DataMember, so it is never serialized. After deserialization it is null, because
        /// Initialize does not set it.
        /// </summary>
        public string DefaultStyleSheetContent
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OverrideStyle for the Theme.
        /// </summary>
        [DataMember()]
        public bool OverrideStyle
        {
            // false when absent, as is DisplayRightToLeft.
            get;
            set;
        }

        [DataMember()]
        public string DefaultPrimaryButtonStyle
        {
            get;
            set;
        }
        [DataMember()]
        public string DefaultTooltipStyle
        {
            get;
            set;
        }
        [DataMember()]
        public string DefaultVerticalMenuStyle
        {
            get;
            set;
        }
        [DataMember()]
        public string DefaultVerticalMenuHoverStyle
        {
            get;
            set;
        }
        /// <summary>
        /// false unless the payload sets it.
        /// </summary>
        [DataMember()]
        public bool DisplayRightToLeft
        {
            get;
            set;
        }
        [DataMember()]
        public string DefaultSuccessButtonStyle
        {
            get;
            set;
        }
        [DataMember()]
        public string DefaultAlertButtonStyle
        {
            get;
            set;
        }
        [DataMember()]
        public string DefaultDarkButtonStyle
        {
            get;
            set;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Initializes the object.
        /// </summary>
        private void Initialize()
        {
            // Must be created before its Id is assigned below.
            this.ThemeIdentity = new ThemeIdentity();

            // Kept only if the payload has no ThemeIdentity. A ThemeIdentity in the payload
            // replaces this object and its id.
            this.ThemeIdentity.Id = BinaryConverter.GenerateGuid();
        }

        #endregion

        #region serialization methods

        /// <summary>
        /// Called on deserialization.
        /// Initializes Object.
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before any member is read, so payload values overwrite these defaults.
            Initialize();
        }

        #endregion
    }
    #endregion
}
