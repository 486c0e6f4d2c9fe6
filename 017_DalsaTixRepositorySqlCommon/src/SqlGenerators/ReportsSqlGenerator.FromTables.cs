using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// NOTES: System level reports are either of the JOBDATA or Stats category with different display fields. System level Reports exclude the following fields JobId, Template, ProcessId and  ReportId. The XML file with field definition is used to define different settings like CanFilter, Reportable, IsReadOnly etc. All system level defined fields have the corresponding lookup tables defined in Lookups.xml.
    /// </summary>
    public partial class ReportsSqlGenerator
    {
        /// <summary>
        /// Creates the from table SQL part.
        /// </summary>
        /// <param name="arrTables">The arr tables.</param>
        /// <returns>String</returns>
        [
            SuppressMessage(
                "Microsoft.Maintainability",
                "CA1502:AvoidExcessiveComplexity",
                Justification = "Predefined Names or values")]
        private string GetFromTableSQLPart(ArrayList arrTables, Report report)
        {
            // Branches are tested in order, and each requires all higher-priority tables to be
            // absent, so the result is PI_JOB whenever "Job" is in the list, else Activity,
            // Milestone, JobData2, JobData1, ResourceData, Worker, Metadata, Checklists, and the
            // ResourceExtension pivot only when none of the others is present.
            string strFromTablesSqlPart = string.Empty;
            // Creates the query for display fields, filter fields and runtime filter fields of entity type is Form and category is ResourceExtension
            if (arrTables.LastIndexOf("Job") == -1 && arrTables.LastIndexOf("Activity") == -1 && arrTables.LastIndexOf("Milestone") ==-1 && arrTables.LastIndexOf("JobData1") == -1 && arrTables.LastIndexOf("JobData2")==-1 && arrTables.LastIndexOf("ResourceData") == -1 
                && arrTables.LastIndexOf("Worker") == -1 && arrTables.LastIndexOf("Metadata") == -1 && arrTables.LastIndexOf("Checklists") == -1 && arrTables.LastIndexOf("ResourceExtension") != -1)
            {

                //PIV_ENTITY is a Pivot table and is emulated with below query.
                strFromTablesSqlPart = strFromTablesSqlPart + " " + "FROM (SELECT instanceid, definitionid, attributevalue, FIELDID FROM PI_ENTITY_INSTANCE_VIEW) up PIVOT (MAX(ATTRIBUTEVALUE) FOR FIELDID IN (";
                // Holds the PIVOT IN-list as "fld_<ID>," entries, each ending in a comma, and is
                // built up from display, filter and runtime filter fields in that order.
                string strPivotColumns = string.Empty;  //Stores pivot table columns sringified
                // Display fields are enumerated without a null check, unlike the filter
                // collections below.
                foreach (DisplayField colDisplayField in report.DisplayFields)
                {
                    // Only metadata entity fields become pivot columns; other field types in the
                    // report add nothing to the IN-list.
                    if (colDisplayField.FieldType == ReportFieldType.MetadataEntityFields)
                    {
                        var metaDataColumn = string.Empty;   // Stores field name added to pivot table column
                        metaDataColumn = "fld_";
                        metaDataColumn += colDisplayField.ID;
                        metaDataColumn += ",";
                        // The search includes the trailing comma, so the ordinal match is on the
                        // whole entry. For example, "fld_1," is not found inside "fld_12,", so
                        // field 1 is still added after field 12.
                        if (strPivotColumns.LastIndexOf(metaDataColumn, StringComparison.Ordinal) == -1)
                        {
                            strPivotColumns += metaDataColumn;
                        }
                    }
                }

                // Adds filter fields
                if (report.FilterFields != null && report.FilterFields.Count > 0)
                {
                    // Filter fields may be null or empty; in either case this loop is skipped.
                    foreach (FilterField filterField in report.FilterFields)
                    {
                        if (filterField.FieldType == ReportFieldType.MetadataEntityFields)
                        {
                            var metaDataColumn = string.Empty;   // Stores field name added to pivot table column
                            metaDataColumn = "fld_";
                            metaDataColumn += filterField.ID;
                            metaDataColumn += ",";
                            // This test searches for the same "fld_<ID>," entry that the
                            // display-field loop checks for.
                            if (strPivotColumns.IndexOf(metaDataColumn, StringComparison.Ordinal) == -1)
                            {
                                strPivotColumns += metaDataColumn;
                            }
                        }
                    }
                }

                // Adds runtime filter fields
                if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
                {
                    // Runtime filter fields follow the same null and empty rules as filter fields
                    // and use the same column format.
                    foreach (FilterField runtimeFilterField in report.RuntimeFilterFields)
                    {
                        if (runtimeFilterField.FieldType == ReportFieldType.MetadataEntityFields)
                        {
                            var metaDataColumn = string.Empty;   // Stores field name added to pivot table column
                            metaDataColumn = "fld_";
                            metaDataColumn += runtimeFilterField.ID;
                            metaDataColumn += ",";
                            if (strPivotColumns.IndexOf(metaDataColumn, StringComparison.Ordinal) == -1)
                            {
                                strPivotColumns += metaDataColumn;
                            }
                        }
                    }
                }

                // The accumulated columns go straight after "FOR FIELDID IN (", so the pivoted
                // output columns are named fld_<ID>.
                strFromTablesSqlPart = strFromTablesSqlPart + strPivotColumns;
                // This drops the final character, which is the comma left by the last entry. For
                // example, "...IN (fld_7,fld_9," becomes "...IN (fld_7,fld_9" before the list is
                // closed.
                strFromTablesSqlPart = strFromTablesSqlPart.Substring(0, strFromTablesSqlPart.Length - 1);
                // The first ")" closes the IN-list and the second closes PIVOT. The pivoted rowset
                // is aliased EIV, so the rest of the query must refer to EIV.
                strFromTablesSqlPart = strFromTablesSqlPart + ")) EIV ";
            }
            else if (arrTables.LastIndexOf("Job") == -1 && arrTables.LastIndexOf("Activity") == -1 && arrTables.LastIndexOf("Milestone") == -1 && arrTables.LastIndexOf("JobData1") == -1 && arrTables.LastIndexOf("JobData2") == -1 && arrTables.LastIndexOf("ResourceData") == -1
                && arrTables.LastIndexOf("Worker") == -1 && arrTables.LastIndexOf("Metadata") == -1 && arrTables.LastIndexOf("Checklists") != -1)
            {
                // Creates the query for display fields, filter fields and runtime filter fields of entity type is Form and category is Checklist
                strFromTablesSqlPart = strFromTablesSqlPart + "FROM PI_CHECKLIST_INSTANCE_VIEW CLV WITH (NOLOCK)";
            }
            else if (arrTables.LastIndexOf("Job") == -1 && arrTables.LastIndexOf("Activity") == -1 && arrTables.LastIndexOf("Milestone") == -1 && arrTables.LastIndexOf("JobData1") == -1 && arrTables.LastIndexOf("JobData2") == -1 && arrTables.LastIndexOf("ResourceData") == -1
                && arrTables.LastIndexOf("Worker") == -1 && arrTables.LastIndexOf("Metadata") != -1)
            {
                // Creates the query for display fields, filter fields and runtime filter fields of entity type is Form and category is Metadata
                strFromTablesSqlPart = strFromTablesSqlPart + "FROM PI_WORK_QUEUE_DEFINITION_VALUES MD WITH (NOLOCK)";
            }
            else if (arrTables.LastIndexOf("Job") == -1 && arrTables.LastIndexOf("Activity") == -1 && arrTables.LastIndexOf("Milestone") == -1 && arrTables.LastIndexOf("JobData2") == -1 && arrTables.LastIndexOf("JobData1") == -1 && arrTables.LastIndexOf("ResourceData") == -1
                && arrTables.LastIndexOf("Worker") != -1)
            {
                // Creates the query for display fields, filter fields and runtime filter fields of entity type is Form and category is Worker
                strFromTablesSqlPart = strFromTablesSqlPart + "FROM PI_WORKER WRK WITH (NOLOCK)";
            }
            else if (arrTables.LastIndexOf("Job") == -1 && arrTables.LastIndexOf("Activity") == -1 && arrTables.LastIndexOf("Milestone") == -1 && arrTables.LastIndexOf("JobData2") == -1 && arrTables.LastIndexOf("JobData1") == -1 && arrTables.LastIndexOf("ResourceData") != -1)
            {
                // Creates the query for display fields, filter fields and runtime filter fields of entity type is Form and category is Resources
                strFromTablesSqlPart = strFromTablesSqlPart + "FROM RESOURCE_DATA RESDATA1 WITH (NOLOCK)";
            }
            else if (arrTables.LastIndexOf("Job") == -1 && arrTables.LastIndexOf("Activity") == -1 && arrTables.LastIndexOf("Milestone") == -1 && arrTables.LastIndexOf("JobData2") == -1 && arrTables.LastIndexOf("JobData1") != -1)
            {
                // Creates the query for display fields, filter fields and runtime filter fields of entity type is Form and category is JOBDATA1 category
                strFromTablesSqlPart = strFromTablesSqlPart + "FROM JOB_DATA_1 JBDATA1 WITH (NOLOCK)";
            }
            else if (arrTables.LastIndexOf("Job") == -1 && arrTables.LastIndexOf("Activity") == -1 && arrTables.LastIndexOf("Milestone") == -1 && arrTables.LastIndexOf("JobData2") != -1)
            {
                // Creates the query for display fields, filter fields and runtime filter fields of entity type is Form and category is JOBDATA2 category
                strFromTablesSqlPart = strFromTablesSqlPart + "FROM JOB_DATA_2 JBDATA2 WITH (NOLOCK)";
            }
            else if (arrTables.LastIndexOf("Job") == -1 && arrTables.LastIndexOf("Activity") == -1 && arrTables.LastIndexOf("Milestone") != -1)
            {
                // Creates the query for display fields, filter fields and runtime filter fields of entity type is Form and category is Milestone
                strFromTablesSqlPart = strFromTablesSqlPart + "FROM PI_JOB_MILESTONE MI WITH (NOLOCK)";
            }
            else if (arrTables.LastIndexOf("Job") == -1 && arrTables.LastIndexOf("Activity") != -1)
            {
                // Creates the query for display fields, filter fields and runtime filter fields of entity type is Form and category is Activity
                strFromTablesSqlPart = strFromTablesSqlPart + "FROM PI_JOB_ACTIVITY ACT WITH (NOLOCK)";
            }
            else
            {
                // Creates the query for display fields, filter fields and runtime filter fields of entity type is Form and category is Job
                strFromTablesSqlPart = strFromTablesSqlPart + "FROM PI_JOB JB WITH (NOLOCK)";   // NOLOCK to prevent lock contention

            }  
            // Only the pivot branch puts a space before FROM; the other branches start directly
            // with "FROM".
            return strFromTablesSqlPart;
        }
    }
}
