/*
 * Kinds of stored group objects, with explicit values that do not follow declaration order.
 */
#pragma warning disable SA1402

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    internal enum GroupType
    {
        Project = 0,
        ClassificationGroup = 1,
        DocumentGroup = 2,
        FolderType = 99,
        ClassificationGroupOnly = 101
    }
}
