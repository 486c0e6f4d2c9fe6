/*
 * Holds only an empty internal class in the configuration namespace.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices.Configuration
{
    internal class NamespaceDoc
    {
    }
}
