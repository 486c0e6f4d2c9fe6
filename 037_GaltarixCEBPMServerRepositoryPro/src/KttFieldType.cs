namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    /// <summary>
    /// Galtarix TaldeRo project fields can be of different types
    /// </summary>
    enum KttFieldType
    {
        /// <summary>
        /// Unset or unknown type
        /// </summary>
        FieldTypeUnknown = 0,
        /// <summary>
        /// Usual simple field
        /// </summary>
        FieldTypeSimpleField = 1,
        /// <summary>
        /// Composite field
        /// </summary>
        FieldTypeFieldGroup = 2,
        /// <summary>
        /// Table field - only contents or whole field with some strings
        /// </summary>
        FieldTypeTable = 3,
        /// <summary>
        /// Key field
        /// </summary>
        FieldTypeKeyField = 4,
    }
}
