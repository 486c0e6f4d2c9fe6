/*
 * Builds SQL text for reading job notes, as WHERE-clause fragments and full SELECT statements. The
 * static helper returns only extra conditions for a caller-supplied table name, while the instance
 * method returns a complete query against either the live or the finished note table. Values are
 * never inlined: the text refers to @JobID, @ResourceID and @NoteTypeID, which the caller must
 * bind.
 */
namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;

	using Agility.Common.Validation;
	using DalsaTix.Common.Database;
	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model.Resources;
	/// <summary> 
	/// <para> Builds complex queries for JobNote related methods. </para> 
	/// <import/> 
	/// </summary>
	public class JobNoteSqlGenerator
	{
		/// <summary>
		/// Where clause for Note Type and Job Note filter combinations 
		/// <import/> 
		/// </summary>
		public static string GetJobNoteWhereClause(JobNoteFilter filter, string tableName)
		{
			ArgumentValidator.ValidateForNotNull("JobNoteFilter", filter);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("table name", tableName);
			string whereClause = string.Empty;
			switch (filter.ResourceFilter)
			{
				case ResourceFilterType.IncludeResource:
					// Each fragment starts with " AND ", so the caller must append it after an
					// existing WHERE condition; for example, tableName "JN" gives " AND
					// JN.RESOURCE_ID=@ResourceID ".
					whereClause = string.Format(CultureInfo.InvariantCulture, " AND {0}.RESOURCE_ID=@ResourceID ", tableName);
					break;
				case ResourceFilterType.ExcludeResource:
					whereClause = string.Format(CultureInfo.InvariantCulture, " AND {0}.RESOURCE_ID<>@ResourceID ", tableName);
					break;
				case ResourceFilterType.AllResource:
					break;
			}
			// This checks the UseNoteType flag, not NoteTypeId, so @NoteTypeID must be bound
			// whenever the flag is true.
			if (filter.UseNoteType)
			{
				whereClause += string.Format(CultureInfo.InvariantCulture, " AND {0}.NOTE_TYPE_ID=@NoteTypeID ", tableName);
			}
			return whereClause;
		}

		/// <summary>
		/// <para> Gets job note SELECT query </para>  
		/// <import/>
		/// </summary>
		public string GetJobNoteSelectQuery(JobNoteFilter jobNoteFilter)
		{
			ArgumentValidator.ValidateForNotNull("jobNoteFilter", jobNoteFilter);
			string criteria = string.Empty;
			string selectQuery = string.Empty;

			// The live branch joins NOTE_TYPE and AW_RESOURCE to get names, while
			// FINISHED_JOB_NOTE already holds those columns.
			if (jobNoteFilter.UseLiveDB)
			{
				selectQuery = @"SELECT JOB_NOTE.RESOURCE_ID,AW_RESOURCE.RESOURCE_NAME,JOB_NOTE.CREATION_DATE,JOB_NOTE.NOTE_TYPE_ID,NOTE_TYPE.NOTE_TYPE_DES,JOB_NOTE.JOB_NOTE,CREATION_DATE_MILLISECS  
							FROM JOB_NOTE WITH (NOLOCK) LEFT OUTER JOIN NOTE_TYPE WITH (NOLOCK) ON JOB_NOTE.NOTE_TYPE_ID = NOTE_TYPE.NOTE_TYPE_ID LEFT OUTER JOIN AW_RESOURCE WITH (NOLOCK) ON JOB_NOTE.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID WHERE JOB_ID = @JobID ";

				switch (jobNoteFilter.ResourceFilter)
				{
					case ResourceFilterType.AllResource:
						criteria = string.Empty;
						break;
					case ResourceFilterType.IncludeResource:
						criteria = " AND JOB_NOTE.RESOURCE_ID = @ResourceID ";
						break;
					case ResourceFilterType.ExcludeResource:
						criteria = " AND JOB_NOTE.RESOURCE_ID <> @ResourceID ";
						break;
				}
				if (!string.IsNullOrEmpty(jobNoteFilter.NoteTypeId))
				{
					criteria += " AND JOB_NOTE.NOTE_TYPE_ID = @NoteTypeID ";
				}

				// ORDER BY must come after every condition, so any new filter has to be added to
				// criteria before this line.
				criteria += " ORDER BY CREATION_DATE DESC ";
				selectQuery += criteria;
			}
			else
			{
				selectQuery = @"SELECT RESOURCE_ID,RESOURCE_NAME,CREATION_DATE,NOTE_TYPE_ID,NOTE_TYPE_DES,JOB_NOTE,CREATION_DATE_MILLISECS FROM FINISHED_JOB_NOTE WITH (NOLOCK) WHERE JOB_ID  = @JobID ";

				switch (jobNoteFilter.ResourceFilter)
				{
					case ResourceFilterType.AllResource:
						criteria = string.Empty;
						break;
					case ResourceFilterType.IncludeResource:
						criteria = " AND FINISHED_JOB_NOTE.RESOURCE_ID = @ResourceID ";
						break;
					case ResourceFilterType.ExcludeResource:
						criteria = " AND FINISHED_JOB_NOTE.RESOURCE_ID <> @ResourceID ";
						break;
				}
				// A null or empty NoteTypeId skips the note-type condition, so @NoteTypeID is then
				// not referenced.
				if (!string.IsNullOrEmpty(jobNoteFilter.NoteTypeId))
				{
					criteria += " AND FINISHED_JOB_NOTE.NOTE_TYPE_ID = @NoteTypeID ";
				}

				criteria += " ORDER BY CREATION_DATE DESC ";
				selectQuery += criteria;
			}
			return selectQuery;
		}
	} // class Ends
} // Namespace Ends
