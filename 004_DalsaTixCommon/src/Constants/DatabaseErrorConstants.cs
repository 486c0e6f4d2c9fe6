namespace DalsaTix.Common.Constants
{
    /// <summary>
    /// Supported SQL Database Error Constants.
    /// </summary>
    public static class DatabaseErrorConstants
    {
        /// <summary>
        /// SQL Error 2627 - PRIMARY_KEY Constraint Violation.
        /// </summary>
        public const int PrimaryKeyConstraint = 2627;

        /// <summary>
        /// SQL Error 2601 - Unique Key Constraint Violation.
        /// </summary>
        public const int UniqueKeyConstraint = 2601;

        /// <summary>
        /// SQL Error 547 - Foreign Key Constraint Violation.
        /// </summary>
        public const int ForeignKeyConstraint = 547;

        /// <summary>
        /// SQL Error 1088 - Low Permission Constraint Violation.
        /// </summary>
        public const int LowPermissionConstraint = 1088;
    }
}
