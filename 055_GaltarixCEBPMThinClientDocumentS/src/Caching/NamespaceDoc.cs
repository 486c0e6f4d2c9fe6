/*
 * Declares an empty, member-less class in the caching namespace.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    class NamespaceDoc
    {
    }
}
