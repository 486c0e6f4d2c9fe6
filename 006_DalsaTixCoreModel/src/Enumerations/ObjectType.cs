/*
 * Plain enum of object kinds, numbered from Field (0) through Session (5) in declaration order.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    public enum ObjectType
    {
        Field,
        Page,
        Document,
        Folder,
        DocumentFolder,
        Session,
    }
}
