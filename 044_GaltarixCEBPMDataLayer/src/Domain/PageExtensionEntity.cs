/*
 * Declares an ObjectType-marked entity that only specializes IntermediateEntity for PageEntity and
 * ExtensionEntity.
 */
namespace Galtarix.CEBPM.DataLayer.Domain
{
  using Galtarix.CEBPM.DataLayer.Caching;

  [ObjectType]
  public class PageExtensionEntity : IntermediateEntity<PageEntity, ExtensionEntity>
  {
  }
}
