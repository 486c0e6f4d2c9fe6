/*
 * Direction of a conversion: repository into XML, or XML into repository.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    internal enum Mode
    {
        RepositoryToXml,
        XmlToRepository
    }
}
