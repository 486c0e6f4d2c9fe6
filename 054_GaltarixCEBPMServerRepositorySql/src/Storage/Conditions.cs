/*
 * Decides whether a row's access column grants access: a database null or the archive-deleted
 * status value denies it, and any other value allows it.
 */
using DalsaTix.Common.Database;
using System;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    public static class Conditions
    {
        private const short ArchiveDeleted = 3;

        public static bool HasAccess(DatabaseReader reader, int columnIndex)
        {
            return !(reader.IsDBNull(columnIndex) || Convert.ToInt16(reader.GetColumnValue(columnIndex)) == ArchiveDeleted);
        }
    }
}
