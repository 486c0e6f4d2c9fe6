/*
 * Version numbers for license client info. They start at 2 with no zero member, so a default value
 * of 0 matches neither BeforeTermSupport nor TermSupport.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines License Client Info version
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Ok")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Lic", Justification = "License")]
    public enum LicClientInfoVersion
    {
        [EnumMember]
        BeforeTermSupport = 2,
        [EnumMember]
        TermSupport = 3
    }

}
