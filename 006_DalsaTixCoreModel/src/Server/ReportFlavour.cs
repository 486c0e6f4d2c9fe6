namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Flavour of a report (REPORT.REPORT_FLAVOUR, read into <see cref="Report.ReportFlavour"/>).
    /// </summary>
    [DataContract]
    public enum ReportFlavour
    {
        [EnumMember]
        Standard = 0,

        [EnumMember]
        EntityReport = 1,

        [EnumMember]
        BIRT = 2,

        [EnumMember]
        ASCXRAZOR = 3,

        [EnumMember]
        Subordinate = 4,
    }

    /// <summary>
    /// The report flavours as the short values that <see cref="Report.ReportFlavour"/> holds.
    /// </summary>
    public static class ReportFlavourType
    {
        public const short Standard = (short)ReportFlavour.Standard;
        public const short EntityReport = (short)ReportFlavour.EntityReport;
        public const short BIRT = (short)ReportFlavour.BIRT;
        public const short ASCXRAZOR = (short)ReportFlavour.ASCXRAZOR;
    }
}
