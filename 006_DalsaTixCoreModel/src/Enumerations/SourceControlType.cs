namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Source control type
    /// </summary>
    [DataContract]
    public enum SourceControlType
    {
        /// <summary>
        /// Value representing edit
        /// </summary>
        [EnumMember]
        Edit,

        /// <summary>
        /// Value representing button
        /// </summary>
        [EnumMember]
        Button,

        /// <summary>
        /// Value representing label
        /// </summary>
        [EnumMember]
        Label,

        /// <summary>
        /// Value representing table
        /// </summary>
        [EnumMember]
        Table,

        /// <summary>
        /// Value representing drop down
        /// </summary>
        [EnumMember]
        DropDown,

        /// <summary>
        /// Value representing tab
        /// </summary>
        [EnumMember]
        Tab,

        /// <summary>
        /// Value representing image
        /// </summary>
        [EnumMember]
        Image,

        /// <summary>
        /// Value representing check box
        /// </summary>
        [EnumMember]
        CheckBox,

        /// <summary>
        /// Value representing hyperlink
        /// </summary>
        [EnumMember]
        Hyperlink,

        /// <summary>
        /// Value representing calendar
        /// </summary>
        [EnumMember]
        Calendar,

        /// <summary>
        /// Value representing radio button list
        /// </summary>
        [EnumMember]
        RadioButtonList,

        /// <summary>
        /// Value representing panel
        /// </summary>
        [EnumMember]
        Panel,

        /// <summary>
        /// Value representing site variable
        /// </summary>
        [EnumMember]
        SiteVariable,

        /// <summary>
        /// Value representing form variable
        /// </summary>
        [EnumMember]
        FormVariable,

        /// <summary>
        /// Value representing inline
        /// </summary>
        [EnumMember]
        Inline,

        /// <summary>
        /// Value representing resource tree
        /// </summary>
        [EnumMember]
        ResourceTree,

        /// <summary>
        /// Value representing scan
        /// </summary>
        [EnumMember]
        Scan,

        /// <summary>
        /// Value representing verification
        /// </summary>
        [EnumMember]
        Verification,

        /// <summary>
        /// Value representing validation
        /// </summary>
        [EnumMember]
        Validation,

        /// <summary>
        /// Value representing document review
        /// </summary>
        [EnumMember]
        DocumentReview,

        /// <summary>
        /// Value representing none
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Value representing form
        /// </summary>
        [EnumMember]
        Form,

        /// <summary>
        /// Value representing server  variable
        /// </summary>
        [EnumMember]
        ServerVariable,

        /// <summary>
        /// Value representing metadata
        /// </summary>
        [EnumMember]
        Metadata,
        [EnumMember] CalendarWithTime = 24,
        [EnumMember] CaptureInterface = 25,
        [EnumMember] ServerDocument = 26,
        [EnumMember] SessionVariable = 27,
        [EnumMember] SharedStorage = 28,
        [EnumMember] Text = 29,
        [EnumMember] UserVariable = 30,
        [EnumMember] WebServiceQueryField = 31,
        [EnumMember]
        Activity = 32,
        [EnumMember]
        CaptureControl = FormVariable,
        [EnumMember]
        DropDownList = DropDown,
        [EnumMember]
        EnvironmentVariable = 35,
        [EnumMember]
        ImportMessageOutput = 37,
        [EnumMember]
        Process = 38,
        [EnumMember]
        Variable = 39,
        [EnumMember]
        String = FormVariable,

        /// <summary>
        /// Checkbox (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Checkbox = CheckBox,

        /// <summary>
        /// SolutionVariable (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        SolutionVariable = 41,
    }
}
