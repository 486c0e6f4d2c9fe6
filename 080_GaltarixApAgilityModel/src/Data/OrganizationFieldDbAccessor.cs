/*
 * Reads and updates per-organization settings for invoice fields. Each ORGANIZATION_FIELDS row is
 * joined to APA_FIELDS to pick up its invoice field name. The three read methods share one SELECT
 * list and one column-to-property mapping. They differ only in the WHERE filter: all fields,
 * VISIBLE = 1, or MANDATORY = 1. The update method takes a list of fields and writes each one's
 * visible, mandatory and caption values, matched by organization and APA_FIELD_NAME. It returns
 * the total number of rows changed. All public methods are virtual, so a subclass can override any
 * of them.
 */
using System;
using System.Collections.Generic;
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Model.Data
{
    public class OrganizationFieldDbAccessor : DatabaseAccessBase
    {
        public OrganizationFieldDbAccessor(SqlConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        /// <summary>
        /// Returns a list that is empty rather than null when the organization has no matching
        /// rows.
        /// </summary>
        public virtual IList<OrganizationField> GetOrganizationFields(int organizationId)
        {
            // The order of this SELECT list fixes the indexes used in the mapping callback. Adding
            // or moving a column means renumbering every GetXxxColumn call. The inner join drops
            // any ORGANIZATION_FIELDS row whose FIELD_ID has no APA_FIELDS entry.
            const string sqlQuery = @"
                SELECT
                    orf.ORGANIZATION_FIELD_ID,
                    orf.ORGANIZATION_ID,
                    orf.FIELD_ID,
                    orf.VISIBLE,
                    orf.CAPTION,
                    orf.MANDATORY,
                    orf.LAST_CHANGED_TS,
                    ap.INVOICE_FIELD_NAME
                FROM ORGANIZATION_FIELDS orf
                JOIN APA_FIELDS ap
                ON ap.FIELD_ID = orf.FIELD_ID
                WHERE orf.ORGANIZATION_ID = @organizationId";

            SqlExecutor executor = CreateExecutor();
            var organizationFields = new List<OrganizationField>();

            executor.ExecuteReader(sqlQuery, command =>
            {
                command.Parameters.AddWithValue("@organizationId", organizationId);
            }, reader =>
            {
                // Columns are read by position through RecordReaderHelper. Indexes 0 to 6 come
                // from ORGANIZATION_FIELDS, and index 7 is INVOICE_FIELD_NAME from APA_FIELDS.
                organizationFields.Add(new OrganizationField
                {
                    OrganizationFieldId = RecordReaderHelper.GetInt32Column(reader, 0),
                    OrganizationId = RecordReaderHelper.GetInt32Column(reader, 1),
                    FieldId = RecordReaderHelper.GetInt32Column(reader, 2),
                    Visible = RecordReaderHelper.GetBitColumn(reader, 3),
                    Caption = RecordReaderHelper.GetStringColumn(reader, 4),
                    Mandatory = RecordReaderHelper.GetBitColumn(reader, 5),
                    LastChangedTs = RecordReaderHelper.GetDateColumn(reader, 6),
                    InvoiceFieldName = RecordReaderHelper.GetStringColumn(reader, 7)
                });
            });

            return organizationFields;
        }

        /// <summary>
        /// Uses the same projection and mapping as GetOrganizationFields, restricted to rows with
        /// VISIBLE = 1. A change to the SELECT list must be made in all three read methods.
        /// </summary>
        public virtual IList<OrganizationField> GetVisibleOrganizationFields(int organizationId)
        {
            const string sqlQuery = @"
                SELECT
                    orf.ORGANIZATION_FIELD_ID,
                    orf.ORGANIZATION_ID,
                    orf.FIELD_ID,
                    orf.VISIBLE,
                    orf.CAPTION,
                    orf.MANDATORY,
                    orf.LAST_CHANGED_TS,
                    ap.INVOICE_FIELD_NAME
                FROM ORGANIZATION_FIELDS orf
                JOIN APA_FIELDS ap
                ON ap.FIELD_ID = orf.FIELD_ID
                WHERE 
                    orf.ORGANIZATION_ID = @organizationId AND
                    orf.VISIBLE = 1";

            SqlExecutor executor = CreateExecutor();
            var organizationFields = new List<OrganizationField>();

            executor.ExecuteReader(sqlQuery, command =>
            {
                command.Parameters.AddWithValue("@organizationId", organizationId);
            }, reader =>
            {
                organizationFields.Add(new OrganizationField
                {
                    OrganizationFieldId = RecordReaderHelper.GetInt32Column(reader, 0),
                    OrganizationId = RecordReaderHelper.GetInt32Column(reader, 1),
                    FieldId = RecordReaderHelper.GetInt32Column(reader, 2),
                    Visible = RecordReaderHelper.GetBitColumn(reader, 3),
                    Caption = RecordReaderHelper.GetStringColumn(reader, 4),
                    Mandatory = RecordReaderHelper.GetBitColumn(reader, 5),
                    LastChangedTs = RecordReaderHelper.GetDateColumn(reader, 6),
                    InvoiceFieldName = RecordReaderHelper.GetStringColumn(reader, 7)
                });
            });

            return organizationFields;
        }

        /// <summary>
        /// Restricted to MANDATORY = 1, independent of VISIBLE, so a field can appear in this list
        /// and in the visible list.
        /// </summary>
        public virtual IList<OrganizationField> GetMandatoryOrganizationFields(int organizationId)
        {
            const string sqlQuery = @"
                SELECT
                    orf.ORGANIZATION_FIELD_ID,
                    orf.ORGANIZATION_ID,
                    orf.FIELD_ID,
                    orf.VISIBLE,
                    orf.CAPTION,
                    orf.MANDATORY,
                    orf.LAST_CHANGED_TS,
                    ap.INVOICE_FIELD_NAME
                FROM ORGANIZATION_FIELDS orf
                JOIN APA_FIELDS ap
                ON ap.FIELD_ID = orf.FIELD_ID
                WHERE 
                    orf.ORGANIZATION_ID = @organizationId AND
                    orf.MANDATORY = 1";

            SqlExecutor executor = CreateExecutor();
            var organizationFields = new List<OrganizationField>();

            executor.ExecuteReader(sqlQuery, command =>
            {
                command.Parameters.AddWithValue("@organizationId", organizationId);
            }, reader =>
            {
                organizationFields.Add(new OrganizationField
                {
                    OrganizationFieldId = RecordReaderHelper.GetInt32Column(reader, 0),
                    OrganizationId = RecordReaderHelper.GetInt32Column(reader, 1),
                    FieldId = RecordReaderHelper.GetInt32Column(reader, 2),
                    Visible = RecordReaderHelper.GetBitColumn(reader, 3),
                    Caption = RecordReaderHelper.GetStringColumn(reader, 4),
                    Mandatory = RecordReaderHelper.GetBitColumn(reader, 5),
                    LastChangedTs = RecordReaderHelper.GetDateColumn(reader, 6),
                    InvoiceFieldName = RecordReaderHelper.GetStringColumn(reader, 7)
                });
            });

            return organizationFields;
        }

        /// <summary>
        /// Each field is matched by its InvoiceFieldName compared with APA_FIELD_NAME. The passed
        /// organizationId is used for every field, whatever OrganizationId each object carries.
        /// </summary>
        public virtual int UpdateOrganizationFieldsConfig(int organizationId, List<OrganizationField> organizationFields)
        {
            // UPDATE with FROM and JOIN lets the WHERE clause filter on a column of APA_FIELDS
            // while only ORGANIZATION_FIELDS columns are written.
            const string sqlQuery = @"
                UPDATE
                    ORGANIZATION_FIELDS
                SET 
                    VISIBLE = @visible,
                    MANDATORY = @mandatory,
                    CAPTION = @caption
                FROM 
                    ORGANIZATION_FIELDS orf
                JOIN 
                    APA_FIELDS ap
                ON 
                    ap.FIELD_ID = orf.FIELD_ID                                
                WHERE
                    ORGANIZATION_ID = @organizationId AND ap.APA_FIELD_NAME = @fieldName
            ";

            SqlExecutor executor = CreateExecutor();

            // This is a running total across all fields. A name that matches no row adds 0. For
            // example, three fields where one name has no match return 2. An empty list runs no
            // statement and returns 0.
            int rowsAffected = 0;

            foreach (OrganizationField organizationField in organizationFields)
            {
                // The statement runs once per field, with the command parameters rebuilt inside
                // the lambda from the current field.
                rowsAffected += executor.ExecuteNonQuery(sqlQuery, command =>
                {
                    command.Parameters.AddWithValue("@organizationId", organizationId);
                    command.Parameters.AddWithValue("@visible", organizationField.Visible);
                    command.Parameters.AddWithValue("@mandatory", organizationField.Mandatory);
                    // A null Caption is passed as DBNull.Value, as ADO.NET expects for SQL NULL.
                    command.Parameters.AddWithValue("@caption", (object)organizationField.Caption ?? DBNull.Value);
                    // If two fields in the list share a name, both updates run and the later one's
                    // values end up stored.
                    command.Parameters.AddWithValue("@fieldName", organizationField.InvoiceFieldName);
                });
            }

            return rowsAffected;
        }
    }
}
