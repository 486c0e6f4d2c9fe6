namespace DalsaTix.Core.Model.Integration.Adaptors;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

using DalsaTix.Common.Security;

/// <summary>
/// Adaptor class.
/// </summary>
[Serializable]
[DataContract]
public class Adaptor
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public Adaptor()
    {
        Sharepoint = false;
        Dynamics = false;
        Trim = false;
        Cmis = false;
        Exchange = false;
        Skinning = false;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [sharepoint].
    /// </summary>
    /// <value><c>true</c> if [sharepoint]; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool Sharepoint { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [dynamics].
    /// </summary>
    /// <value><c>true</c> if [dynamics]; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool Dynamics { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [trim].
    /// </summary>
    /// <value><c>true</c> if [trim]; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool Trim { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [cmis].
    /// </summary>
    /// <value><c>true</c> if [cmis]; otherwise, <c>false</c>.</value>
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "Cmis",
        Justification = "This is valid.")]
    [DataMember]
    public bool Cmis { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [exchange].
    /// </summary>
    /// <value><c>true</c> if [exchange]; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool Exchange { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [skinning].
    /// </summary>
    /// <value><c>true</c> if [skinning]; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool Skinning { get; set; }
}

/// <summary>
/// AdaptorHelper class.
/// </summary>
public class AdaptorHelper
{
    /// <summary>
    /// Gets the adaptors list.
    /// </summary>
    /// <returns>A status containing the list of available adaptors on the system.</returns>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1024:UsePropertiesWhereAppropriate",
        Justification = "This is not a property.")]
    public Adaptor GetAdaptorsList()
    {
        // The serial is always empty here, so the decode block never runs and every flag keeps its
        // false default.
        var serial = string.Empty;

        // Default state
        var list = new Adaptor();

        // An empty serial leaves all adaptors disabled; a non-empty one is decrypted and read as a
        // bit mask.
        if (!string.IsNullOrEmpty(serial))
        {
            string aesSaltValue = PasswordEncryption.GetAesSaltValue("YOUR_AES_SALT_SEED");
            // A decrypted value that is not an integer makes Convert.ToInt32 throw, so the caller
            // receives an exception instead of a default list.
            int serialNumb = Convert.ToInt32(PasswordEncryption.Decrypt(serial, aesSaltValue, Model.GlobalSettings.SecurityKey), CultureInfo.InvariantCulture);

            // Each adaptor owns one bit: 32 Sharepoint, 16 Dynamics, 8 Exchange, 4 Cmis, 2 Trim, 1
            // Skinning; a mask of 40 turns on Sharepoint and Exchange only.
            if ((serialNumb & 32) == 32)
            {
                list.Sharepoint = true;
            }

            if ((serialNumb & 16) == 16)
            {
                list.Dynamics = true;
            }

            if ((serialNumb & 2) == 2)
            {
                list.Trim = true;
            }

            if ((serialNumb & 4) == 4)
            {
                list.Cmis = true;
            }

            if ((serialNumb & 8) == 8)
            {
                list.Exchange = true;
            }

            if ((serialNumb & 1) == 1)
            {
                list.Skinning = true;
            }
        }

        return list;
    }
}
