namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the various display rule settings
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DisplayRuleSetting
    {
        /// <summary>
        /// Hidden element type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Hidden,

        /// <summary>
        /// Element type is ReadOnly type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ReadOnly,

        /// <summary>
        /// Element type is optional type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Optional,

        /// <summary>
        /// Element type is mandatory type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Mandatory,

        /// <summary>
        /// Element type is enabled
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Enabled,

        /// <summary>
        /// Element type is disabled
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Disabled,

        /// <summary>
        /// Element type is visible
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Visible,

        /// <summary>
        /// Element type is expand
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Expand,

        /// <summary>
        /// Element type is collapse
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Collapse,
        [System.Runtime.Serialization.EnumMember]
        Disable = Disabled,
        [System.Runtime.Serialization.EnumMember]
        Enable = 10,
        [System.Runtime.Serialization.EnumMember]
        EnableMandatory = 11,
        [System.Runtime.Serialization.EnumMember]
        Show = 12,
        [System.Runtime.Serialization.EnumMember]
        ToggleCollapse = 13,
        [System.Runtime.Serialization.EnumMember]
        ToggleExpand = 14,
        [System.Runtime.Serialization.EnumMember]
        Hide = Hidden,
        [System.Runtime.Serialization.EnumMember]
        Locked = 16,
        [System.Runtime.Serialization.EnumMember]
        OpposingSwitch = 17,
        [System.Runtime.Serialization.EnumMember]
        Readonly = ReadOnly,
        [System.Runtime.Serialization.EnumMember]
        Required = 18,
        [System.Runtime.Serialization.EnumMember]
        ViewOnly = 19,
        [System.Runtime.Serialization.EnumMember]
        VisibleDisabled = 20,

        /// <summary>
        /// ReadOnlyEditing (name of the legacy form upgrade).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ReadOnlyEditing = 21,

        /// <summary>
        /// EnabledEditing (name of the legacy form upgrade).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        EnabledEditing = 22,

        /// <summary>
        /// DisabledEditing (name of the legacy form upgrade).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DisabledEditing = Disabled,
    }
}
