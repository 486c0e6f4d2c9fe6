/*
 * Builds SQL text fragments for reports: an ORDER BY clause from the report's display fields, and
 * a data-ACL filter that limits rows to a set of subordinate resources, categories or both.
 * GenerateDataACLFilter reads the applyDataACLs bitmask to decide which of the {inResourceData}
 * and {inCategoryData} placeholders to emit. It then passes them to ProcessInClauseForACLResources
 * and ProcessInClauseForACLCategories, in that order, and each either replaces its placeholder
 * with an IN clause or removes it. Both helpers find tables in sqlCurrent by plain substring
 * search for "FROM X " or "JOIN X ", and may rewrite that query by ref to splice in a join to
 * PI_JOB or PI_WORKER, so later checks see joins added earlier. The returned filter has no WHERE
 * keyword, and the resource step reports through haveResData whether it wrote a clause so the
 * category step knows to prefix " AND ".
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators {
	/// <summary>
	/// This class generates the SQL statements required by the reports
	/// </summary>
	public partial class ReportsSqlGenerator {

		#region Private Methods
		/// <summary>
		/// Returns Order By SQL Part
		/// </summary>
		/// <param name="displayFields"></param>
		/// <returns></returns>
		private string GetOrderBySQLPart(DisplayFieldCollection displayFields) {
			// Stays empty when nothing is sorted, so a caller can append the result as is.
			var orderBy = string.Empty;

			// The Lookup guard looks at the first field only, and it ends the method before any
			// sorting when that field has no lookup expression.
			if (null == displayFields || displayFields.Count == 0 || displayFields[0].Lookup == null ||
				displayFields[0].Lookup.Length == 0) {
				return orderBy;
			}

			// isFirst makes the first sorted field open with " ORDER BY " and makes each later one
			// start with ", ".
			var isFirst = true;

			if (displayFields.Count > 0) {
				for (int i = 0; i < displayFields.Count; i++) {
					// Fields whose SortBy is None are skipped, and any other SortBy value that is
					// not Ascending yields DESC.
					if (displayFields[i].SortBy != (int)DisplayField.SortByType.None) {
						// Example: a Job field with Lookup "JB.NAME" sorted Ascending, followed by
						// a CustomJobData field at FieldPosition 3 with another sort value, gives
						// " ORDER BY JB.NAME ASC , MD.FIELD3VALUE DESC ".
						switch (displayFields[i].FieldType) {
							// These field types sort by their trimmed Lookup expression, used as
							// written.
							case (int)ReportFieldType.Job:
							case (int)ReportFieldType.JobMilestone:
							case (int)ReportFieldType.JobActivity:
							case (int)ReportFieldType.Resource:
							case (int)ReportFieldType.ResoruceData:
							case (int)ReportFieldType.QueueData:
							case (int)ReportFieldType.Category:
								if (isFirst) {
									orderBy += " ORDER BY ";
									orderBy += displayFields[i].Lookup.Trim();
									isFirst = false;

									if (displayFields[i].SortBy == (int)DisplayField.SortByType.Ascending) {
										orderBy += " ASC ";
									}
									else {
										orderBy += " DESC ";
									}
								}
								else {
									orderBy += ", ";
									orderBy += displayFields[i].Lookup.Trim();

									if (displayFields[i].SortBy == (int)DisplayField.SortByType.Ascending) {
										orderBy += " ASC ";
									}
									else {
										orderBy += " DESC ";
									}
								}
								break;
							// Custom job data sorts by a column name built from the field
							// position, so position 5 gives MD.FIELD5VALUE; InvariantCulture keeps
							// the digits independent of the current culture.
							case (int)ReportFieldType.CustomJobData:
								if (isFirst) {
									orderBy += " ORDER BY ";
									orderBy += "MD.FIELD";
									orderBy += displayFields[i].FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
									orderBy += "VALUE";

									if (displayFields[i].SortBy == (int)DisplayField.SortByType.Ascending) {
										orderBy += " ASC ";
									}
									else {
										orderBy += " DESC ";
									}
									isFirst = false;
								}
								else {
									orderBy += ", ";
									orderBy += "MD.FIELD";
									orderBy += displayFields[i].FieldPosition.ToString(CultureInfo.InvariantCulture).Trim();
									orderBy += "VALUE";

									if (displayFields[i].SortBy == (int)DisplayField.SortByType.Ascending) {
										orderBy += " ASC ";
									}
									else {
										orderBy += " DESC ";
									}
								}
								break;
							// Work queue fields sort by their TableName value instead of Lookup.
							case (int)ReportFieldType.WorkQueueData:
								if (isFirst) {
									orderBy += " ORDER BY ";
									orderBy += displayFields[i].TableName.Trim();
									isFirst = false;

									if (displayFields[i].SortBy == (int)DisplayField.SortByType.Ascending) {
										orderBy += " ASC ";
									}
									else {
										orderBy += " DESC ";
									}
								}
								else {
									orderBy += ", ";
									orderBy += displayFields[i].TableName.Trim();

									if (displayFields[i].SortBy == (int)DisplayField.SortByType.Ascending) {
										orderBy += " ASC ";
									}
									else {
										orderBy += " DESC ";
									}
								}
								break;
							// Other field types add nothing and leave isFirst as it was, so the
							// next sortable field still opens the clause.
							default:
								break;
						}
					}
				}
			}

			return orderBy;
		}

		/// <summary>
		/// Adds a PI_JOB join when the SQL uses the JB alias (" JB.") but neither selects from nor
		/// joins PI_JOB.
		/// </summary>
		private void AddJoinsIfRequired(ref string sql) {
			if (sql.IndexOf(" JB.", StringComparison.Ordinal) > -1 &&
				sql.IndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1 &&
				sql.IndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1) {

				// The alias comes from the text between the first "FROM " and the next "WITH
				// (NOLOCK)". For "FROM PI_JOB_ACTIVITY ACT WITH (NOLOCK)" the split gives
				// ["PI_JOB_ACTIVITY", "ACT", ""], so the alias is ACT. The hint must follow that
				// table for the splice indexes to hold.
				var fromIndex = sql.IndexOf("FROM ", StringComparison.Ordinal);
				if (fromIndex > -1) {
					var endIndex = sql.IndexOf("WITH (NOLOCK)", fromIndex, StringComparison.Ordinal);
					var tableNames = sql.Substring(fromIndex + "FROM ".Length,
						endIndex - (fromIndex + "FROM ".Length));
					var tableNameabr = tableNames.Split(' ');

					// The WITH (NOLOCK) text is replaced by the join. The length passed to the
					// second Substring is one short, so the final character of the input is not
					// copied.
					sql = sql.Substring(0, endIndex) +
						" JOIN PI_JOB JB ON " + tableNameabr[1] + ".JOB_ID = JB.JOB_ID " +
						sql.Substring(endIndex + "WITH (NOLOCK)".Length,
							sql.Length - (endIndex + "WITH (NOLOCK)".Length) - 1);
				}
			}
		}

		/// <summary>
		/// This function generates data ACLs where clause based on datatable values
		/// </summary>
		/// <param name="report"></param>
		/// <param name="sqlCurrent"></param>
		/// <param name="users"></param>
		/// <param name="categoryData"></param>
		/// <param name="applyDataACLs"></param>
		/// <param name="subordinateDataACLSetting"></param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
		private string GenerateDataACLFilter(Report report,
			ref string sqlCurrent,
			SubordinateCollection users,
			CategoryCollection categoryData,
			short applyDataACLs,
			short subordinateDataACLSetting ) {
			// haveResData goes to the resource step by ref, and afterwards tells the category step
			// whether a resource clause was written.
			var haveResData = false;
			// Stays true only while every display field's TableName is PI_WORKER or RESOURCE_DATA,
			// and it is also true when there are no display fields.
			var onlyJobAndResourceTables = true;
			var haveCategoryData = false;
			var haveResourceData = false;
			var haveIncidentData = false;
			var result = string.Empty;

			//This implies resource data ACL is set in report customization
			if(((applyDataACLs & (short)ReportAccessLevel.Subordinate) == (short)ReportAccessLevel.Subordinate)) {
				haveResourceData = true;
				result = " {inResourceData} ";
			}

			//This implies category data ACL is set in report customization
			if((applyDataACLs & (short)ReportAccessLevel.Category) == (short)ReportAccessLevel.Category) {
				haveCategoryData = true;
				result = result + " {inCategoryData} ";
			}

			// haveIncidentData is set only when both bits are set, so it never widens the branches
			// below beyond what haveResourceData or haveCategoryData already allow.
			if(haveCategoryData) {
				if(haveResourceData) {
					haveIncidentData = true;
				}
			}

			//Check if display filters in report customization has columns from Worker & Resource Data tables only
			if(null != report.DisplayFields && report.DisplayFields.Count > 0) {
				foreach(var displayField in report.DisplayFields) {
					if(displayField.TableName != "PI_WORKER" &&
						displayField.TableName != "RESOURCE_DATA") {
						onlyJobAndResourceTables = false;
					}
				}
			}
			
			//Generate Resource ACL filter
			if(haveResourceData || haveIncidentData) {
				// haveResData is set before the call and is cleared by the callee whenever it
				// removes the placeholder instead of filling it.
				haveResData = true;
				result = ProcessInClauseForACLResources(ref sqlCurrent,
					result,
					"@ACLResourceId",
					users, subordinateDataACLSetting, ref haveResData);
			}

			//Generate Category ACL filter
			if(haveCategoryData || haveIncidentData) {
				// When some display field comes from other tables, the category filter is applied
				// only if the query already references a job-related table; otherwise the
				// placeholder is dropped.
				if(!onlyJobAndResourceTables) {
					//check if atleast one table is joined
					if(sqlCurrent.IndexOf("FROM PI_JOB ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("JOIN PI_JOB ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) > -1) {

						result = ProcessInClauseForACLCategories(ref sqlCurrent,
							result,
							"@ACLCategoryId",
							categoryData, haveResData);
					}
					else {
						result = RemovePlaceholder(result, "{inCategoryData}");
					}
				}
				else {
					// When all display fields are worker or resource data fields, the category
					// step runs without a table check and uses WRK.CATEGORY_ID when no job table
					// is present.
					result = ProcessInClauseForACLCategories(ref sqlCurrent,
							result,
							"@ACLCategoryId",
							categoryData, haveResData);
				}
			}

			// By this point every placeholder added above has been replaced or removed, and the
			// result is blank when no clause applied.
			return result;
		}//End of function GenerateDataACLFilter

		///<summary>
		///Retrieves the structure that enables users to enable/disable Resource Data ACL
		/// on a per report basis.
		///</summary>
		///<param name="sqlCurrent"></param>
		///<param name="sql"></param>
		///<param name="placeholder"></param>
		///<param name="objs"></param>
		///<param name="subordinateDataACLs"></param>
		/// <param name="haveResData"></param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Predefined Names or values")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.Split(System.Char[])", Justification = "Ported code")]
		private string ProcessInClauseForACLResources(
			ref string sqlCurrent,
			string sql,
			string placeholder,
			SubordinateCollection objs,
			short subordinateDataACLs,
			ref bool haveResData ) {
			
			// With no subordinates, or a first entry whose text is empty, no resource clause is
			// written and haveResData is cleared.
			if(null == objs || objs.Count == 0) {
				haveResData = false;
				return RemovePlaceholder(sql, "{inResourceData}");
			}
			if(string.IsNullOrEmpty(objs[0].ToString())) {
				haveResData = false;
				return RemovePlaceholder(sql, "{inResourceData}");
			}

			// Builds the id list as T-SQL binary constants, "0x<id1>, 0x<id2> ", ending with a
			// space rather than a closing parenthesis; the clauses below add the parenthesis.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			int i;
			for(i = 0; i < objs.Count; i++) {
				sb.Append("0x");
				sb.Append(objs[i].Identity.Id);
				if (i < objs.Count - 1) {
					sb.Append(", ");
				} else {
					sb.Append(" ");
				}
			}
			
			bool enableResAclCompletedBy = false;
			bool enableResAclCreatedBy = false;
			bool enableResAclOwnedBy = false;

			// Each subordinate bit turns on one job-side filter: CompletedBy works on activities,
			// while CreatedBy and Owner work on jobs.
			if ((subordinateDataACLs & (short)ReportSubordinateAccessLevel.CompletedBy) == (short)ReportSubordinateAccessLevel.CompletedBy) {
				enableResAclCompletedBy = true;
			}
			if ((subordinateDataACLs & (short)ReportSubordinateAccessLevel.CreatedBy) == (short)ReportSubordinateAccessLevel.CreatedBy) {
				enableResAclCreatedBy = true;
			}
			if ((subordinateDataACLs & (short)ReportSubordinateAccessLevel.Owner) == (short)ReportSubordinateAccessLevel.Owner) {
				enableResAclOwnedBy = true;
			}
			
			System.Text.StringBuilder sqlSb = null;

			// A worker query filters on WRK.WORKER_ID directly, but only when it selects WRK.NAME
			// or WRK.CATEGORY_NAME. A worker query without those columns falls through to the
			// later branches.
			if ((sqlCurrent.IndexOf("FROM PI_WORKER ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) > -1) &&
				(sqlCurrent.IndexOf("WRK.NAME", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("WRK.CATEGORY_NAME", StringComparison.Ordinal) > -1)) {
				sqlSb = new StringBuilder(" WRK.WORKER_ID IN (" + sb + ")");
			}else if(sqlCurrent.IndexOf("FROM RESOURCE_DATA ", StringComparison.Ordinal) > -1 ||
					sqlCurrent.IndexOf("JOIN RESOURCE_DATA ", StringComparison.Ordinal) > -1) {

				// Resource data rows are tied to workers by splicing "JOIN PI_WORKER WRK ON
				// <alias>.RESOURCE_ID = WRK.WORKER_ID" in place of the first WITH (NOLOCK), using
				// the same alias extraction as AddJoinsIfRequired; for example, alias RD gives
				// RD.RESOURCE_ID.
				var fromIndex = sqlCurrent.IndexOf("FROM ", StringComparison.Ordinal);
				if (fromIndex > -1) {
					var endIndex = sqlCurrent.IndexOf("WITH (NOLOCK)", fromIndex,
						StringComparison.Ordinal);
					var tableNames = sqlCurrent.Substring(fromIndex + "FROM ".Length,
						endIndex - (fromIndex + "FROM ".Length));
					var tableNameabr = tableNames.Split(' ');

					sqlCurrent = sqlCurrent.Substring(0, endIndex) +
						" JOIN PI_WORKER WRK ON " + tableNameabr[1] + ".RESOURCE_ID = WRK.WORKER_ID " +
						sqlCurrent.Substring(endIndex + "WITH (NOLOCK)".Length,
							sqlCurrent.Length - (endIndex + "WITH (NOLOCK)".Length) - 1);
					sqlSb = new StringBuilder(" WRK.WORKER_ID IN (" + sb + ")");
				}
			} else if (sqlCurrent.IndexOf("FROM PI_JOB ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("JOIN PI_JOB ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) > -1 ){
				// In the job branch the subordinate bits build the clause, and each condition
				// after the first is joined with AND, so a row must match every enabled condition.
				sqlSb = new StringBuilder();
				if (enableResAclCompletedBy) {
					// Completed-by applies only when the activity table is in the query, because
					// it filters ACT.COMPLETED_WORKER_ID.
					if(sqlCurrent.IndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) > -1 ||
					sqlCurrent.IndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) > -1) {
						if(!string.IsNullOrEmpty(sqlSb.ToString())) {
							sqlSb.Append(" AND ");
						}
						sqlSb.Append(" ACT.COMPLETED_WORKER_ID IN (" + sb + ")");
					}
				}

				if (enableResAclCreatedBy || enableResAclOwnedBy) {
					if(sqlCurrent.IndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) > -1 ||
						sqlCurrent.IndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) > -1) {
						// "PI_JOB " with its trailing space does not match PI_JOB_ACTIVITY, so the
						// join is added only when the job table is absent. The JB.CREATOR_ID and
						// JB.JOB_OWNER_ID clauses below need that join.
						if(sqlCurrent.LastIndexOf("PI_JOB ", StringComparison.Ordinal) == -1) {
							//Adding JOB table to the query 
							var fromIndex = sqlCurrent.IndexOf("FROM ", StringComparison.Ordinal);
							if (fromIndex > -1) {
								var endIndex = sqlCurrent.IndexOf("WITH (NOLOCK)", fromIndex,
									StringComparison.Ordinal);
								var tableNames = sqlCurrent.Substring(fromIndex + "FROM ".Length,
									endIndex - (fromIndex + "FROM ".Length));

								tableNames.Split(' ');
								// This join is fixed to the ACT alias instead of being read from
								// the FROM clause.
								sqlCurrent = sqlCurrent.Substring(0, endIndex) +
									" JOIN PI_JOB JB ON ACT.JOB_ID = JB.JOB_ID " +
									sqlCurrent.Substring(endIndex + "WITH (NOLOCK)".Length,
										sqlCurrent.Length - (endIndex + "WITH (NOLOCK)".Length) - 1);
							}
						}
					}
				}

				//Apply Job ACLs - Created By
				if (enableResAclCreatedBy) {
					if(!string.IsNullOrEmpty(sqlSb.ToString())) {
						sqlSb.Append(" AND ");
					}
					sqlSb.Append(" JB.CREATOR_ID IN (" + sb + ")");
				}

				//Apply Job ACLs - Owned By
				if (enableResAclOwnedBy) {
					if(!string.IsNullOrEmpty(sqlSb.ToString())) {
						sqlSb.Append(" AND ");
					}
					sqlSb.Append(" JB.JOB_OWNER_ID IN (" + sb + ")");
				}				
			}
			else {
				// Queries that reference none of the worker, resource data, job or activity tables
				// get no resource filter.
				haveResData = false;
				return RemovePlaceholder(sql, "{inResourceData}");
			}

			// The job branch can end with an empty builder, for example when no subordinate bit is
			// set, or when only CompletedBy is set on a PI_JOB query without activities; then the
			// placeholder is removed and haveResData is cleared.
			if(!string.IsNullOrEmpty(sqlSb.ToString())) {
				return sql.Replace("{inResourceData}", sqlSb.ToString());
			}

			haveResData = false;
			return RemovePlaceholder(sql, "{inResourceData}");
		}//End of function ProcessInClauseForACLResources

		/// <summary>
		///Remove placeholdder
		/// </summary>
		/// <param name="s"></param>
		/// <param name="placeholder"></param>
		/// <returns></returns>
		private string RemovePlaceholder(string s, string placeholder ) {
			// Replace removes every occurrence of the placeholder, but the spaces around it stay
			// in the string.
			return s.Replace(placeholder, string.Empty);
		} 
		
		///<summary>
		///Retrieves the structure that enables users to enable/disable Category Data ACL
		/// on a per report basis.
		///</summary>
		///<param name="sqlCurrent"></param>
		///<param name="sql"></param>
		///<param name="placeholder"></param>
		///<param name="objs"></param>
		/// <param name="haveResData"></param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Predefined Names or values")]
		private string ProcessInClauseForACLCategories(ref string sqlCurrent,
			string sql,
			string placeholder,
			CategoryCollection objs,
			bool haveResData) {
			
			// Without categories, or with an empty first entry, the category placeholder is
			// removed and no join is added.
			if(null == objs || objs.Count == 0) {
				return RemovePlaceholder(sql, "{inCategoryData}");
			}
			if(string.IsNullOrEmpty(objs[0].ToString())) {
				return RemovePlaceholder(sql, "{inCategoryData}");
			}

			System.Text.StringBuilder sb = null;

			// haveResData decides the leading " AND ", which links this clause to a resource
			// clause already placed before it.
			if (sqlCurrent.IndexOf("FROM PI_JOB ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("JOIN PI_JOB ", StringComparison.Ordinal) > -1) {
				if(haveResData) {
					sb = new StringBuilder(" AND JB.CATEGORY_ID IN (");
				} else {
					sb = new StringBuilder(" JB.CATEGORY_ID IN (");
				}
			} else if(sqlCurrent.IndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) > -1 ||
				sqlCurrent.IndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) > -1) {
				
				// Job-linked tables are joined to PI_JOB on JOB_ID through the alias read from the
				// FROM clause, so the filter can use JB.CATEGORY_ID; for example, "FROM
				// PI_JOB_MILESTONE MS WITH (NOLOCK)" gains "JOIN PI_JOB JB ON MS.JOB_ID =
				// JB.JOB_ID".
				var fromIndex = sqlCurrent.IndexOf("FROM ", StringComparison.Ordinal);
				if (fromIndex > -1) {
					var endIndex = sqlCurrent.IndexOf("WITH (NOLOCK)", fromIndex,
						StringComparison.Ordinal);
					var tableNames = sqlCurrent.Substring(fromIndex + "FROM ".Length,
						endIndex - (fromIndex + "FROM ".Length));
					var tableNameabr = tableNames.Split(' ');

					sqlCurrent = sqlCurrent.Substring(0, endIndex) +
						" JOIN PI_JOB JB ON " + tableNameabr[1] + ".JOB_ID = JB.JOB_ID " +
						sqlCurrent.Substring(endIndex + "WITH (NOLOCK)".Length,
							sqlCurrent.Length - (endIndex + "WITH (NOLOCK)".Length) - 1);
					
					if(haveResData) {
						sb = new StringBuilder(" AND JB.CATEGORY_ID IN (");
					} else {
						sb = new StringBuilder(" JB.CATEGORY_ID IN (");
					}
				}
			}else {
				// With no job-related table, categories are checked on the worker, and a PI_WORKER
				// join is added only for a resource data query that does not already have one.
				if((sqlCurrent.IndexOf("FROM PI_WORKER ", StringComparison.Ordinal) == -1 &&
					sqlCurrent.IndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) == -1) &&
					(sqlCurrent.IndexOf("FROM RESOURCE_DATA ", StringComparison.Ordinal) > -1 ||
					sqlCurrent.IndexOf("JOIN RESOURCE_DATA ", StringComparison.Ordinal) > -1)) {
					var fromIndex = sqlCurrent.IndexOf("FROM ", StringComparison.Ordinal);
					if (fromIndex > -1) {
						var endIndex = sqlCurrent.IndexOf("WITH (NOLOCK)", fromIndex,
							StringComparison.Ordinal);
						var tableNames = sqlCurrent.Substring(fromIndex + "FROM ".Length,
							endIndex - (fromIndex + "FROM ".Length));
						var tableNameabr = tableNames.Split(' ');

						sqlCurrent = sqlCurrent.Substring(0, endIndex) +
							" JOIN PI_WORKER WRK ON " + tableNameabr[1] + ".RESOURCE_ID = WRK.WORKER_ID " +
							sqlCurrent.Substring(endIndex + "WITH (NOLOCK)".Length,
								sqlCurrent.Length - (endIndex + "WITH (NOLOCK)".Length) - 1);
					}
				}
				// The WRK clause is written in this branch whether or not a join was added above.
				if(haveResData) {
					sb = new StringBuilder(" AND WRK.CATEGORY_ID IN (");
				} else {
					sb = new StringBuilder(" WRK.CATEGORY_ID IN (");
				}
			}

			// Ids are separated by ", " and the last one is followed by the closing parenthesis,
			// giving for example " JB.CATEGORY_ID IN (0x<id1>, 0x<id2>)".
			for(int i = 0; i < objs.Count; i++) {
				sb.Append("0x");
				sb.Append(objs[i].Identity.Id);
				if (i < objs.Count - 1) {
					sb.Append(", ");
				} else {
					sb.Append(")");
				}
			}
			return sql.Replace("{inCategoryData}", sb.ToString());
		}//End of function ProcessInClauseForACLCategories
		#endregion
	}//End of class ReportsSqlGenerator
}//End of namespace DalsaTix.Repository.SqlCommon.SqlGenerators
