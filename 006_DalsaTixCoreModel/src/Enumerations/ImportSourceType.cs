/*
 * Source kinds an import can read from. All are numbered implicitly, from POP3 at 0 to Mail at 22,
 * so inserting or reordering a member shifts every later value and changes what stored numbers
 * mean. The SuppressMessage attributes only silence the CA1709 and CA1704 naming rules of code
 * analysis for the acronym names and have no effect at run time.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ImportSourceType
    {
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling", Justification = "Name of a protocol")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling", Justification = "Name of a protocol")]
        [EnumMember]
        POP3,
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling", Justification = "Name of a protocol")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling", Justification = "Name of a protocol")]
        [EnumMember]
        IMAP,
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling", Justification = "Name of a protocol")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling", Justification = "Name of a protocol")]
        [EnumMember]
        EWS,
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling", Justification = "Name of a protocol")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling", Justification = "Name of a protocol")]
        [EnumMember]
        FAX,
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling", Justification = "Name of a protocol")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling", Justification = "Name of a protocol")]
        [EnumMember]
        FOIP,
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling", Justification = "Name of a protocol")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling", Justification = "Name of a protocol")]
        [EnumMember]
        SMTP,
        /// <summary>
        /// File is 6, the first member after the six acronym protocols, which hold 0 to 5.
        /// </summary>
        [EnumMember]
        File,
        [EnumMember]
        MSGraph,
        [EnumMember]
        WebService,
        [EnumMember]
        CloudFile,
        [EnumMember]
        Email,
        /// <summary>
        /// Email is 10, EmailOffice365 is 16 and Mail is 22; these are distinct values, not
        /// aliases.
        /// </summary>
        [EnumMember]
        DLM,
        /// <summary>
        /// FTP is 12 and FTPS is 13.
        /// </summary>
        [EnumMember]
        FTP,
        [EnumMember]
        FTPS,
        [EnumMember]
        AmazonS3,
        [EnumMember]
        ODBCClient,
        [EnumMember]
        EmailOffice365,
        [EnumMember]
        Exchange,
        [EnumMember]
        FileShare,
        [EnumMember]
        MicrosoftTeams,
        [EnumMember]
        CloudStorage,
        [EnumMember]
        ExchangeOnline,
        [EnumMember]
        Mail,
    }
}
