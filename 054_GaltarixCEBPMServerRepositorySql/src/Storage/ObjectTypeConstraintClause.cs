/*
 * Supplies the object type filter that capture object deletes append to a CAPTURE_OBJECT WHERE
 * clause. GetConstraints returns the AND condition for a GroupType, and AddInParameters binds
 * every placeholder those conditions may use. Callers append the clause after their own conditions
 * and call both methods on the same command.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    using DalsaTix.Common.Database;

    internal static class ObjectTypeConstraintClause
    {
        /// <summary>
        /// ClassificationGroup and DocumentGroup also accept shared objects,
        /// ClassificationGroupOnly does not, and Project accepts everything except the folder
        /// placeholder; any other GroupType returns an empty string and adds no restriction.
        /// </summary>
        public static string GetConstraints(GroupType  groupType)
        {
            string constraints = string.Empty;

            switch(groupType)
            {
                case GroupType.FolderType:
                    constraints = @" AND ( OBJECT_TYPE = @ObjectTypeFolder ) ";
                    break;

                case GroupType.ClassificationGroup:
                    constraints = @" AND ( OBJECT_TYPE = @ObjectTypeClsGroup OR OBJECT_TYPE = @ObjectTypeShared ) ";
                    break;

                case GroupType.ClassificationGroupOnly:
                    constraints = @" AND ( OBJECT_TYPE = @ObjectTypeClsGroup ) ";
                    break;

                case GroupType.DocumentGroup:
                    constraints = @" AND ( OBJECT_TYPE = @ObjectTypeDocGroup OR OBJECT_TYPE = @ObjectTypeShared ) ";
                    break;

                case GroupType.Project:
                    constraints = @" AND ( OBJECT_TYPE = @ObjectTypeClsGroup OR OBJECT_TYPE = @ObjectTypeDocGroup OR OBJECT_TYPE = @ObjectTypeShared ) ";
                    break;
            }

           return constraints;
        }

        /// <summary>
        /// Binds all four placeholders whichever clause was used, so one call serves every
        /// GroupType.
        /// </summary>
        public static void AddInParameters(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            databaseAccessor.AddInParameter(databaseCommand, "@ObjectTypeFolder", System.Data.DbType.Int16, (short)3);
            databaseAccessor.AddInParameter(databaseCommand, "@ObjectTypeClsGroup", System.Data.DbType.Int16, (short)1);
            databaseAccessor.AddInParameter(databaseCommand, "@ObjectTypeDocGroup", System.Data.DbType.Int16, (short)2);
            databaseAccessor.AddInParameter(databaseCommand, "@ObjectTypeShared", System.Data.DbType.Int16, (short)0);
        }
    }
}
