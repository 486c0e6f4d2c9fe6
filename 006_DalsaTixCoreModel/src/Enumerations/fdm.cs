/*
 * Declares the value sets the model uses for node kinds, connector features, formats, layout
 * positions and statuses. Most of the enums carry DataContract and EnumMember attributes, so their
 * member names go into data-contract serialized data. Members without an initializer take one more
 * than the member declared above them, so declaration order fixes their numbers. Many enums add
 * members assigned to an earlier member, which gives one number several names.
 * MessageConnectorFeatureBits and NodeRuntimeSettings are [Flags] bit sets, and MachineStatus and
 * part of NodeType attach Description text for display.
 */
using System;
using DalsaTix.Core.Model.Enumerations;

using EnumMemberAttribute = System.Runtime.Serialization.EnumMemberAttribute;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The first four members take 0 to 3 by position: No 0, MFPFriendly 1, MFPOnly 2 and
    /// MFPOnlyNoPasswordRequired 3. Every member below them either copies one of those four numbers
    /// or, having no initializer, continues counting from the member just above it.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="MFP", Justification="Required")]
    public enum MFPReady
    {

        /// <summary>
        /// No is 0 and is therefore default(MFPReady). None, NotReady and SupportsNone are declared
        /// later as aliases of No. A field that was never set compares equal to all four names, and
        /// Enum.GetName or ToString may report any one of them for 0.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        No,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="MFP", Justification="Required")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MFPFriendly,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="MFP", Justification="Required")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MFPOnly,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="MFP", Justification="Required")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MFPOnlyNoPasswordRequired,
        // Members the repositories (017, 037, 054) name.
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Completions = MFPFriendly,
        /// <summary>
        /// Each assignment in this run copies one of the first four numbers and adds no new value.
        /// DocumentFailure, Entire, Resume, Tablet, ValidateUntilExit and Completed all equal
        /// MFPOnly, 2. Comparing any two of them with == gives true, and once the value is stored
        /// as a number nothing records which name was used.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentFailure = MFPOnly,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentFatalFailure = MFPOnlyNoPasswordRequired,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EnterUntilValid = MFPFriendly,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Entire = MFPOnly,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        None = No,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        NotReady = No,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Phone = MFPFriendly,
        /// <summary>
        /// Ready equals MFPFriendly, 1, and NotReady equals No, 0. A test such as value ==
        /// MFPReady.Ready therefore also matches Completions, EnterUntilValid, Phone, Start and
        /// Assigned, because all of them carry the same 1.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Ready = MFPFriendly,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Resume = MFPOnly,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Start = MFPFriendly,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SupportsNone = No,
        /// <summary>
        /// Suspend, UI, Watch, WatchAndWait, DocumentFatalFailure and Definition all share 3 with
        /// MFPOnlyNoPasswordRequired. A switch over MFPReady can hold only one case label for each
        /// number, because C# rejects two case labels with the same constant value. Only one of
        /// these names can appear as a case.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Suspend = MFPOnlyNoPasswordRequired,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Tablet = MFPOnly,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UI = MFPOnlyNoPasswordRequired,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ValidateUntilExit = MFPOnly,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Watch = MFPOnlyNoPasswordRequired,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WatchAndWait = MFPOnlyNoPasswordRequired,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Assigned = MFPFriendly,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Completed = MFPOnly,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Definition = MFPOnlyNoPasswordRequired,
        /// <summary>
        /// PartiallyReady has no initializer, so it takes one more than Definition, the member just
        /// above it. Definition is 3, which makes PartiallyReady 4 and Yes 5. These are the only
        /// numbers in the enum that no earlier member uses. Moving either line above an alias would
        /// change its number.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PartiallyReady,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Yes,
    }

    /// <summary>
    /// Inactive is 0, Active 1 and Removed 2, by declaration order. default(MachineStatus) is
    /// therefore Inactive. Each of the first three members also carries a Description matching its
    /// name, which display code can read through System.ComponentModel.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MachineStatus
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [System.ComponentModel.Description("Inactive")]
        Inactive,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [System.ComponentModel.Description("Active")]
        Active,

        /// <summary>
        /// Removed is 2. Running, declared after it, is an alias of Active, 1, and repeats Active's
        /// Description text. A description lookup for 1 therefore gives "Active" whichever of the
        /// two names the value resolves to.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [System.ComponentModel.Description("Removed")]
        Removed,
        // Members the repositories (017, 037, 054) name.
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [System.ComponentModel.Description("Active")]
        Running = Active,
    }

    /// <summary>
    /// None is set explicitly to -1, and the members after it count up from there: Rtf 0, Html 1,
    /// Xml 2. default(MapDocumentFormat) is therefore Rtf, not None, and a field that was never
    /// assigned reads as Rtf.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MapDocumentFormat
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None=-1,
        // do not change the numbers
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Rtf,

        /// <summary>
        /// Html and Xml get their numbers from their position alone. Inserting a member before
        /// either one shifts it up by one, and numbers already stored or sent elsewhere would then
        /// decode to a different format.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Html,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Xml,
    }    

    /// <summary>
    /// UseClassificationGroup is 0 and the default, and UseVariable is 1. The three names added
    /// after them only repeat these two numbers.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MappedItemType
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UseClassificationGroup,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UseVariable,
        // Members the repositories (017, 037, 054) name.
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Category = UseClassificationGroup,
        /// <summary>
        /// Category aliases UseClassificationGroup, 0. ServerVariable and ProcessData both equal
        /// UseVariable, 1, so a stored 1 cannot show which of those three names was written.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ServerVariable = UseVariable,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ProcessData = UseVariable,
    }

    /// <summary>
    /// Inline 0, FormField 1, FormVariable 2 and GlobalVariable 3 follow declaration order, so
    /// Inline is the value of an unset field.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MappedTargetType
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Inline,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormField,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormVariable,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        GlobalVariable,
    }

    /// <summary>
    /// UserName is 0 and so the default, and EmailAddress is 1. A match setting that was never
    /// assigned selects UserName.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MatchExistingUserToType
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UserName,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EmailAddress,
    }

    /// <summary>
    /// Left 0, Top 1, Right 2 and Bottom 3 come from the order of the lines, so Left is the
    /// default. Reordering the members renumbers them.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MenuDirection
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Left,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Top,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Right,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Bottom,
    }

    /// <summary>
    /// The four basic kinds carry explicit numbers, 0 to 3, so reordering these lines does not
    /// change any stored value.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MessageBoxType
    {
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Alert = 0,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Prompt = 1,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Confirmation = 2,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Toast = 3,
        /// <summary>
        /// Confirm is an alias of Confirmation, 2, so both names compare equal and a switch can
        /// list only one of them. Toast, 3, stays the highest number.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Confirm = Confirmation,
    }

    /// <summary>
    /// Each named feature holds one bit, so a connector's feature set is the bitwise OR of its
    /// members. For example, SMTP | Fax is 0x02 | 0x08 = 0x0A, and (value &amp;
    /// MessageConnectorFeatureBits.Fax) != 0 tests for one feature. With [Flags], ToString lists
    /// the set names, giving "SMTP, Fax" for 0x0A.
    /// </summary>
    [global::System.FlagsAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MessageConnectorFeatureBits
    {

        /// <summary>
        /// None, 0, is the empty set. HasFlag(None) returns true for every value, so a check for no
        /// features has to use == None.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:Correct spelling", Justification="Name of a protocol")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:Correct spelling", Justification="Name of a protocol")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FOIP = 0x01,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:Correct spelling", Justification="Name of a protocol")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:Correct spelling", Justification="Name of a protocol")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SMTP = 0x02,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:Correct spelling", Justification="Name of a protocol")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:Correct spelling", Justification="Name of a protocol")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WS = 0x04,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Fax = 0x08,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Mailbox = 0x10,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Folder = 0x20,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:Correct spelling", Justification="Name of a protocol")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:Correct spelling", Justification="Name of a protocol")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VRS = 0x40,

        /// <summary>
        /// Evaluation sits at 0x00010000, bit 16, well above the feature bits 0x01 to 0x40. Bits 7
        /// through 15 carry no name. ToString on a value with any of those bits set prints the
        /// plain number instead of member names.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Evaluation = 0x00010000
    }

    /// <summary>
    /// Unknown is 0 and the default, so a pool status that was never assigned reads as Unknown
    /// rather than NotRunning. Running is 1 and NotRunning is 2.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MessageConnectorPoolStatus
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Running,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        NotRunning,
    }

    /// <summary>
    /// Horizontal 0, Vertical 1 and Centre 2 follow declaration order, with Horizontal as the
    /// default.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MessageFlowDirection
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Horizontal,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Vertical,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Centre,
    }

    /// <summary>
    /// UseOperationID is 0 and UseHttpVerb is 1. APIType, declared last, equals UseOperationID, so
    /// it is also the default, and both names compare equal.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MethodNameGenerationMode
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UseOperationID,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UseHttpVerb,

        // The name the OpenAPI integrator gives the operation id mode.
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        APIType = UseOperationID,
    }

    /// <summary>
    /// Only two numbers exist: Process 0 and Case 1. Job and Local alias Process, and Global
    /// aliases Case. Local and Global are therefore opposite values, while Job, Local and Process
    /// are the same one.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MilestoneScope
    {        
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Process,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Case,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Job = Process,
        // Members the repositories (017, 037, 054) name.
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Global = Case,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Local = Process,
    }

    /// <summary>
    /// Carries no data-contract attributes, and every number comes from the alphabetical order of
    /// the lines: Bmp 0, Pdf 12, Unknown 17 and Xlsx 20, across 21 members. default(MimeType) is
    /// therefore Bmp. Adding a name in its alphabetical place renumbers every member after it.
    /// </summary>
    public enum MimeType
    {
        Bmp,
        Dicom,
        Doc,
        Docx,
        Email,
        Gif,
        Html,
        Jbig2,
        Jpeg,
        Jpeg2000,
        Message,
        Pcx,
        Pdf,
        Png,
        Rtf,
        Text,
        Tiff,
        /// <summary>
        /// Unknown is 17, in the middle of the list rather than at zero. Code that needs a fallback
        /// for an unrecognized type must name Unknown explicitly, because a zeroed value means Bmp.
        /// </summary>
        Unknown,
        Wmp,
        Xls,
        Xlsx,
    }

    /// <summary>
    /// Left 0, Right 1, Above 2 and Below 3 are the only distinct numbers. Every later member is an
    /// alias of one of them.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MiniViewerPosition
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Left,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Right,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Above,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Below,
        /// <summary>
        /// Each of the four names ending in LabelLeft aliases one basic position and adds no value.
        /// The bottom one maps to Below, 3, left to Left, 0, right to Right, 1, and top to Above,
        /// 2.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MiniViewerBottomLabelLeft = Below,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MiniViewerLeftLabelLeft = Left,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MiniViewerRightLabelLeft = Right,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MiniViewerTopLabelLeft = Above,
        /// <summary>
        /// TopLeft is assigned from another alias, MiniViewerTopLabelLeft, which itself equals
        /// Above. TopLeft is therefore 2 as well, and all three names compare equal.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TopLeft = MiniViewerTopLabelLeft,
    }

    /// <summary>
    /// Members are numbered by position, from Aztec 0 to UPC 10 across 11 members, so Aztec is
    /// default(MobileBarcodeTypes). The CA1717 and CA1008 suppressions only silence analyzer
    /// warnings and change no values.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification="Required")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification="Zero not required")]
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum MobileBarcodeTypes
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Aztec,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Codabar", Justification="This is required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Codabar,

        /// <summary>
        /// Code25 (also known as Code2of5) with Code25Interleaved
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Code25,

        /// <summary>
        /// Code39 is 3 because Code25, with its XML summary, takes 2 just above it. Inserting
        /// another barcode name earlier in the list would shift Code39 and every member below it.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Code39,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Code93,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Code128,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DataMatrix,
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "EAN", Justification = "Required")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EAN,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Pdf417,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        QR,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="UPC", Justification="Required")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UPC,
    }

    /// <summary>
    /// Server 0, Client 1, ClientLogOn 2 and ClientHome 3 follow declaration order, so Server is
    /// the default.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum ModuleType
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Server,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Client,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ClientLogOn,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ClientHome,
    }

    /// <summary>
    /// Custom is 0 and therefore the default, and Auto is 1.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum NavigationMenuHeightWidthMode
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Custom,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Auto,
    }

    /// <summary>
    /// The members carry EnumMember, but the enum itself has no DataContractAttribute. By position,
    /// None is 0, CommonName 1, DomainComponent 2 and OrganizationUnit 3.
    /// </summary>
    public enum NextADObject
    {        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CommonName,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        DomainComponent,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        OrganizationUnit,
        /// <summary>
        /// OrganizationalUnit has no initializer and no EnumMember attribute, so it becomes 4. That
        /// makes it a separate value from OrganizationUnit, 3, rather than an alias, and comparing
        /// one spelling with the other gives false.
        /// </summary>
        OrganizationalUnit,
    }

    /// <summary>
    /// Holds a single member, None, which is 0, so every value of this type that is not cast from
    /// another number is None.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Nlp", Justification = "ok here")]
    public enum NlpEntitySubtype
    {
        None,
    }

    /// <summary>
    /// The numbers are written out explicitly, None 0 through Organization 3, so reordering the
    /// lines would leave them unchanged.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Nlp", Justification = "ok here")]
    public enum NlpEntityType
    {
        None = 0,
        Person = 1,
        Location = 2,
        Organization = 3,
    }

    /// <summary>
    /// Each member up to CSharpScriptNode has an explicit number from 0 to 16. After that the list
    /// mixes aliases with new numbers from 19 to 26, and 17 and 18 have no name.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum NodeColorGroup
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ManualGeneral = 1,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ManualCapture = 2,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutomaticGeneral = 3,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutomaticCapture = 4,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutomaticDotNet = 5,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutomaticWebService = 6,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationMicrosoft = 7,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationKapow = 8,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationSignDoc = 9,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationCCM = 10,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "This is valid.")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationCmis = 11,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationHPTrim = 12,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationPerceptive = 13,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Miscellaneous = 14,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntegrationControlSuite = 15,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CSharpScriptNode = 16,
        /// <summary>
        /// CaptureActivity equals ManualCapture, 2, and CaptureEngineActivity equals
        /// AutomaticCapture, 4. They add names, not new groups.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CaptureActivity = ManualCapture,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CaptureEngineActivity = AutomaticCapture,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DataAccessActivity = 19,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DesignActivity = 20,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DotNetActivity = 21,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Applications = 22,
        /// <summary>
        /// The leading underscore in _4_STEP_NODE is required because a C# identifier cannot start
        /// with a digit. The name, like migrated, stays exactly as written in serialized data.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        _4_STEP_NODE = 23,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        migrated = 24,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StandardNodes = 25,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Production = 26,
        /// <summary>
        /// Automatic is a third name for 4, after AutomaticCapture and CaptureEngineActivity, so a
        /// name lookup for 4 may return any of the three.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Automatic = AutomaticCapture,
    }

    /// <summary>
    /// A [Flags] set over int in which each setting is one bit: 1, 2, 4, 8 and 16, then 32 and 256,
    /// with 64 and 128 unnamed. A node's settings are OR-ed together. For example, HasEventMappings
    /// | BranchingRuleXorType is 2 | 16 = 18, and (settings &amp; HasEventMappings) != 0 tests one
    /// bit.
    /// </summary>
    [global::System.FlagsAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum NodeRuntimeSettings : int
    {

        /// <summary>
        /// None, 0, means no bit is set. As with every flags enum, HasFlag(None) is always true, so
        /// test for no settings with == None.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        HasStateOrigins = 1,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        HasEventMappings = 2,

        /// <summary>
        /// EvaluateScoreWhenActivityBecomesAvailable, 4, and EvaluateScoreWhenActivityIsCompleted,
        /// 8, are separate bits. Both may be set at once, giving 12, and clearing one leaves the
        /// other unchanged.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EvaluateScoreWhenActivityBecomesAvailable = 4,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EvaluateScoreWhenActivityIsCompleted = 8,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BranchingRuleXorType = 16,
        // Members the repositories (017, 037, 054) name.
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AVAILABLE_EVENT_PROCESSED = 32,
        /// <summary>
        /// BRANCHING_RULE_XOR and BranchEvalXOR are aliases of bit 16, not new bits. Setting or
        /// testing either one is the same as using BranchingRuleXorType.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BRANCHING_RULE_XOR = BranchingRuleXorType,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BranchEvalXOR = BranchingRuleXorType,
        /// <summary>
        /// Logging is 256, the highest named bit, and it skips 64 and 128. A value such as 64 | 256
        /// = 320 prints as the number 320 under ToString, because 64 has no name.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Logging = 256,
        /// <summary>
        /// MULTIPLE_STATE_NODE and NodeVisitLog both alias HasStateOrigins, 1. Testing for
        /// NodeVisitLog tests bit 1, and clearing any of the three names clears all of them.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MULTIPLE_STATE_NODE = HasStateOrigins,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        NodeVisitLog = HasStateOrigins,
        /// <summary>
        /// The SCORING_EVALUATION, ShouldEvaluateScore and evaulateScore names each alias 4 or 8.
        /// All six repeat a bit declared above, so the enum still has seven distinct bits.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SCORING_EVALUATION_AVAILABLE = EvaluateScoreWhenActivityBecomesAvailable,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SCORING_EVALUATION_COMPLETED = EvaluateScoreWhenActivityIsCompleted,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ShouldEvaluateScoreWhenAvailable = EvaluateScoreWhenActivityBecomesAvailable,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ShouldEvaluateScoreWhenCompleted = EvaluateScoreWhenActivityIsCompleted,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        evaulateScoreWhenAvailable = EvaluateScoreWhenActivityBecomesAvailable,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        evaulateScoreWhenCompleted = EvaluateScoreWhenActivityIsCompleted,
    }

    /// <summary>
    /// Active is 0 and so the default, and Completed is 1.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum NodeStatus
    {

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Active,

        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Completed,
    }

    /// <summary>
    /// Each member's explicit number identifies one node kind. The members from None to
    /// SearchRagKnowledgeBase, 0 to 162, also carry a Description with display text, and the later
    /// ones carry none. The numbers are not contiguous: 31, 42 to 98, 100 and 163 have no member,
    /// and many later names alias earlier ones instead of taking new numbers.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public enum NodeType
    {
        /// <summary>
        /// None is 0 and the default. Undefined and Unknown, near the end, alias it. Default is a
        /// separate member with value 165, so default(NodeType) is None, not Default.
        /// </summary>
        [global::System.ComponentModel.Description("None")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        [global::System.ComponentModel.Description("Ordinary")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        OrdinaryActivity = 1,
        [global::System.ComponentModel.Description("Decision")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Decision = 2,
        [global::System.ComponentModel.Description("Embedded Process")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EmbeddedProcess = 3,
        [global::System.ComponentModel.Description("Library")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Library = 4,
        [global::System.ComponentModel.Description("Start Point")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StartPoint = 5,
        [global::System.ComponentModel.Description("End Point")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EndPoint = 6,
        /// <summary>
        /// The Description text can differ from the member name. ScriptActivity, 7, shows as
        /// "Script", the same text as the name of the separate member Script, 399, which has no
        /// Description. Code that maps display text back to a value can therefore find two
        /// candidates.
        /// </summary>
        [global::System.ComponentModel.Description("Script")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ScriptActivity = 7,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="COM", Justification="iOS is a technology platform")]
        [global::System.ComponentModel.Description("COM")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        COMActivity = 8,
        [global::System.ComponentModel.Description("Transactional")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TransactionalActivity = 9,
        [global::System.ComponentModel.Description("DotNet")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DotNetActivity = 10,
        [global::System.ComponentModel.Description("Web Service")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WebServiceActivity = 11,
        [global::System.ComponentModel.Description("Xml")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        XmlActivity = 12,
        [global::System.ComponentModel.Description("CSharp")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CSharpActivity = 13,
        [global::System.ComponentModel.Description("VBNet")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VBNetActivity = 14,
        [global::System.ComponentModel.Description("Create New Job")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CreateNewJobActivity = 15,
        [global::System.ComponentModel.Description("Create Sub Job")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CreateSubJobActivity = 16,
        [global::System.ComponentModel.Description("Data Access")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DataAccessActivity = 17,
        [global::System.ComponentModel.Description("Design")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DesignActivity = 18,
        [global::System.ComponentModel.Description("Event")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EventActivity = 19,
        [global::System.ComponentModel.Description("Resource Info")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ResourceInfoActivity = 20,
        [global::System.ComponentModel.Description("Job Owner")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        JobOwnerActivity = 21,
        [global::System.ComponentModel.Description("JobVariable Info")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        JobVariableInfoActivity = 22,
        [global::System.ComponentModel.Description("Sleep")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SleepActivity = 23,
        [global::System.ComponentModel.Description("Synchronization")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SynchronizationActivity = 24,
        /// <summary>
        /// The capture kinds form the consecutive run 25 to 30. Later names add no numbers to it:
        /// Scan is 27, Validation and NormalData are 28, Verification is 29, and DocumentReview and
        /// ReviewCaptureDocumentActivity are 30.
        /// </summary>
        [global::System.ComponentModel.Description("Capture - Extraction")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ExtractionCaptureActivity = 25,
        [global::System.ComponentModel.Description("Capture - Separation & Classification")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SeparationClassificationCaptureActivity = 26,
        [global::System.ComponentModel.Description("Capture - Scan")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ScanCaptureActivity = 27,
        [global::System.ComponentModel.Description("Capture - Validation")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ValidationCaptureActivity = 28,
        [global::System.ComponentModel.Description("Capture - Verification")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VerificationCaptureActivity = 29,
        [global::System.ComponentModel.Description("Capture - Document Review")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentReviewCaptureActivity = 30,
        /// <summary>
        /// LoopActivity is 32, so 31, between the document review capture kind and this one, has no
        /// member. A stored 31 still casts to NodeType, but it has no name and prints as "31".
        /// </summary>
        [global::System.ComponentModel.Description("Loop")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LoopActivity = 32,
        [global::System.ComponentModel.Description("Expression")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ExpressionActivity = 33,
        [global::System.ComponentModel.Description("SharePoint Create Site")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointCreateSite = 34,
        [global::System.ComponentModel.Description("SharePoint Create Folder")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointCreateFolder = 35,
        [global::System.ComponentModel.Description("SharePoint Add Item")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointAddItem = 36,
        [global::System.ComponentModel.Description("SharePoint Delete Item")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointDeleteItem = 37,
        [global::System.ComponentModel.Description("SharePoint UpLoader")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointUpLoader = 38,
        [global::System.ComponentModel.Description("SharePoint Move Item")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointMoveItem = 39,
        [global::System.ComponentModel.Description("SharePoint Get Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SharePointGetDocument = 40,
        /// <summary>
        /// PDFGenerationActivity, 41, ends the low run, and the next explicit number is 99.
        /// PDFGeneration, 377, and PDFGenerationCaptureActivity, 378, further down are separate
        /// values, not aliases of 41.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification="For Now no change in method name")]
        [global::System.ComponentModel.Description("PDF Generation")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PDFGenerationActivity = 41,
        /// <summary>
        /// CustomNode is 99 and displays "Custom", while the members named Custom, 191, and
        /// CustomService, 10001, are different values. None of the three names compares equal to
        /// another.
        /// </summary>
        [global::System.ComponentModel.Description("Custom")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CustomNode = 99,
        /// <summary>
        /// BusinessRuleActivity, 101, the later BusinessRule, 291, and BusinessRuleSync, 308, are
        /// three separate numbers. A check against one does not match nodes typed with the others.
        /// </summary>
        [global::System.ComponentModel.Description("Business Rule")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BusinessRuleActivity = 101,
        /// <summary>
        /// EmailActivity is 102 and displays "Email", but the member named Email is 200. A
        /// comparison with NodeType.Email does not match a node typed 102.
        /// </summary>
        [global::System.ComponentModel.Description("Email")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EmailActivity = 102,
        [global::System.ComponentModel.Description("Supporting info")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CustomerData = 103,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="RES", Justification="This is ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Tful", Justification="This is ok")]
        [global::System.ComponentModel.Description("RESTful Service")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        RESTfulService = 104,
        [global::System.ComponentModel.Description("Document Creation")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentGenerationActivity = 105,

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="CRM", Justification="This is ok")]
        [global::System.ComponentModel.Description("Dynamics CRM")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DynamicsCRM = 106,
        [global::System.ComponentModel.Description("Ready For Review")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ReadyForReview = 107,
        [global::System.ComponentModel.Description("Image Processing")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ImageProcessing = 108,
        [global::System.ComponentModel.Description("Composite")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Composite = 109,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="CMIS", Justification="This is ok")]
        [global::System.ComponentModel.Description("CMIS Get Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISGetDocument = 110,
        [global::System.ComponentModel.Description("Content Manager create folder")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TrimCreateFolder = 111,
        [global::System.ComponentModel.Description("Content Manager add document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TrimAddDocument = 112,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        [global::System.ComponentModel.Description("CMIS Add Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISAddDocument = 113,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        [global::System.ComponentModel.Description("CMIS Update Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISUpdateDocument = 114,
        [global::System.ComponentModel.Description("Content Manager get document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TrimGetDocument = 115,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="CMIS", Justification="This is ok")]
        [global::System.ComponentModel.Description("CMIS Create Folder")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISCreateFolder = 116,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        [global::System.ComponentModel.Description("CMIS Check In Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISCheckInDocument = 117,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        [global::System.ComponentModel.Description("CMIS Cancel Checkout Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISCancelCheckoutDocument = 118,
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is ok")]
        [global::System.ComponentModel.Description("CMIS Find Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CMISFindDocument = 119,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [global::System.ComponentModel.Description("Exchange Server Get Attachments")]
        ExchangeServerGetAttachments = 120,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [global::System.ComponentModel.Description("Capture Delete Node")]
        Delete = 121,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [global::System.ComponentModel.Description("Capture Export Node")]
        Export = 122,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [global::System.ComponentModel.Description("Dynamics AX")]
        DynamicsAX = 123,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        [global::System.ComponentModel.Description("Dynamics AX Search")]
        DynamicsAXSearch = 124,
        [global::System.ComponentModel.Description("RPA")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Kapow = 125,
        [global::System.ComponentModel.Description("Transfer")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Transfer = 126,
        [global::System.ComponentModel.Description("Document State")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentState = 127,
        [global::System.ComponentModel.Description("Document Received")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentReceived = 128,
        [global::System.ComponentModel.Description("Confirm Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ConfirmDocument = 129,
        [global::System.ComponentModel.Description("Add Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AddDocumentType = 130,
        [global::System.ComponentModel.Description("Garrotix Sign Documents")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        GarrotixSignDocuments = 131,
        [global::System.ComponentModel.Description("KCM Compose")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CCMCompose = 132,
        [global::System.ComponentModel.Description("KCM Distribution")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CCMDistribute = 133,
        [global::System.ComponentModel.Description("Add Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AddPerceptiveDocument = 134,
        [global::System.ComponentModel.Description("Get Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        GetPerceptiveDocument = 135,
        [global::System.ComponentModel.Description("Update Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        UpdatePerceptiveDocument = 136,
        [global::System.ComponentModel.Description("Delete Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DeletePerceptiveDocument = 137,
        [global::System.ComponentModel.Description("Find Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FindPerceptiveDocument = 138,
        [global::System.ComponentModel.Description("Create Perceptive Folder")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CreatePerceptiveFolder = 139,
        [global::System.ComponentModel.Description("Check-In Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CheckInPerceptiveDocument = 140,
        [global::System.ComponentModel.Description("Cancel Check-out Perceptive Document")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CancelCheckoutPerceptiveDocument = 141,
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct the spelling of Adhoc", Justification="This is Adhoc type")]
        [global::System.ComponentModel.Description("Manual Adhoc")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ManualAdhoc = 142,
        [global::System.ComponentModel.Description("Alert Task")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AlertTask = 143,
        [global::System.ComponentModel.Description("TCM Pack")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CCMPack = 144,
        [global::System.ComponentModel.Description("Document Conversion")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentConversion = 145,
        [global::System.ComponentModel.Description("Image Quality Analysis")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ImageQualityAnalysis = 146,
        [global::System.ComponentModel.Description("ControlSuite")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutoStore = 147,
        [global::System.ComponentModel.Description("Mark Finished")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MarkFinished = 148,
        [global::System.ComponentModel.Description("Complex Variable")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ComplexVariable = 149,
        [global::System.ComponentModel.Description("Custom Service")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CustomServiceActivity = 150,
        [global::System.ComponentModel.Description("Activity Custom Group DesignType")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ActivityCustomServiceGroupDesignTimeType = 151,
        [global::System.ComponentModel.Description("Condition Activity")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ConditionActivity = 152,
        [global::System.ComponentModel.Description("Add Document to Document Set")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AddJobDocument = 153,
        [global::System.ComponentModel.Description("Barcode Patchcode Detection")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BarcodePatchcodeDetection = 154,
        /// <summary>
        /// OCRActivity, 155, displays "OCR", yet the member named OCR is 372. For comparison and
        /// switch purposes these are two different node types.
        /// </summary>
        [global::System.ComponentModel.Description("OCR")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        OCRActivity = 155,
        [global::System.ComponentModel.Description("Data List")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DataList = 156,
        [global::System.ComponentModel.Description("GenerativeAI")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        GenerativeAI = 157,
        [global::System.ComponentModel.Description("Azure Blob Storage Import")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AzureBlobStorageImport = 158,
        [global::System.ComponentModel.Description("Azure Blob Storage Export")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AzureBlobStorageExport = 159,
        [global::System.ComponentModel.Description("Add To Rag Knowledge Base")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AddToRagKnowledgeBase = 160,
        [global::System.ComponentModel.Description("Delete From Rag Knowledge Base")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DeleteFromRagKnowledgeBase = 161,
        [global::System.ComponentModel.Description("Search Rag Knowledge Base")]
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SearchRagKnowledgeBase = 162,
        /// <summary>
        /// From CalculationNode onward no member carries a Description, so reading a
        /// DescriptionAttribute for these values finds none. CalculationNode, 164, is also a
        /// different value from Calculation, 447, declared near the end.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CalculationNode = 164,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Default = 165,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Manual = 166,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        System = 167,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Automatic = 168,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Comment = 169,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Agent = 170,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Product = 171,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Mobile = 172,
        /// <summary>
        /// CCMComposeActivity and CCMDistributeActivity alias 132 and 133. They are the same values
        /// under longer names, so they carry the Description text of the members they copy only
        /// when a lookup resolves to those members.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CCMComposeActivity = CCMCompose,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CCMDistributeActivity = CCMDistribute,
        /// <summary>
        /// CSharpScriptNode here is 173. NodeColorGroup has a member with the same name and value
        /// 16, but the two belong to different enum types and do not convert without a cast.
        /// CSharpActivity, 13, and CSharpScriptActivity, 184, are separate again.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CSharpScriptNode = 173,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CustomServiceGroup = 174,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentReviewCaptureActivityV2 = 175,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        GetJobVariableActivity = 176,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ImageQualityAnalysisActivity = ImageQualityAnalysis,
        /// <summary>
        /// Start, and StartNode further down, alias StartPoint, 5. StartActivity, 249, and
        /// StartTimedEvent, 405, are separate numbers that do not compare equal to StartPoint.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Start = StartPoint,
        // Members the repositories (017, 037, 054) name.
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Activity = OrdinaryActivity,
        /// <summary>
        /// No member takes 177 or 178, so the next explicit number is ActivityType, 179. Activity,
        /// just above, aliases OrdinaryActivity, 1, as do ActivityNode, Ordinary and Task further
        /// down.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ActivityType = 179,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ApprovalActivity = 180,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ApprovalActivityView = 181,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutoEndActivity = 182,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutoStartActivity = 183,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CSharpScriptActivity = 184,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Call = 185,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CaseActivityBegin = 186,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CaseActivityBeginOrEnd = 187,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CaseActivityEnd = 188,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Chat = 189,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ChatBotActivity = 190,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Custom = 191,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CustomServiceType = 192,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CustomUserExtension3 = 193,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DataCaptureActivity = 194,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DecisionEndorsementDecision = 195,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentCaptureActivity = 196,
        /// <summary>
        /// DocumentReview aliases DocumentReviewCaptureActivity, 30, and leaves 197, between
        /// DocumentCaptureActivity and Dummy, without a member. DocumentReviewCaptureActivityV2,
        /// 175, is a different value.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentReview = DocumentReviewCaptureActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Dummy = 198,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Email = 200,
        /// <summary>
        /// Embedded and EmbeddedProcessNode alias EmbeddedProcess, 3. Values 201 and 202 are left
        /// unnamed, and numbering resumes at 203 with EndActivity.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Embedded = EmbeddedProcess,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EmbeddedProcessNode = EmbeddedProcess,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EndActivity = 203,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EndorsementDecision = 204,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EscalationActivity = 205,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EscalationActivityView = 206,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Fax = 207,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormActivityBegin = 208,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormActivityBeginOrEnd = 209,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormActivityEnd = 210,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormCaptureActivity = 211,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormWrapUpReview = 212,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormWrapUpReviewView = 213,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Group = 214,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IDPIntegration = 215,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntermediateActivityBegin = 216,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntermediateActivityBeginOrEnd = 217,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntermediateActivityEnd = 218,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IntermediateMessage = 219,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Invalid = 220,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        JobOwner = 221,
        /// <summary>
        /// JobOwner is 221 and LinkSendState is 224, so 222 and 223 have no member. JobOwner, 221,
        /// JobOwnerActivity, 21, and JobOwnerInfoActivity, 360, are three distinct values.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LinkSendState = 224,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LinkSendStateEnd = 225,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LinkWaitState = 226,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LinkWaitStateEnd = 227,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LinkedProcess = 228,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MapStart = 229,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Message = 230,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Milestone = 231,
        /// <summary>
        /// NormalData equals ValidationCaptureActivity, 28, the same value as Validation below.
        /// Value 232, between Milestone, 231, and NotificationActivity, 233, stays unnamed.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        NormalData = ValidationCaptureActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        NotificationActivity = 233,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        NotificationActivityView = 234,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Open = 235,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ParallelGateway = 236,
        /// <summary>
        /// Process here is 237. MilestoneScope.Process is 0 in a different enum, and
        /// ProcessInternal, 388, and ProcessWeb, 389, are separate values again.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Process = 237,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Research = 238,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ReviewActivity = 239,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ReviewActivityView = 240,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        RoutingMerge = 241,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SUBPROC = 242,
        /// <summary>
        /// Scan aliases ScanCaptureActivity, 27, whereas ScanActivity, 398, is a different number.
        /// Value 243, between SUBPROC and SendAndReceiveNode, has no member.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Scan = ScanCaptureActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SendAndReceiveNode = 244,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ServiceActivity = 245,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ServiceActivityView = 246,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Sms = 247,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Social = 248,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StartActivity = 249,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StopActivity = 250,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StopActivityView = 251,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StoredProcedureNode = 252,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SubProcess = 253,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Subflow = 254,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SurveyActivity = 255,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SurveyActivityView = 256,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TimerActivity = 257,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TopLevelLink = 258,
        /// <summary>
        /// Undefined and Unknown alias None, 0, which leaves 259 and 260 unnamed before
        /// VBDotNetScriptActivity, 261. A node whose type was never set compares equal to all three
        /// names.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = None,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = None,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VBDotNetScriptActivity = 261,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Voice = 262,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WIPCustomExtended = 263,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Web = 264,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Work = 265,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WorkQueue = 266,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WorkStart = 267,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BatchLog = 268,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CreateMessage = 269,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DispatchMessage = 270,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ExportProcess = 271,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ImportProcess = 272,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        KCMFetch = 273,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        KCMInsert = 274,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        KCMUpdate = 275,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        NotifyMessage = 276,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SetTargetProcess = 277,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SetTargetProcessInstance = 278,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SetTargetProcessWork = 279,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SignDataUpdate = 280,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SignExecuteAction = 281,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SignReleaseApproval = 282,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WebServiceCall = 283,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WebServiceWithEndPointCall = 284,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WorkBasketCleanUpByDataLabel = 285,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WorkBasketCleanUpByDataObject = 286,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WorkBasketReset = 287,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WorkBasketSave = 288,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WorkBasketSaveByDataLabel = 289,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WorkBasketSaveByDataObject = 290,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BusinessRule = 291,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ANC = 292,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ActionItem = 293,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ActiveDirectory = 294,
        /// <summary>
        /// ActivityNode is one more alias of OrdinaryActivity, 1, and 295, between ActiveDirectory
        /// and AgilityRobot, is left without a member.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ActivityNode = OrdinaryActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AgilityRobot = 296,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AssignSchedule = 297,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Auto = 298,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutoIndexing = 299,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutoRecognize = 300,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AutoTrain = 301,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AzureFunction = 302,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BDI = 303,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BarcodeDetection = 304,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BarcodePatchcodeDetectionActivity = 305,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BarcodeRecognition = 306,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Binarization = 307,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BusinessRuleSync = 308,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CancelActivity = 309,
        /// <summary>
        /// Capture, Capture2 and Capture3 are 310 to 312, and CaptureActivity here is 313. None of
        /// them equals a member of the capture run 25 to 30, and NodeColorGroup.CaptureActivity, 2,
        /// belongs to another type.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Capture = 310,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Capture2 = 311,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Capture3 = 312,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CaptureActivity = 313,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Classification = 314,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ComObjectNode = 315,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CompleteActivity = 316,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CompleteJob = 317,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CompositeActivity = 318,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CompositeCapture = 319,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ContentModel = 320,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ContentVerifier = 321,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ContrastAndNoiseRemoval = 322,
        /// <summary>
        /// CreateNewJob aliases CreateNewJobActivity, 15, and CreateSubJob aliases
        /// CreateSubJobActivity, 16. Values 323 and 324 are therefore unnamed.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CreateNewJob = CreateNewJobActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        CreateSubJob = CreateSubJobActivity,
        /// <summary>
        /// DataAccess, 325, is not DataAccessActivity, 17. Only the latter carries a Description,
        /// so the two differ in both number and display text.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DataAccess = 325,
        /// <summary>
        /// DecisionNode aliases Decision, 2, and Design further down aliases DesignActivity, 18.
        /// Values 326 and 328 stay unnamed as a result.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DecisionNode = Decision,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Delay = 327,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Design = DesignActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DigitalSignatureValidator = 329,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentConversionActivity = 330,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentConverter = 331,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentCreation = 332,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentFormNode = 333,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentLanguageDetector = 334,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentSeparationClassification = 335,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Docverifier = 336,
        /// <summary>
        /// DotNet aliases DotNetActivity, which is 10 in this enum. NodeColorGroup.DotNetActivity
        /// is 21. DotNetScriptCS, 338, DotNetScriptVB, 339, DotNetMethodNode, 440, and
        /// DotNetActivityImplementationNode, 451, are all separate values.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DotNet = DotNetActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DotNetScriptCS = 338,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DotNetScriptVB = 339,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Edit = 340,
        /// <summary>
        /// End and EndNode alias EndPoint, 6, leaving 341 and 342 unnamed. EndActivity, 203, is a
        /// separate value.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        End = EndPoint,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        EndNode = EndPoint,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Excel = 343,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ExportService = 344,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Extraction = 345,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ExtractionActivity = 346,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormGeneration = 347,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormModuleNode = 348,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormNode = 349,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        FormSet = 350,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        HITNotification = 351,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        HITRouting = 352,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        HITSelection = 353,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IfElse = 354,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ImageCaptureActivity = 355,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ImageProcessingActivity = 356,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ImportData = 357,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Index = 358,
        /// <summary>
        /// Job aliases CreateSubJobActivity, 16, as do CreateSubJob and SubJobActivity, so all four
        /// names are 16 and 359 is skipped. MilestoneScope.Job is 0 in a different enum.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Job = CreateSubJobActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        JobOwnerInfoActivity = 360,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        JoinSchedule = 361,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        KEL = 362,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        KTM = 363,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LearningActivity = 364,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LivsReader = 365,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LivsVision = 366,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MIEvaluation = 367,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Machine = 368,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ManualDocumentation = 369,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Microservice = 370,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        MilestoneTask = 371,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        OCR = 372,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Office = 373,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Office365Auth = 374,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Ordinary = OrdinaryActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        OrientationAndScaling = 376,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PDFGeneration = 377,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PDFGenerationCaptureActivity = 378,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PDFMerge = 379,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Parallel = 380,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordChecker = 381,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Payment = 382,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Pdf = 383,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PdfMetadataExtractor = 384,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PdfUpdater = 385,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PdfWatermarking = 386,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Prediction = 387,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ProcessInternal = 388,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ProcessWeb = 389,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Repository = 390,
        /// <summary>
        /// RestfulService differs from RESTfulService only in letter case and aliases it, 104. C#
        /// names are case-sensitive, so both can be declared, and a case-insensitive Enum.Parse of
        /// either spelling yields 104.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        RestfulService = RESTfulService,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ResumeOtherActivity = 391,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ReviewCaptureDocumentActivity = DocumentReviewCaptureActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ReviewValidation = 393,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        RobotAdapter = 394,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        RoboticProcessAutomation = 395,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        RwfInvokeProcess = 396,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SQLLookup = 397,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ScanActivity = 398,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Script = 399,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ScriptTask = 400,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SignDocuments = 401,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Spider = 402,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Splitter = 403,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StartNode = StartPoint,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StartTimedEvent = 405,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StickyNote = 406,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        StopEvent = 407,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SubJobActivity = CreateSubJobActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Subsequence = 409,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SurfaceNode = 410,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SuspendActivity = 411,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SuspendJob = 412,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Switch = 413,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        SyncActivity = 414,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Synchronize = 415,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TOC = 416,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TakeActivity = 417,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Task = OrdinaryActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Telegram = 419,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TextAnalysis = 420,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TransformationActivity = 421,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        User = 422,
        /// <summary>
        /// Validation aliases ValidationCaptureActivity, 28, leaving 423 unnamed.
        /// ValidationActivity, 424, and ValidationStepNode, 444, are separate values that do not
        /// compare equal to it.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Validation = ValidationCaptureActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ValidationActivity = 424,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Validator = 425,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VerbalIdentity = 426,
        /// <summary>
        /// Verification aliases VerificationCaptureActivity, 29. VerificationActivity, 428,
        /// VerificationForm, 429, and VerificationStepNode, 445, are each distinct from it and from
        /// one another.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Verification = VerificationCaptureActivity,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VerificationActivity = 428,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VerificationForm = 429,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VrsExtractionActivity = 430,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Wait = 431,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WebForm = 432,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        WebService = 433,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        While = 434,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        XML = 435,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        XSLT = 436,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        AssignNode = 437,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ClassificationActivityNode = 438,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentReviewStepNode = 439,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        DotNetMethodNode = 440,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ExtractionActivityNode = 441,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ImageProcessingActivityNode = 442,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        PDFGenerationActivityNode = 443,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ValidationStepNode = 444,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        VerificationStepNode = 445,
        /// <summary>
        /// The short form [EnumMember] resolves, through the using alias at the top of the file, to
        /// the same System.Runtime.Serialization attribute that the longer form names. These
        /// members serialize the same way as the ones above.
        /// </summary>
        [EnumMember]
        AttachmentNode = 446,
        [EnumMember]
        Calculation = 447,
        [EnumMember]
        CaseCommentaryHandler = 448,
        [EnumMember]
        CompositeCaptureActivity = 449,
        /// <summary>
        /// CustomService is 10001, far above the 0 to 460 range that every other member uses, and
        /// 450, between its neighbours, has no member. It is also distinct from
        /// CustomServiceActivity, 150, CustomServiceGroup, 174, and CustomServiceType, 192.
        /// </summary>
        [EnumMember]
        CustomService = 10001,
        [EnumMember]
        DotNetActivityImplementationNode = 451,
        [EnumMember]
        Finish = 452,
        [EnumMember]
        JobWait = 453,
        [EnumMember]
        StartTerminate = 454,
        [EnumMember]
        TimerWait = 455,
        [EnumMember]
        Trigger = 456,
        [EnumMember]
        TryCatch = 457,
        [EnumMember]
        WaitForAll = 458,
        [EnumMember]
        WaitForAny = 459,
        /// <summary>
        /// WaitForUpdate, 460, is the highest number in the 0 to 460 range, with WaitForAll, 458,
        /// and WaitForAny, 459, just before it. A member added after it without an initializer
        /// would take 461.
        /// </summary>
        [EnumMember]
        WaitForUpdate = 460,
    }
}
