namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// The parameter names of the FORM_REFERENCE statements, one per column.
    /// </summary>
    internal static class FormReferencesTableAttributes
    {
        public const string FORM_ID = "@FormId";
        public const string REF_ID = "@RefId";
        public const string REFERENCE_NAME = "@RefName";
        public const string REF_TYPE = "@RefType";
        public const string VERSION = "@Version";
        public const string USED_BY = "@UsedBy";
        public const string FORM_FACTOR = "@FormFactor";
    }

    /// <summary>
    /// The parameter names of the CAPTURE_CONTROL_LAYOUT statements, one per column.
    /// </summary>
    internal static class FormControlLayoutTableAttributes
    {
        public const string ID = "@Id";
        public const string NAME = "@Name";
        public const string CONTROL_TYPE = "@ControlType";
        public const string IS_DEFAULT = "@IsDefault";
        public const string LAYOUT_TYPE = "@LayoutType";
        public const string LAYOUT_XML = "@LayoutXML";
        public const string LAST_MODIFIED_DATE = "@LastModifiedDate";
        public const string LAST_MODIFIED_RESOURCE_ID = "@LastModifiedBy";
    }
}
