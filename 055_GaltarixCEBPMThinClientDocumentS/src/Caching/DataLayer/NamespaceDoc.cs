/*
 * Declares an empty, member-less class inside the data-layer caching namespace.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer
{
  class NamespaceDoc
  {
  }
}
