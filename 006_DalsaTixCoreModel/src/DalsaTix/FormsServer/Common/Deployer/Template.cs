/*
 * A serializable data contract that carries a form template's identity, audit fields and default
 * styling: colours, font settings, per-control style strings and four numeric style presets. An
 * instance is built in one of three ways: fresh, copied property by property from another
 * instance, or deserialized. Construction and deserialization both go through Initialize, so in
 * those two paths each preset starts at 1 before any other value is applied. Every property is a
 * string or a value type, so instances share no mutable state.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.FormsServer.Common.Deployer
{
    /// <summary>
    /// Only members marked DataMember are serialized, so a new property must carry the attribute or
    /// it is dropped in transit.
    /// </summary>
    [DataContract]
    public class Template
    {
        /// <summary>
        /// Apart from the four presets set to 1, the properties keep their type defaults: strings
        /// null, bools false, DefaultFontSize 0 and LastModifiedDate DateTime.MinValue.
        /// </summary>
        public Template()
        {
            Initialize();
        }

        /// <summary>
        /// If templateEntity is null, nothing is copied and Initialize is not called, so all four
        /// presets are 0 here rather than the 1 the parameterless constructor gives.
        /// </summary>
        public Template(Template templateEntity)
        {
            if (templateEntity != null)
            {
                Name = templateEntity.Name;
                Description = templateEntity.Description;
                TemplateId = templateEntity.TemplateId;
                DefaultBackColour = templateEntity.DefaultBackColour;
                DefaultForeColour = templateEntity.DefaultForeColour;
                DefaultFont = templateEntity.DefaultFont;
                DefaultTableStyle = templateEntity.DefaultTableStyle;
                DefaultButtonStyle = templateEntity.DefaultButtonStyle;
                DefaultStyle = templateEntity.DefaultStyle;
                DefaultTabStyle = templateEntity.DefaultTabStyle;
                DefaultFontSize = templateEntity.DefaultFontSize;
                DefaultFontStyle = templateEntity.DefaultFontStyle;
                DefaultFontStrike = templateEntity.DefaultFontStrike;
                DefaultFontULine = templateEntity.DefaultFontULine;
                DefaultCalendarStyle = templateEntity.DefaultCalendarStyle;
                DefaultTextBoxStyle = templateEntity.DefaultTextBoxStyle;
                DefaultLabelStyle = templateEntity.DefaultLabelStyle;
                DefaultDropDownStyle = templateEntity.DefaultDropDownStyle;
                DefaultHyperlinkStyle = templateEntity.DefaultHyperlinkStyle;
                DefaultRadioButtonStyle = templateEntity.DefaultRadioButtonStyle;
                DefaultHRuleStyle = templateEntity.DefaultHRuleStyle;
                DefaultCheckBoxStyle = templateEntity.DefaultCheckBoxStyle;
                DefaultSectionHeaderStyle = templateEntity.DefaultSectionHeaderStyle;
                DefaultSectionPanelStyle = templateEntity.DefaultSectionPanelStyle;
                DefaultPanelStyle = templateEntity.DefaultPanelStyle;
                DefaultAssociatedStyleSheetLocation = templateEntity.DefaultAssociatedStyleSheetLocation;
                LastModifiedUser = templateEntity.LastModifiedUser;
                // The audit fields are copied unchanged, so the copy reports the source's last
                // editor and time until a caller sets new values.
                LastModifiedDate = templateEntity.LastModifiedDate;
                DefaultButtonStylePreset = templateEntity.DefaultButtonStylePreset;
                DefaultCalendarStylePreset = templateEntity.DefaultCalendarStylePreset;
                DefaultTableStylePreset = templateEntity.DefaultTableStylePreset;
                DefaultTabStylePreset = templateEntity.DefaultTabStylePreset;
                DefaultTableHeaderStyle = templateEntity.DefaultTableHeaderStyle;
                DefaultTableFrameStyle = templateEntity.DefaultTableFrameStyle;
                DefaultTableSelectedRowStyle = templateEntity.DefaultTableSelectedRowStyle;
                DefaultTableAlternateRowStyle = templateEntity.DefaultTableAlternateRowStyle;
                DefaultTableTableRowStyle = templateEntity.DefaultTableTableRowStyle;
                DefaultTabSelectedStyle = templateEntity.DefaultTabSelectedStyle; 
                DefaultTabDefaultStyle = templateEntity.DefaultTabDefaultStyle;
                DefaultTabHoverStyle = templateEntity.DefaultTabHoverStyle; 
                DefaultContentStyle = templateEntity.DefaultContentStyle; 
                // A property added to the class must also be copied here, or copies made through
                // this constructor silently get its type default.
                DefaultHeaderOrFooterStyle = templateEntity.DefaultHeaderOrFooterStyle; 
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string TemplateId { get; set; }

        [DataMember]
        public string DefaultBackColour { get; set; }

        [DataMember]
        public string DefaultForeColour { get; set; }

        [DataMember]
        public string DefaultFont { get; set; }

        [DataMember]
        public string DefaultTableStyle { get; set; }

        [DataMember]
        public string DefaultButtonStyle { get; set; }

        [DataMember]
        public string DefaultStyle { get; set; }

        [DataMember]
        public string DefaultTabStyle { get; set; }

        /// <summary>
        /// An int with no initial value, so 0 is what an unset template carries.
        /// </summary>
        [DataMember]
        public int DefaultFontSize { get; set; }

        [DataMember]
        public string DefaultFontStyle { get; set; }

        [DataMember]
        public bool DefaultFontStrike { get; set; }

        [DataMember]
        public bool DefaultFontULine { get; set; }

        [DataMember]
        public string DefaultCalendarStyle { get; set; }

        [DataMember]
        public string DefaultTextBoxStyle { get; set; }

        [DataMember]
        public string DefaultLabelStyle { get; set; }

        [DataMember]
        public string DefaultDropDownStyle { get; set; }

        [DataMember]
        public string DefaultHyperlinkStyle { get; set; }

        [DataMember]
        public string DefaultRadioButtonStyle { get; set; }

        [DataMember]
        public string DefaultHRuleStyle { get; set; }

        [DataMember]
        public string DefaultCheckBoxStyle { get; set; }

        [DataMember]
        public string DefaultPanelStyle { get; set; }

        [DataMember]
        public string DefaultSectionHeaderStyle { get; set; }

        [DataMember]
        public string DefaultSectionPanelStyle { get; set; }

        [DataMember]
        public string DefaultAssociatedStyleSheetLocation { get; set; }

        [DataMember]
        public string LastModifiedUser { get; set; }

        /// <summary>
        /// A DateTime value, so an unset template reports DateTime.MinValue rather than null.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public string DefaultTableHeaderStyle { get; set; }

        [DataMember]
        public string DefaultTableFrameStyle { get; set; }

        [DataMember]
        public string DefaultTableSelectedRowStyle { get; set; }

        [DataMember]
        public string DefaultTableAlternateRowStyle { get; set; }

        [DataMember]
        public string DefaultTableTableRowStyle { get; set; }

        [DataMember]
        public string DefaultTabSelectedStyle { get; set; }

        [DataMember]
        public string DefaultContentStyle { get; set; }

        [DataMember]
        public string DefaultHeaderOrFooterStyle { get; set; }

        [DataMember]
        public string DefaultTabDefaultStyle { get; set; }

        [DataMember]
        public string DefaultTabHoverStyle { get; set; }

        /// <summary>
        /// The four presets are shorts whose starting value of 1 comes from Initialize, not from a
        /// property initializer.
        /// </summary>
        [DataMember]
        public short DefaultTabStylePreset { get; set; }

        [DataMember]
        public short DefaultTableStylePreset { get; set; }

        [DataMember]
        public short DefaultButtonStylePreset { get; set; }

        [DataMember]
        public short DefaultCalendarStylePreset { get; set; }

        /// <summary>
        /// This is shared by the parameterless constructor and the deserialization callback, so a
        /// changed default applies to both paths at once.
        /// </summary>
        private void Initialize()
        {
            DefaultTabStylePreset = 1;
            DefaultTableStylePreset = 1;
            DefaultButtonStylePreset = 1;
            DefaultCalendarStylePreset = 1;
        }

        /// <summary>
        /// DataContractSerializer creates the object without running a constructor, so without this
        /// hook the presets would start at 0. The hook runs before member values are assigned, so
        /// values in the payload overwrite the 1s. For example, a payload holding
        /// DefaultTabStylePreset = 3 but no DefaultTableStylePreset yields 3 and 1.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
