/*
 * Lets KapowRobotIdentity lists serialize and convert to core-model robot lists, with each robot's
 * nested project handled by KapowRobotIdentity itself.
 */
namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Integration.Kapow;

    /// <summary>
    /// The suppression only silences the spelling rule for Kapow in the type name.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kapow", Justification = "OK")]
    [CollectionDataContract(Name = "KapowRobotIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class KapowRobotIdentityCollection : BaseCollection<KapowRobotIdentity, DalsaTix.Core.Model.Integration.Kapow.KapowRobotIdentity>
    {
    }
}
