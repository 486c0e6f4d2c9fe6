/*
 * Holds a form theme as a serializable data contract and maps it to and from the core model's
 * Theme. The theme covers font settings, colours, dozens of named style strings, two Int16 values
 * stored as core enumerations, and the last-modified user and date. ConvertToCoreModel builds a
 * fresh core Theme from the current values, while ConvertFromCoreModel overwrites this instance in
 * place from a core Theme. Seven properties are backed by private fields and raise PropertyChanged
 * from their setters through OnPropertyChanged; the remaining properties are auto-properties that
 * raise nothing. Both conversions read or fill LastModifiedUser without a null check, and
 * ExtensionData is copied by neither.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces;
using Enumeration = DalsaTix.Core.Model.Enumerations;
using CoreModel = DalsaTix.Core.Model.Forms;
using Category = Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Forms
{
    /// <summary>
    /// Data contract to source/contain the  Theme information.
    /// </summary>
    [DataContract(Name = "Theme", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Theme : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Theme>
    {
        /// <summary>
        /// Backing field for CategoryIdentity, kept so the setter can raise PropertyChanged after
        /// storing the value. It starts null, so CategoryIdentity stays null until it is assigned
        /// or filled by ConvertFromCoreModel.
        /// </summary>
        private Agility.Sdk.Model.Categories.CategoryIdentity category;
        /// <summary>
        /// Backing field for DefaultFont; null until assigned, and a null font is passed to the
        /// core model as null.
        /// </summary>
        private string defaultFont;
        /// <summary>
        /// Backing field for DefaultFontSize; it starts at 0 and no range is enforced, so any int,
        /// including 0 or a negative value, passes through both conversions unchanged.
        /// </summary>
        private int fontSize;
        /// <summary>
        /// Backing field for DefaultFontStrike; false until assigned.
        /// </summary>
        private bool fontStrike;
        /// <summary>
        /// Backing field for the DefaultFontULine property; the serialized name comes from the
        /// DataMember attribute on the property, not from this field's name.
        /// </summary>
        private bool fontUnderline;
        /// <summary>
        /// Backing field for OverrideStyle; false until assigned.
        /// </summary>
        private bool overrideStyle;
        /// <summary>
        /// Backing field for DefaultPrimaryButtonStyle; null until assigned.
        /// </summary>
        private string defaultPrimaryButtonStyle;

        /// <summary>
        /// Instantiates the Theme data contract.
        /// </summary>
        public Theme()
        {
            // Gives a directly constructed theme a non-null identity; ConvertFromCoreModel
            // replaces it only when the core theme has an identity of its own.
            this.ThemeIdentity = new ThemeIdentity();
            // Both conversion methods call into LastModifiedUser without checking for null, so
            // this instance is what makes a freshly built Theme convertible. An instance created
            // by DataContractSerializer skips this constructor, so there it holds only what the
            // incoming data supplied.
            this.LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
        }

        /// <summary>
        /// Gets and sets the ThemeIdentity.
        /// </summary>
        [DataMember(Name = "ThemeIdentity", Order = 1, IsRequired = false)]
        public ThemeIdentity ThemeIdentity { get; set; }

        /// <summary>
        /// Gets and sets the CategoryIdentity. 
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
        public Category.CategoryIdentity CategoryIdentity
        {
            get
            {
                return this.category;
            }
            set
            {
                // The value is stored before notifying, so a PropertyChanged handler that reads
                // CategoryIdentity already sees the new value.
                this.category = value;
                // Raised on every assignment, even when the new value is the same object as the
                // old one.
                OnPropertyChanged("CategoryIdentity");
            }
        }

        /// <summary>
        /// Gets and sets the Description.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public String Description { get; set; }

        /// <summary>
        /// Gets and sets the DefaultFont. 
        /// </summary>
        [DataMember(Name = "DefaultFont", Order = 4, IsRequired = false)]
        public string DefaultFont
        {
            get
            {
                return this.defaultFont;
            }
            set
            {
                // Stored first so handlers reading DefaultFont during the notification get the new
                // string.
                this.defaultFont = value;
                // The string must match the property name, because listeners filtering by name
                // would otherwise miss the change; renaming the property means updating this
                // literal too.
                OnPropertyChanged("DefaultFont");
            }
        }

        /// <summary>
        /// Gets and sets the DefaultFontSize.
        /// </summary>
        [DataMember(Name = "DefaultFontSize", Order = 5, IsRequired = false)]
        public int DefaultFontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                // No validation: a size of 0, a negative size or a very large size is stored and
                // later copied to the core model as it is.
                this.fontSize = value;
                // Raised even when the size is unchanged, for example when ConvertFromCoreModel
                // copies 12 over an existing 12.
                OnPropertyChanged("DefaultFontSize");
            }
        }

        /// <summary>
        /// Gets and sets the DefaultFontBold. 
        /// </summary>
        [DataMember(Name = "DefaultFontBold", Order = 6, IsRequired = false)]
        public bool DefaultFontBold { get; set; }

        /// <summary>
        /// Gets and sets the DefaultFontStrike.
        /// </summary>
        [DataMember(Name = "DefaultFontStrike", Order = 7, IsRequired = false)]
        public bool DefaultFontStrike
        {
            get
            {
                return this.fontStrike;
            }
            set
            {
                this.fontStrike = value;
                // Reported under the property name DefaultFontStrike, not the field name.
                OnPropertyChanged("DefaultFontStrike");
            }
        }

        /// <summary>
        /// Gets and sets the DefaultFontULine.
        /// </summary>
        [DataMember(Name = "DefaultFontULine", Order = 8, IsRequired = false)]
        public bool DefaultFontULine
        {
            get
            {
                return this.fontUnderline;
            }
            set
            {
                this.fontUnderline = value;
                // Reported as DefaultFontULine, matching the property and data member name rather
                // than the backing field.
                OnPropertyChanged("DefaultFontULine");
            }
        }

        /// <summary>
        /// Gets and sets the DefaultBackColour.
        /// </summary>
        [DataMember(Name = "DefaultBackColour", Order = 9, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public string DefaultBackColour { get; set; }

        /// <summary>
        /// Gets and sets the DefaultForeColour.
        /// </summary>
        [DataMember(Name = "DefaultForeColour", Order = 10, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public string DefaultForeColour { get; set; }

        /// <summary>
        /// Gets and sets the DefaultAssociatedStyleSheetLocation.
        /// </summary>
        [DataMember(Name = "DefaultAssociatedStyleSheetLocation", Order = 11, IsRequired = false)]
        public string DefaultAssociatedStyleSheetLocation { get; set; }

        /// <summary>
        /// Gets and sets the DefaultCheckBoxStyle. 
        /// </summary>
        [DataMember(Name = "DefaultCheckBoxStyle", Order = 12, IsRequired = false)]
        public string DefaultCheckBoxStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultDropDownStyle.
        /// </summary>
        [DataMember(Name = "DefaultDropDownStyle", Order = 13, IsRequired = false)]
        public string DefaultDropDownStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultFontItalics.
        /// </summary>
        [DataMember(Name = "DefaultFontItalics", Order = 14, IsRequired = false)]
        public bool DefaultFontItalics { get; set; }

        /// <summary>
        /// Gets and sets the DefaultHRuleStyle. 
        /// </summary>
        [DataMember(Name = "DefaultHRuleStyle", Order = 15, IsRequired = false)]
        public string DefaultHRuleStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultLabelStyle.
        /// </summary>
        [DataMember(Name = "DefaultLabelStyle", Order = 16, IsRequired = false)]
        public string DefaultLabelStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultHyperlinkStyle.
        /// </summary>
        [DataMember(Name = "DefaultHyperlinkStyle", Order = 17, IsRequired = false)]
        public string DefaultHyperlinkStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultRadioButtonStyle. 
        /// </summary>
        [DataMember(Name = "DefaultRadioButtonStyle", Order = 18, IsRequired = false)]
        public string DefaultRadioButtonStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultPanelStyle.
        /// </summary>
        [DataMember(Name = "DefaultPanelStyle", Order = 19, IsRequired = false)]
        public string DefaultPanelStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTabDefaultStyle. 
        /// </summary>
        [DataMember(Name = "DefaultTabDefaultStyle", Order = 20, IsRequired = false)]
        public string DefaultTabDefaultStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTabHoverStyle.
        /// </summary>
        [DataMember(Name = "DefaultTabHoverStyle", Order = 21, IsRequired = false)]
        public string DefaultTabHoverStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTabSelectedStyle.
        /// </summary>
        [DataMember(Name = "DefaultTabSelectedStyle", Order = 22, IsRequired = false)]
        public string DefaultTabSelectedStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTableAlternateRowStyle. 
        /// </summary>
        [DataMember(Name = "DefaultTableAlternateRowStyle", Order = 23, IsRequired = false)]
        public string DefaultTableAlternateRowStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTableFrameStyle. 
        /// </summary>
        [DataMember(Name = "DefaultTableFrameStyle", Order = 24, IsRequired = false)]
        public string DefaultTableFrameStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTableHeaderStyle. 
        /// </summary>
        [DataMember(Name = "DefaultTableHeaderStyle", Order = 25, IsRequired = false)]
        public string DefaultTableHeaderStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTableSelectedRowStyle.
        /// </summary>
        [DataMember(Name = "DefaultTableSelectedRowStyle", Order = 26, IsRequired = false)]
        public string DefaultTableSelectedRowStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTableTableRowStyle. 
        /// </summary>
        [DataMember(Name = "DefaultTableTableRowStyle", Order = 27, IsRequired = false)]
        public string DefaultTableTableRowStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTextBoxStyle.
        /// </summary>
        [DataMember(Name = "DefaultTextBoxStyle", Order = 28, IsRequired = false)]
        public string DefaultTextBoxStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultButtonStyle.
        /// </summary>
        [DataMember(Name = "DefaultButtonStyle", Order = 29, IsRequired = false)]
        public string DefaultButtonStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultCalendarStyle. 
        /// </summary>
        [DataMember(Name = "DefaultCalendarStyle", Order = 30, IsRequired = false)]
        public string DefaultCalendarStyle { get; set; }

        /// <summary>
        /// Gets and sets the LastModifiedUser.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 31, IsRequired = false)]
        public Sdk.Model.Resources.ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Gets and sets the LastModifiedDate. 
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 32, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets and sets the DefaultMenuDefaultStyle.
        /// </summary>
        [DataMember(Name = "DefaultMenuDefaultStyle", Order = 20, IsRequired = false)]
        public string DefaultMenuDefaultStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultMenuHoverStyle. 
        /// </summary>
        [DataMember(Name = "DefaultMenuHoverStyle", Order = 21, IsRequired = false)]
        public string DefaultMenuHoverStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultHeaderStyle. 
        /// </summary>
        [DataMember(Name = "DefaultHeaderStyle", Order = 22, IsRequired = false)]
        public string DefaultHeaderStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultFooterStyle.
        /// </summary>
        [DataMember(Name = "DefaultFooterStyle", Order = 23, IsRequired = false)]
        public string DefaultFooterStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultContentStyle. 
        /// </summary>
        [DataMember(Name = "DefaultContentStyle", Order = 33, IsRequired = false)]
        public string DefaultContentStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultHeaderOrFooterStyle. 
        /// </summary>
        [DataMember(Name = "DefaultHeaderOrFooterStyle", Order = 34, IsRequired = false)]
        public string DefaultHeaderOrFooterStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultListRowStyle. 
        /// </summary>
        [DataMember(Name = "DefaultListRowStyle", Order = 35, IsRequired = false)]
        public string DefaultListRowStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultListAlternateRowStyle.
        /// </summary>
        [DataMember(Name = "DefaultListAlternateRowStyle", Order = 36, IsRequired = false)]
        public string DefaultListAlternateRowStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultListSelectedRowStyle.
        /// </summary>
        [DataMember(Name = "DefaultListSelectedRowStyle", Order = 37, IsRequired = false)]
        public string DefaultListSelectedRowStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultImageButtonStyle. 
        /// </summary>
        [DataMember(Name = "DefaultImageButtonStyle", Order = 38, IsRequired = false)]
        public string DefaultImageButtonStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultCalendarButtonStyle.
        /// </summary>
        [DataMember(Name = "DefaultCalendarButtonStyle", Order = 39, IsRequired = false)]
        public string DefaultCalendarButtonStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTableButtonStyle. 
        /// </summary>
        [DataMember(Name = "DefaultTableButtonStyle", Order = 40, IsRequired = false)]
        public string DefaultTableButtonStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultPickerButtonStyle.
        /// </summary>
        [DataMember(Name = "DefaultPickerButtonStyle", Order = 41, IsRequired = false)]
        public string DefaultPickerButtonStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultCellHeaderStyle.
        /// </summary>
        [DataMember(Name = "DefaultCellHeaderStyle", Order = 42, IsRequired = false)]
        public string DefaultCellHeaderStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultPanelStatusBarStyle.
        /// </summary>
        [DataMember(Name = "DefaultPanelStatusBarStyle", Order = 43, IsRequired = false)]
        public string DefaultPanelStatusBarStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultPanelErrorStyle. 
        /// </summary>
        [DataMember(Name = "DefaultPanelErrorStyle", Order = 44, IsRequired = false)]
        public string DefaultPanelErrorStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultCaptureConfirmedStyle.
        /// </summary>
        [DataMember(Name = "DefaultCaptureConfirmedStyle", Order = 45, IsRequired = false)]
        public string DefaultCaptureConfirmedStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultCaptureNotConfirmedStyle.
        /// </summary>
        [DataMember(Name = "DefaultCaptureNotConfirmedStyle", Order = 46, IsRequired = false)]
        public string DefaultCaptureNotConfirmedStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTreeSelectedNodeStyle.
        /// </summary>
        [DataMember(Name = "DefaultTreeSelectedNodeStyle", Order = 47, IsRequired = false)]
        public string DefaultTreeSelectedNodeStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTreeMultipleSelectNodeStyle. 
        /// </summary>
        [DataMember(Name = "DefaultTreeMultipleSelectNodeStyle", Order = 48, IsRequired = false)]
        public string DefaultTreeMultipleSelectNodeStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultCCMGeneral.
        /// </summary>
        [DataMember(Name = "DefaultCCMGeneral", Order = 49, IsRequired = false)]
        public string DefaultCCMGeneral { get; set; }

        /// <summary>
        /// Gets and sets the DefaultCCMGroupHeader. 
        /// </summary>
        [DataMember(Name = "DefaultCCMGroupHeader", Order = 50, IsRequired = false)]
        public string DefaultCCMGroupHeader { get; set; }

        /// <summary>
        /// Gets and sets the DefaultFileUploadButtonStyle. 
        /// </summary>
        [DataMember(Name = "DefaultFileUploadButtonStyle", Order = 51, IsRequired = false)]
        public string DefaultFileUploadButtonStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultCellStyle.
        /// </summary>
        [DataMember(Name = "DefaultCellStyle", Order = 52, IsRequired = false)]
        public string DefaultCellStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultH1Style.
        /// </summary>
        [DataMember(Name = "DefaultH1Style", Order = 53, IsRequired = false)]
        public string DefaultH1Style { get; set; }

        /// <summary>
        /// Gets and sets the DefaultH2Style.
        /// </summary>
        [DataMember(Name = "DefaultH2Style", Order = 54, IsRequired = false)]
        public string DefaultH2Style { get; set; }

        /// <summary>
        /// Gets and sets the DefaultH3Style.
        /// </summary>
        [DataMember(Name = "DefaultH3Style", Order = 55, IsRequired = false)]
        public string DefaultH3Style { get; set; }

        /// <summary>
        /// Gets and sets the DefaultH4Style.
        /// </summary>
        [DataMember(Name = "DefaultH4Style", Order = 56, IsRequired = false)]
        public string DefaultH4Style { get; set; }

        /// <summary>
        /// Gets and sets the DefaultH5Style.
        /// </summary>
        [DataMember(Name = "DefaultH5Style", Order = 57, IsRequired = false)]
        public string DefaultH5Style { get; set; }

        /// <summary>
        /// Gets and sets the DefaultH6Style.
        /// </summary>
        [DataMember(Name = "DefaultH6Style", Order = 58, IsRequired = false)]
        public string DefaultH6Style { get; set; }

        /// <summary>
        /// Gets and sets the DesktopSenchaTheme
        /// </summary>
        [DataMember(Name = "DesktopSenchaTheme", Order = 59, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sencha", Justification = "its required")]
        public Int16 DesktopSenchaTheme { get; set; }

        /// <summary>
        /// Gets and sets the TouchSenchaTheme
        /// </summary>
        [DataMember(Name = "TouchSenchaTheme", Order = 60, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sencha", Justification = "its required")]
        public Int16 TouchSenchaTheme { get; set; }

        /// <summary>
        /// Gets and sets the DefaultToolBarButtonStyle.
        /// </summary>
        [DataMember(Name = "DefaultToolBarButtonStyle", Order = 61, IsRequired = false)]
        public string DefaultToolBarButtonStyle { get; set; }

        /// <summary>
        /// Gets and sets the OverrideStyle. 
        /// </summary>
        [DataMember(Name = "OverrideStyle", Order = 62, IsRequired = false)]
        public bool OverrideStyle
        {
            get
            {
                return this.overrideStyle;
            }
            set
            {
                // OverrideStyle is a plain flag here; nothing in this type changes behaviour based
                // on it.
                this.overrideStyle = value;
                // Raised on every assignment, including the one made by ConvertFromCoreModel.
                OnPropertyChanged("OverrideStyle");
            }
        }

        /// <summary>
        /// Gets and sets the DefaultPrimaryButtonStyle.
        /// </summary>
        [DataMember(Name = "DefaultPrimaryButtonStyle", Order = 63, IsRequired = false)]
        public string DefaultPrimaryButtonStyle
        {
            get
            {
                return this.defaultPrimaryButtonStyle;
            }
            set
            {
                // Stored before notifying, like the other field-backed properties.
                this.defaultPrimaryButtonStyle = value;
                // This is the only button style that raises PropertyChanged; the other button
                // style properties are auto-properties.
                OnPropertyChanged("DefaultPrimaryButtonStyle");
            }
        }

        /// <summary>
        /// Gets and sets the DefaultTableBackgroundColorStyle.
        /// </summary>
        [DataMember(Name = "DefaultTableBackgroundColorStyle", Order = 64, IsRequired = false)]
        public string DefaultTableBackgroundColorStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultTooltipStyle.
        /// </summary>
        [DataMember(Name = "DefaultTooltipStyle", Order = 65, IsRequired = false)]
        public string DefaultTooltipStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultVerticalMenuStyle.
        /// </summary>
        [DataMember(Name = "DefaultVerticalMenuStyle", Order = 66, IsRequired = false)]
        public string DefaultVerticalMenuStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultVerticalMenuHoverStyle.
        /// </summary>
        [DataMember(Name = "DefaultVerticalMenuHoverStyle", Order = 67, IsRequired = false)]
        public string DefaultVerticalMenuHoverStyle { get; set; }

        /// <summary>
        /// Gets and sets the DisplayRightToLeft.
        /// </summary>
        [DataMember(Name = "DisplayRightToLeft", Order = 68, IsRequired = false)]
        public bool DisplayRightToLeft { get; set; }

        /// <summary>
        /// Gets and sets the DefaultSuccessButtonStyle.
        /// </summary>
        [DataMember(Name = "DefaultSuccessButtonStyle", Order = 69, IsRequired = false)]
        public string DefaultSuccessButtonStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultAlertButtonStyle.
        /// </summary>
        [DataMember(Name = "DefaultAlertButtonStyle", Order = 70, IsRequired = false)]
        public string DefaultAlertButtonStyle { get; set; }

        /// <summary>
        /// Gets and sets the DefaultDarkButtonStyle.
        /// </summary>
        [DataMember(Name = "DefaultDarkButtonStyle", Order = 71, IsRequired = false)]
        public string DefaultDarkButtonStyle { get; set; }

        /// <inheritdoc/>
        /// <exclude />
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc/>
        /// <exclude />
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <inheritdoc/>
        /// <exclude />
        public CoreModel.Theme ConvertToCoreModel()
        {
            // A new core Theme is created on every call, and this method assigns nothing on the
            // current instance.
            CoreModel.Theme theme = new CoreModel.Theme();

            // When ThemeIdentity is null, for example after deserialization without that member,
            // the core theme's identity is left as CoreModel.Theme's own constructor set it.
            if (ThemeIdentity != null)
            {
                theme.ThemeIdentity = new CoreModel.ThemeIdentity();
                theme.ThemeIdentity = ThemeIdentity.ConvertToCoreModel();
            }

            // CategoryIdentity starts null, so for a theme that was never given a category this
            // branch is skipped and the core CategoryIdentity keeps its constructed value.
            if (CategoryIdentity != null)
            {
                theme.CategoryIdentity = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                theme.CategoryIdentity = CategoryIdentity.ConvertToCoreModel();
            }

            // From here on, values are copied one by one; null strings stay null and no value is
            // trimmed or checked.
            theme.Description = this.Description;
            theme.DefaultFont = this.DefaultFont;
            // The font size crosses as a plain int, so 12 arrives as 12 and nothing clamps it.
            theme.DefaultFontSize = this.DefaultFontSize;
            theme.DefaultFontStrike = this.DefaultFontStrike;
            theme.DefaultFontBold = this.DefaultFontBold;
            theme.DefaultFontULine = this.DefaultFontULine;
            // Colours travel as strings with no format check, so whatever text was set is what the
            // core model receives.
            theme.DefaultBackColour = this.DefaultBackColour;
            theme.DefaultForeColour = this.DefaultForeColour;
            theme.DefaultAssociatedStyleSheetLocation = this.DefaultAssociatedStyleSheetLocation;
            theme.DefaultCheckBoxStyle = this.DefaultCheckBoxStyle;
            theme.DefaultFontItalics = this.DefaultFontItalics;
            theme.DefaultHRuleStyle = this.DefaultHRuleStyle;
            theme.DefaultLabelStyle = this.DefaultLabelStyle;
            theme.DefaultHyperlinkStyle = this.DefaultHyperlinkStyle;
            theme.DefaultRadioButtonStyle = this.DefaultRadioButtonStyle;
            theme.DefaultPanelStyle = this.DefaultPanelStyle;
            theme.DefaultTabDefaultStyle = this.DefaultTabDefaultStyle;
            theme.DefaultTabHoverStyle = this.DefaultTabHoverStyle;
            theme.DefaultMenuDefaultStyle = this.DefaultMenuDefaultStyle;
            theme.DefaultMenuHoverStyle = this.DefaultMenuHoverStyle;
            theme.DefaultVerticalMenuStyle = this.DefaultVerticalMenuStyle;
            theme.DefaultVerticalMenuHoverStyle = this.DefaultVerticalMenuHoverStyle;
            theme.DefaultTableAlternateRowStyle = this.DefaultTableAlternateRowStyle;
            theme.DefaultTableFrameStyle = this.DefaultTableFrameStyle;
            theme.DefaultTableHeaderStyle = this.DefaultTableHeaderStyle;
            theme.DefaultTableSelectedRowStyle = this.DefaultTableSelectedRowStyle;
            theme.DefaultTableTableRowStyle = this.DefaultTableTableRowStyle;
            theme.DefaultTableBackgroundColorStyle = this.DefaultTableBackgroundColorStyle;
            theme.DefaultTextBoxStyle = this.DefaultTextBoxStyle;
            theme.DefaultButtonStyle = this.DefaultButtonStyle;
            theme.DefaultCalendarStyle = this.DefaultCalendarStyle;
            theme.DefaultDropDownStyle = this.DefaultDropDownStyle;
            theme.DefaultTabSelectedStyle = this.DefaultTabSelectedStyle;
            // Requires LastModifiedUser to be non-null, because a null value makes this call throw
            // a NullReferenceException.
            theme.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            // Copied as is; a theme whose date was never set sends default(DateTime), which is
            // DateTime.MinValue.
            theme.LastModifiedDate = this.LastModifiedDate;
            theme.DefaultHeaderStyle = this.DefaultHeaderStyle;
            theme.DefaultFooterStyle = this.DefaultFooterStyle;
            theme.DefaultPanelStatusBarStyle = this.DefaultPanelStatusBarStyle;
            theme.DefaultPanelErrorStyle = this.DefaultPanelErrorStyle;
            theme.DefaultCaptureConfirmedStyle = this.DefaultCaptureConfirmedStyle;
            theme.DefaultCaptureNotConfirmedStyle = this.DefaultCaptureNotConfirmedStyle;
            theme.DefaultTreeSelectedNodeStyle = this.DefaultTreeSelectedNodeStyle;
            theme.DefaultTreeMultipleSelectNodeStyle = this.DefaultTreeMultipleSelectNodeStyle;
            theme.DefaultContentStyle = this.DefaultContentStyle;
            theme.DefaultHeaderOrFooterStyle = this.DefaultHeaderOrFooterStyle;
            theme.DefaultListRowStyle = this.DefaultListRowStyle;
            theme.DefaultListAlternateRowStyle = this.DefaultListAlternateRowStyle;
            theme.DefaultListSelectedRowStyle = this.DefaultListSelectedRowStyle;
            theme.DefaultImageButtonStyle = this.DefaultImageButtonStyle;
            theme.DefaultTableButtonStyle = this.DefaultTableButtonStyle;
            theme.DefaultCalendarButtonStyle = this.DefaultCalendarButtonStyle;
            theme.DefaultPickerButtonStyle = this.DefaultPickerButtonStyle;
            theme.DefaultCellHeaderStyle = this.DefaultCellHeaderStyle;
            theme.DefaultFileUploadButtonStyle = this.DefaultFileUploadButtonStyle;
            theme.DefaultTooltipStyle = this.DefaultTooltipStyle;
            theme.DefaultCCMGeneral = this.DefaultCCMGeneral;
            theme.DefaultCCMGroupHeader = this.DefaultCCMGroupHeader;
            theme.DefaultCellStyle = this.DefaultCellStyle;
            // The six heading styles map one to one onto the core properties of the same names.
            theme.DefaultH1Style = this.DefaultH1Style;
            theme.DefaultH2Style = this.DefaultH2Style;
            theme.DefaultH3Style = this.DefaultH3Style;
            theme.DefaultH4Style = this.DefaultH4Style;
            theme.DefaultH5Style = this.DefaultH5Style;
            theme.DefaultH6Style = this.DefaultH6Style;
            // The Int16 is cast straight to the core enumeration without checking that it names a
            // defined member. The value 0 becomes (DesktopTheme)0, and a value such as 99 becomes
            // (DesktopTheme)99 even if no member has that value.
            theme.DesktopSenchaTheme =(Enumeration.DesktopTheme) this.DesktopSenchaTheme;
            // The same unchecked cast as the line above, into the touch theme enumeration.
            theme.TouchSenchaTheme =(Enumeration.TouchTheme) this.TouchSenchaTheme;
            theme.DefaultToolBarButtonStyle = this.DefaultToolBarButtonStyle;
            // Only getters are read on this side, so copying the field-backed properties here
            // raises no PropertyChanged.
            theme.OverrideStyle = this.OverrideStyle;
            theme.DefaultPrimaryButtonStyle = this.DefaultPrimaryButtonStyle;
            theme.DefaultSuccessButtonStyle = this.DefaultSuccessButtonStyle;
            theme.DefaultAlertButtonStyle = this.DefaultAlertButtonStyle;
            theme.DefaultDarkButtonStyle = this.DefaultDarkButtonStyle;
            theme.DisplayRightToLeft = this.DisplayRightToLeft;
            // The caller receives the new object and owns it; later changes to this instance do
            // not reach it.
            return theme;
        }

        /// <inheritdoc/>
        /// <exclude />
        public void ConvertFromCoreModel(CoreModel.Theme coreModelObject)
        {
            // Runs before any member of coreModelObject is read, so a null argument is dealt with
            // by ArgumentValidator first.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Skipped when the core identity is null. In that case this instance keeps the
            // ThemeIdentity it already had, for example the empty one from the constructor, rather
            // than having it cleared.
            if (coreModelObject.ThemeIdentity != null)
            {
                // A new ThemeIdentity is created instead of converting into the existing one, so a
                // reference a caller holds to the previous identity is not updated.
                this.ThemeIdentity = new ThemeIdentity();
                this.ThemeIdentity.ConvertFromCoreModel(coreModelObject.ThemeIdentity);
            }

            if (coreModelObject.CategoryIdentity != null)
            {
                // Assigning through the property raises PropertyChanged before the new object is
                // filled on the next line, so a handler that reads CategoryIdentity at that moment
                // sees an empty CategoryIdentity.
                this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            // Plain assignments follow. The field-backed properties among them (DefaultFont,
            // DefaultFontSize, DefaultFontStrike and DefaultFontULine here, and OverrideStyle and
            // DefaultPrimaryButtonStyle later) each raise PropertyChanged whether or not the value
            // changed.
            this.Description = coreModelObject.Description;
            this.DefaultFont = coreModelObject.DefaultFont;
            // An int copied unchanged; it raises PropertyChanged for DefaultFontSize.
            this.DefaultFontSize = coreModelObject.DefaultFontSize;
            this.DefaultFontStrike = coreModelObject.DefaultFontStrike;
            this.DefaultFontBold = coreModelObject.DefaultFontBold;
            this.DefaultFontULine = coreModelObject.DefaultFontULine;
            this.DefaultBackColour = coreModelObject.DefaultBackColour;
            this.DefaultForeColour = coreModelObject.DefaultForeColour;
            this.DefaultAssociatedStyleSheetLocation = coreModelObject.DefaultAssociatedStyleSheetLocation;
            this.DefaultCheckBoxStyle = coreModelObject.DefaultCheckBoxStyle;
            this.DefaultFontItalics = coreModelObject.DefaultFontItalics;
            this.DefaultHRuleStyle = coreModelObject.DefaultHRuleStyle;
            this.DefaultLabelStyle = coreModelObject.DefaultLabelStyle;
            this.DefaultHyperlinkStyle = coreModelObject.DefaultHyperlinkStyle;
            this.DefaultRadioButtonStyle = coreModelObject.DefaultRadioButtonStyle;
            this.DefaultPanelStyle = coreModelObject.DefaultPanelStyle;
            this.DefaultTabDefaultStyle = coreModelObject.DefaultTabDefaultStyle;
            this.DefaultTabHoverStyle = coreModelObject.DefaultTabHoverStyle;
            this.DefaultMenuDefaultStyle = coreModelObject.DefaultMenuDefaultStyle;
            this.DefaultMenuHoverStyle = coreModelObject.DefaultMenuHoverStyle;
            this.DefaultVerticalMenuStyle = coreModelObject.DefaultVerticalMenuStyle;
            this.DefaultVerticalMenuHoverStyle = coreModelObject.DefaultVerticalMenuHoverStyle;
            this.DefaultTableAlternateRowStyle = coreModelObject.DefaultTableAlternateRowStyle;
            this.DefaultTableFrameStyle = coreModelObject.DefaultTableFrameStyle;
            this.DefaultTableHeaderStyle = coreModelObject.DefaultTableHeaderStyle;
            this.DefaultTableSelectedRowStyle = coreModelObject.DefaultTableSelectedRowStyle;
            this.DefaultTableTableRowStyle = coreModelObject.DefaultTableTableRowStyle;
            this.DefaultTableBackgroundColorStyle = coreModelObject.DefaultTableBackgroundColorStyle;
            this.DefaultTextBoxStyle = coreModelObject.DefaultTextBoxStyle;
            this.DefaultButtonStyle = coreModelObject.DefaultButtonStyle;
            this.DefaultCalendarStyle = coreModelObject.DefaultCalendarStyle;
            this.DefaultDropDownStyle = coreModelObject.DefaultDropDownStyle;
            this.DefaultTabSelectedStyle = coreModelObject.DefaultTabSelectedStyle;
            this.DefaultHeaderStyle = coreModelObject.DefaultHeaderStyle;
            this.DefaultFooterStyle = coreModelObject.DefaultFooterStyle;
            this.DefaultPanelStatusBarStyle = coreModelObject.DefaultPanelStatusBarStyle;
            this.DefaultPanelErrorStyle = coreModelObject.DefaultPanelErrorStyle;
            this.DefaultCaptureConfirmedStyle = coreModelObject.DefaultCaptureConfirmedStyle;
            this.DefaultCaptureNotConfirmedStyle = coreModelObject.DefaultCaptureNotConfirmedStyle;
            this.DefaultTreeSelectedNodeStyle = coreModelObject.DefaultTreeSelectedNodeStyle;
            this.DefaultTreeMultipleSelectNodeStyle = coreModelObject.DefaultTreeMultipleSelectNodeStyle;
            this.DefaultContentStyle = coreModelObject.DefaultContentStyle;
            this.DefaultHeaderOrFooterStyle = coreModelObject.DefaultHeaderOrFooterStyle;
            this.DefaultCellHeaderStyle = coreModelObject.DefaultCellHeaderStyle;
            this.DefaultTooltipStyle = coreModelObject.DefaultTooltipStyle;
            // This writes to the caller's object: the core LastModifiedUser has
            // AutomaticallyPopulate set to false before it is read, and the flag is not restored
            // afterwards. It also requires coreModelObject.LastModifiedUser to be non-null.
            coreModelObject.LastModifiedUser.AutomaticallyPopulate = false;
            // Converts into the existing LastModifiedUser rather than a new instance, so
            // this.LastModifiedUser must be non-null. The constructor ensures this for directly
            // built instances.
            this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            // Copied as is, so a core date of DateTime.MinValue stays DateTime.MinValue.
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.DefaultListRowStyle = coreModelObject.DefaultListRowStyle;
            this.DefaultListAlternateRowStyle = coreModelObject.DefaultListAlternateRowStyle;
            this.DefaultListSelectedRowStyle = coreModelObject.DefaultListSelectedRowStyle;
            this.DefaultImageButtonStyle = coreModelObject.DefaultImageButtonStyle;
            this.DefaultCalendarButtonStyle = coreModelObject.DefaultCalendarButtonStyle;
            this.DefaultTableButtonStyle = coreModelObject.DefaultTableButtonStyle;
            this.DefaultPickerButtonStyle = coreModelObject.DefaultPickerButtonStyle;
            this.DefaultFileUploadButtonStyle = coreModelObject.DefaultFileUploadButtonStyle;
            this.DefaultCCMGeneral = coreModelObject.DefaultCCMGeneral;
            this.DefaultCCMGroupHeader = coreModelObject.DefaultCCMGroupHeader;
            this.DefaultCellStyle = coreModelObject.DefaultCellStyle;
            this.DefaultH1Style = coreModelObject.DefaultH1Style;
            this.DefaultH2Style = coreModelObject.DefaultH2Style;
            this.DefaultH3Style = coreModelObject.DefaultH3Style;
            this.DefaultH4Style = coreModelObject.DefaultH4Style;
            this.DefaultH5Style = coreModelObject.DefaultH5Style;
            this.DefaultH6Style = coreModelObject.DefaultH6Style;
            // This reverses the cast in ConvertToCoreModel by turning the enum's underlying value
            // into the Int16. A core value of 2 becomes 2 here and converts back to the same
            // member.
            this.DesktopSenchaTheme =(short) coreModelObject.DesktopSenchaTheme;
            // The same reverse cast as the line above, for the touch theme.
            this.TouchSenchaTheme = (short)coreModelObject.TouchSenchaTheme;
            this.DefaultToolBarButtonStyle = coreModelObject.DefaultToolBarButtonStyle;
            // Raises PropertyChanged for OverrideStyle through its setter.
            this.OverrideStyle = coreModelObject.OverrideStyle;
            this.DefaultPrimaryButtonStyle = coreModelObject.DefaultPrimaryButtonStyle;
            this.DefaultSuccessButtonStyle = coreModelObject.DefaultSuccessButtonStyle;
            this.DefaultAlertButtonStyle = coreModelObject.DefaultAlertButtonStyle;
            this.DefaultDarkButtonStyle = coreModelObject.DefaultDarkButtonStyle;
            // This is the last copied value. ExtensionData is left untouched, so data the
            // serializer kept for unknown members survives the conversion.
            this.DisplayRightToLeft = coreModelObject.DisplayRightToLeft;
        }
        /// <summary>
        /// Used only by the seven field-backed setters; the auto-properties never call it.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied into a local so the null check and the call use the same
            // delegate, even if the event's subscribers change on another thread in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            // The event starts as an empty delegate, but DataContractSerializer creates instances
            // without running field initializers or constructors. After deserialization the field
            // can therefore be null, and this check keeps the setter from throwing.
            if (handler != null)
            {
                // A new args object is made for each raise, and propertyName is passed as given
                // without being checked against the real property names.
                var e = new PropertyChangedEventArgs(propertyName);
                // Handlers run synchronously on the setter's thread. An exception thrown by a
                // handler therefore propagates out of the setter, and out of ConvertFromCoreModel
                // when the change is raised there.
                handler(this, e);
            }
        }
    }
}
