/*
 * Reads stored project data from the main SQL Server database: one project definition with its
 * metadata, lock state and permissions, the zipped project folder as a stream, and the stored byte
 * sizes of a batch of projects. Each query is built as SQL text in a StringBuilder. The value
 * parts go in as named parameters, and the parameters added must match the placeholders appended
 * for the same options. Row-level security is turned on only when a resource identity with a
 * non-empty Id is passed. When it is on, both the category filter and the permission lookup are
 * limited to that resource and to the groups it belongs to. Database exceptions are rethrown as
 * system exceptions with one fixed error code.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Data;
	using System.Data.Common;
	using System.IO;
	using System.Text;

	using DalsaTix.Common.Configuration;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Core.Model.Capture.Projects;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Resources;

	using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;
	using Galtarix.CEBPM.Server.Repository.SqlCommon.SqlStreaming;
	using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

	/// <summary>
	/// Storage access for projects. The connection string comes from BaseRepository, and every
	/// query opens its own DatabaseAccessor.
	/// </summary>
	internal class ProjectDatabaseAccessor : BaseRepository, IProjectDatabaseAccessor
	{
		/// <summary>
		/// Returns null when no row matches, including when row-level security leaves out every
		/// category access row. The project XML in column 12 supplies the base ProjectInfo, and the
		/// relational columns then overwrite its identity, name, status, type, dates, lock and
		/// permission flags.
		/// </summary>
		public ProjectDefinition LoadProjectDefinition(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, bool getProjectFile, RequestedVersion requestedVersion)
		{
			try
			{
				// Decided once here, because it changes both the SQL text and the parameters added
				// further down.
				bool isRLSEnabled = this.UseRowLevelSecurity(resourceIdentity);
				var db = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

				var sb = new StringBuilder(@"SELECT
                                   O.[VERSION]
                                  ,O.[NAME]
                                  ,O.[DESCRIPTION]
                                  ,O.[STATUS]
                                  ,O.[CATEGORY_ID]
                                  ,O.[OBJECT_TYPE]
                                  ,O.[LAST_MODIFIED_DATE]
                                  ,O.[LAST_MODIFIED_USER]
                                  ,O.[LOCKED_BY_USER]
                                  ,O.[LOCKED_BY_MODULE]
                                  ,P.[LAST_MODIFIED_FOLDER]
                                  ,P.[IS_SIMPLE_PROJECT]
                                  ,P.[PROJECT_DATA_XML]
                                  ,L.[ONLINE_LEARNING_FOLDER_ID]
                                  ,AT.MAX_PERMISSION ");

				// PROJECT_FILE comes after MAX_PERMISSION, so it is read at index 15 and only when
				// this flag is set.
				if (getProjectFile)
				{
					sb.Append(" ,P.[PROJECT_FILE] ");
				}

				sb.Append(" FROM CAPTURE_OBJECT O ");

				sb.Append(@" JOIN 
                                        CAPTURE_PROJECT P 
                                            ON 
                                                O.[ID] = P.[ID]
                                                AND O.[VERSION] = P.[VERSION] ");

				sb.Append(@" LEFT JOIN
                                        CAPTURE_ONLINE_LEARNING_MAPPING L 
                                            ON 
                                                O.[ID] = L.[CAPTURE_OBJECT_ID] ");

				sb.Append(@" LEFT JOIN
                                        CATEGORY_ACCESS
                                            ON 
                                                O.[CATEGORY_ID] = CATEGORY_ACCESS.[CATEGORY_ID] ");
				// full permission only for asking resourceId
				sb.Append(@" OUTER APPLY (SELECT MAX(PERMISSION_TYPE) AS MAX_PERMISSION FROM ACCESS_TOKEN AT WHERE O.ID = AT.OWNER_ID AND O.VERSION = AT.VERSION AND AT.ACCESS_TYPE = @AccessType ");
				// With row-level security, MAX_PERMISSION is the highest token held by this
				// resource or by its groups. Without it, MAX_PERMISSION is the highest Project
				// token of any holder.
				if (isRLSEnabled)
				{
					sb.Append(" AND (AT.RESOURCE_ID = @ResourceID OR AT.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))");
				}
				sb.Append(") AS AT ");

				sb.Append(@" WHERE
                                        O.[ID] = @ProjectId");
				

				// Any other RequestedVersion value adds no version condition, so the first row the
				// reader returns is used.
				switch (requestedVersion)
				{
					case RequestedVersion.AbsoluteLatest:
						sb.Append(" AND O.[VERSION] = (SELECT MAX([VERSION]) FROM CAPTURE_OBJECT O2 WHERE O2.[ID] = @ProjectId)");
						break;
					case RequestedVersion.LatestReleased:
						sb.Append(" AND O.[VERSION] = (SELECT MAX([VERSION]) FROM CAPTURE_OBJECT O2 WHERE O2.[ID] = @ProjectId AND O2.[STATUS] = @ReleasedStatus)");
						break;
					case RequestedVersion.Specific:
						sb.Append(" AND O.[VERSION] = @ProjectVersion");
						break;
				}
				// Without this filter the LEFT JOIN on CATEGORY_ACCESS can give one row per access
				// entry, and only the first row is read.
				if (isRLSEnabled)
				{
					sb.Append(@" AND (
                                               CATEGORY_ACCESS.[RESOURCE_ID] = @ResourceID
                                            OR CATEGORY_ACCESS.[RESOURCE_ID] IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)
                                           )");
				}
				var command = db.GetSqlStringCommand(sb.ToString());
				command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
				db.AddInParameter(command, "@ProjectId", DbType.Binary, BinaryConverter.ConvertStringToByte(projectIdentity.Id));
				db.AddInParameter(command, "@AccessType", DbType.Int16, (short)AccessType.Project);
				if (isRLSEnabled)
				{
					db.AddInParameter(command, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
				}
				// These parameters must match the version placeholders appended in the earlier
				// switch on the same value.
				switch (requestedVersion)
				{
					case RequestedVersion.LatestReleased:
						db.AddInParameter(command, "@ReleasedStatus", DbType.Int16, (short)CaptureItemStatus.Released);
						break;
					case RequestedVersion.Specific:
						// Only the Specific case needs the caller's version, which is converted to
						// the decimal VERSION column type.
						decimal projectVersion = SqlCommon.Version.SaveConvertToDecimal(projectIdentity.Version);
						db.AddInParameter(command, "@ProjectVersion", DbType.Decimal, projectVersion);
						break;
				}
				ProjectDefinition projectDefinition = new ProjectDefinition();
				using (var reader = db.ExecuteReader(command))
				{
					if (!reader.Read())
					{
						return null;
					}
					// A NULL PROJECT_DATA_XML gives a fresh ProjectInfo. Otherwise the XML is
					// deserialized, and the assignments below replace the fields taken from it.
					if (reader.IsDBNull(12))
					{
						projectDefinition.Info = new ProjectInfo();
					}
					else
					{
						projectDefinition.Info = ((string)reader.GetColumnValue(12)).ConvertFromXml<ProjectInfo>();
					}
					var projectInfo = projectDefinition.Info;

					// The Id comes from the request, but Version comes from the row. For
					// AbsoluteLatest or LatestReleased, this is the version that was actually
					// resolved.
					projectInfo.Identity = new ProjectIdentity
					{
						Id = projectIdentity.Id,
						Version = reader.GetColumnDoubleValue(0, 3)
					};
					projectInfo.Name = Convert.ToString(reader.GetColumnValue(1));
					projectInfo.Description = Convert.ToString(reader.GetColumnValue(2));
					projectInfo.Status = (CaptureItemStatus)Convert.ToInt16(reader.GetColumnValue(3));
					projectInfo.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
					projectInfo.ProjectType = (ProjectType)Convert.ToInt16(reader.GetColumnValue(5));
					projectInfo.LastModifiedProjectFile = Convert.ToDateTime(reader.GetColumnValue(6));
					projectInfo.LastModifiedUser = new ResourceIdentity
					{
						Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7))
					};

					// LOCKED_BY_USER decides the lock state. When it is NULL, the module column is
					// ignored and set to Capture.
					if (reader.IsDBNull(8))
					{
						projectInfo.LockedBy = null;
						projectInfo.LockedByModule = TransConfModule.Capture;
					}
					else
					{
						projectInfo.LockedByModule = (TransConfModule)Convert.ToInt16(reader.GetColumnValue(9));
						projectInfo.LockedBy = new ResourceIdentity
						{
							Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8))
						};
					}

					projectInfo.LastModifiedProjectFolderZip = reader.IsDBNull(10) ? DateTime.MinValue : Convert.ToDateTime(reader.GetColumnValue(10));
					// Counts as simple only when the stored hash matches this project's Id and
					// resolved Version, so a copied hash from another project or version reads as
					// false.
					projectInfo.IsSimpleProject = !reader.IsDBNull(11) && Hasher.VerifySimpleProjectHash(projectInfo.Identity.Id, projectInfo.Identity.Version, (string)reader.GetColumnValue(11));
					projectInfo.OnlineLearningFolderId = reader.IsDBNull(13) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(13));

					// When no token matches, MAX_PERMISSION is NULL and IsReadOnly and
					// IsLimitedToOnlineLearning keep the values from the XML or the defaults.
					if (!reader.IsDBNull(14))
					{
						PermissionType permission = (PermissionType)Convert.ToInt16(reader.GetColumnValue(14));
						projectInfo.IsReadOnly = !AccessToken.IsWriteAllowed(permission);
						projectInfo.IsLimitedToOnlineLearning = (permission == PermissionType.LimitedToOnlineLearning);
					}

					if (getProjectFile)
					{
						projectDefinition.ProjectFile = (byte[])reader.GetColumnValue(15);
					}
				}
				// A restrictive result from the joined query is checked again through
				// AccessToken.GetResourcePermissionType, which can lift it. This happens only
				// under row-level security.
				if (projectDefinition.Info.IsReadOnly || projectDefinition.Info.IsLimitedToOnlineLearning)
				{
					if (this.UseRowLevelSecurity(resourceIdentity))
					{
						PermissionType p = AccessToken.GetResourcePermissionType(resourceIdentity, AccessType.Project,
							projectDefinition.Info.Identity.Id, projectDefinition.Info.Identity.Version);
						projectDefinition.Info.IsReadOnly = !AccessToken.IsWriteAllowed(p);
						projectDefinition.Info.IsLimitedToOnlineLearning = p == PermissionType.LimitedToOnlineLearning;
					}
				}
				return projectDefinition;
			}
			catch (DbException exception)
			{
				// Only DbException is wrapped. Any other exception, such as a failed cast or XML
				// conversion, passes through unchanged.
				throw ExceptionHandlerWrapper.CreateSystemException(unchecked((ErrorCode)0x80045403), exception);
			}
		}

		/// <summary>
		/// The caller owns the returned stream and must dispose it.
		/// </summary>
		public Stream LoadProjectFolder(ProjectIdentity projectIdentity)
		{
			var projectFolder = SqlBinaryDataFactory.TakeCaptureProjectTable()
				.WithId(BinaryConverter.ConvertStringToByte(projectIdentity.Id))
				.WithVersion(projectIdentity.Version)
				.Finish()
				.OpenRead();

			// An empty stored folder is disposed here and replaced by Stream.Null, so callers
			// still get a readable stream of zero length.
			if (projectFolder.Length == 0)
			{
				projectFolder.Dispose();
				return Stream.Null;
			}

			return projectFolder;
		}

		/// <summary>
		/// Returns a flat list of lengths in row order, with no project keys. Each row adds the
		/// PROJECT_FILE length, then the folder zip and training set lengths when they are
		/// non-NULL, so a row adds one to three values.
		/// </summary>
		public Collection<long> GetProjectSizes(List<ProjectIdentity> projectIdsList)
		{
			var projectSizeCollection = new Collection<long>();
			// Returning early here avoids running a WHERE clause with nothing after it.
			if (projectIdsList.Count == 0)
			{
				return projectSizeCollection;
			}

			try
			{
				var db = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

				var sb = new StringBuilder(@"SELECT
                                   DATALENGTH(P.[PROJECT_FILE])
                                  ,DATALENGTH(P.[PROJECT_FOLDER_ZIP])
                                  ,DATALENGTH(T.[TRAINING_SETS_ZIP])
                            FROM CAPTURE_PROJECT P
                            LEFT JOIN CAPTURE_TRAINING_SETS T
                                ON ( P.[ID] = T.[CAPTURE_OBJECT_ID] )
                            WHERE ");
				// For two ids, the first at version 1.0 and the second at 0, the loop builds "(
				// P.[ID] = @Identity0 AND P.[VERSION] = @Version0 ) OR ( P.[ID] = @Identity1 AND
				// P.[VERSION] = (SELECT MAX...@ReleasedStatus) ) OR".
				int i = 0;
				foreach (var projId in projectIdsList)
				{
					sb.Append(string.Format(" ( P.[ID] = @Identity{0} AND P.[VERSION] = ", i));
					// A version of 0 selects the latest released version of that id and not
					// version 0 itself.
					if (Compare.VersionsAreEqual(0d, projId.Version))
					{
						sb.Append(string.Format("(SELECT MAX(VERSION) FROM CAPTURE_OBJECT C WHERE C.ID = @Identity{0} AND C.[STATUS] = @ReleasedStatus)", i));
					}
					else
					{
						sb.Append(string.Format("@Version{0}", i));
					}
					sb.Append(" ) OR");
					i++;
				}
				// Removes the final "OR" so the WHERE clause ends on the last group.
				sb.Length -= 2;
				var command = db.GetSqlStringCommand(sb.ToString());
				command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
				db.AddInParameter(command, "@ReleasedStatus", DbType.Int16, CaptureItemStatus.Released);
				i = 0;
				// Uses the same counter as the text loop, so @IdentityN and @VersionN pair with
				// the Nth project. @VersionN is added even when the SQL for that project uses the
				// released subquery.
				foreach (var projId in projectIdsList)
				{
					db.AddInParameter(command, string.Format("@Identity{0}", i), DbType.Binary, BinaryConverter.ConvertStringToByte(projId.Id));
					db.AddInParameter(command, string.Format("@Version{0}", i), DbType.Decimal, projId.Version);
					i++;
				}
				// The LEFT JOIN on training sets can return several rows for one project, and each
				// of those rows adds its own values.
				using (var reader = db.ExecuteReader(command))
				{
					while (reader.Read())
					{
						projectSizeCollection.Add(Convert.ToInt64(reader.GetColumnValue(0)));
						if (!reader.IsDBNull(1))
						{
							projectSizeCollection.Add(Convert.ToInt64(reader.GetColumnValue(1)));
						}
						if (!reader.IsDBNull(2))
						{
							projectSizeCollection.Add(Convert.ToInt64(reader.GetColumnValue(2)));
						}
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandlerWrapper.CreateSystemException(unchecked((ErrorCode)0x80045403), exception);
			}
			return projectSizeCollection;
		}

		/// <summary>
		/// True only for a non-null identity with a non-empty Id. Everything row-level in this
		/// class depends on this result.
		/// </summary>
		private bool UseRowLevelSecurity(ResourceIdentity resourceIdentity)
		{
			return (resourceIdentity != null) && !string.IsNullOrEmpty(resourceIdentity.Id);
		}
	}
}
