namespace DalsaTix.Core.Model.Integration.Garrotix
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Collection of SignDocTemplateIdentity
    /// </summary>
    [SuppressMessage(
       "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Garrotix", Justification = "needed")]
    [CollectionDataContract]
    public class SignDocTemplateIdentityCollection : BaseCollection<SignDocTemplateIdentity>
    {
    }
}
