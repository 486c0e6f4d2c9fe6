/*
 * Reads one classification group from the main database, using the identity copied at
 * construction. GetClassificationGroupShell picks one CAPTURE_OBJECT row by ID and a version rule.
 * It starts from the group's stored XML or a blank object, then overlays status, category, lock,
 * audit and online-learning values from the same row and attaches access tokens.
 * LoadClassificationGroup calls it first and then fills DocumentGroups. For a non-shared object
 * the members come from the members table at the loaded version; for a shared object the group's
 * own identity is the only member. Database errors are rethrown as system exceptions with
 * ErrorCode.UnknownSystemError.
 */
using System;
using System.Globalization;
using System.Text;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.ProjectManager;
using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;
using Logger = Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics.Logger;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
	internal class ClassificationGroupAccessor : BaseRepository
	{
		private readonly ClassificationGroupIdentity _classificationGroupIdentity;
        private static readonly Logger Log = Logger.GetTransConfLogger();

		public ClassificationGroupAccessor(ClassificationGroupIdentity classificationGroupIdentity)
            : base()
		{
			// Id, Version and Name are copied field by field, so later changes to the caller's
			// identity object do not change which group this accessor queries.
			_classificationGroupIdentity = new ClassificationGroupIdentity
				{
					Id = classificationGroupIdentity.Id,
					Version = classificationGroupIdentity.Version,
					Name = classificationGroupIdentity.Name
				};
		}

		/// <summary>
		/// The order matters because the member query depends on the shell's loaded version and
		/// IsShared flag. With AbsoluteLatest or LatestReleased, the Version given at construction
		/// does not pick the shell row, and the group reports the version actually found.
		/// </summary>
		public ClassificationGroup LoadClassificationGroup(RequestedVersion requestedVersion)
		{
			Log.LogInfo("ClassificationGroupLoad::GetLatestReleasedGroup for classification group {0}/{1:F3}", _classificationGroupIdentity.Id, _classificationGroupIdentity.Version);
			var result = GetClassificationGroupShell(requestedVersion);
			result.DocumentGroups = GetClassificationGroupMembers(result);
			return result;
		}

		private DocumentGroupIdentityCollection GetClassificationGroupMembers(ClassificationGroup cg)
		{
			// Non-shared groups read the members recorded for the exact version that was loaded.
			// For example, if AbsoluteLatest resolved to 3.000, members of 3.000 are read,
			// whatever version was passed at construction.
			if (!cg.IsShared)
			{
				return GetMembers(cg.Identity.Version);
			}
			else {
				return GetSharedGroupMember(cg.Identity);
			}
		}

		/// <summary>
		/// Builds a one-item collection that copies the shared object's own Id, Version and Name,
		/// so a shared group is treated as its own single document group member.
		/// </summary>
		private DocumentGroupIdentityCollection GetSharedGroupMember(ClassificationGroupIdentity sharedClassificationGroupIdentity)
		{
			var result = new DocumentGroupIdentityCollection();
			result.Add(
				new DocumentGroupIdentity
					{
						Id = sharedClassificationGroupIdentity.Id,
						Version = sharedClassificationGroupIdentity.Version,
						Name = sharedClassificationGroupIdentity.Name
					}
				);
			return result;
		}


		private DocumentGroupIdentityCollection GetMembers ( double specificVersion )
		{
			try
			{
				// A new accessor and command are built on every call; nothing is cached between
				// loads.
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);

				// The LEFT JOIN keeps member rows whose document group has no CAPTURE_OBJECT row
				// at that version; their NAME is NULL and becomes an empty string below.
				var sqlStringCommandText = new StringBuilder(
					@"SELECT
                                              CGM.[DOCUMENT_GROUP_ID]
                                            , CGM.[DOCUMENT_GROUP_VERSION]
                                            , CO.[NAME]
                                      FROM CAPTURE_CLASSIFICATION_GROUP_MEMBERS CGM
                                      LEFT JOIN CAPTURE_OBJECT CO
                                            ON
                                                CGM.[DOCUMENT_GROUP_ID] = CO.[ID]
                                                AND CGM.[DOCUMENT_GROUP_VERSION] = CO.[VERSION]
                                      WHERE
                                             CGM.[CLASSIFICATION_GROUP_ID] = @ClsGroupId
                                         AND CGM.[CLASSIFICATION_GROUP_VERSION] = @ClsGroupVersion "										  
				);

				var sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlStringCommandText.ToString());
				sqlStringCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
				// Ids are held as strings but stored in binary columns, so they are converted to
				// bytes here. The group Id comes from the constructor, while the version comes
				// from the caller.
				databaseAccessor.AddInParameter(sqlStringCommand, "@ClsGroupId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(_classificationGroupIdentity.Id));
				databaseAccessor.AddInParameter(sqlStringCommand, "@ClsGroupVersion", System.Data.DbType.Decimal, specificVersion );

				var result = new DocumentGroupIdentityCollection();
				using (var databaseReader = databaseAccessor.ExecuteReader(sqlStringCommand))
				{
					while (databaseReader.Read())
					{
						// Column ordinals 0 to 2 follow the SELECT list order above.
						var identity = new DocumentGroupIdentity
						{

							Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0)),
							Version = databaseReader.GetColumnDoubleValue(1, 3),
                            Name = databaseReader.IsDBNull(2) ? string.Empty : (string)databaseReader.GetColumnValue(2)
						};
						result.Add(identity);
					}
				}
				// An empty collection is returned when the group version has no member rows.
				return result;
			}
			catch (System.Data.Common.DbException exception)
			{
				throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.UnknownSystemError, exception);
			}
		}

		/// <summary>
		/// Returns the group header for the version chosen by versionToLoad. It throws a user
		/// exception with ErrorCode.ClassificationGroupMissing when no row matches.
		/// </summary>
		public ClassificationGroup GetClassificationGroupShell(RequestedVersion versionToLoad)
		{
			ClassificationGroup result;
			try
			{
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Default);
				// Ordinals read below follow this SELECT list: 0 NAME, 8 VERSION, 10
				// LockedByUserName, 11 LastModifiedName, 12 CategoryName, 13 GROUP_DATA_XML, 14
				// PROJECT_FILE, 15 ONLINE_LEARNING_FOLDER_ID. Adding or reordering columns shifts
				// them. Because of the INNER JOIN, an object without a CAPTURE_PROJECT row at that
				// version is reported as missing.
				var sqlStringCommandText = new StringBuilder(
					@"SELECT
                                      C1.[NAME]
                                    , C1.[STATUS]
                                    , C1.[OBJECT_TYPE]
                                    , C1.[CATEGORY_ID]
                                    , C1.[LAST_MODIFIED_DATE]
                                    , C1.[LAST_MODIFIED_USER]
                                    , C1.[LOCKED_BY_USER]
                                    , C1.[LOCKED_BY_MODULE]
                                    , C1.[VERSION]
                                    , C1.[DESCRIPTION]
                                    , R1.[RESOURCE_NAME] As LockedByUserName
                                    , R2.[RESOURCE_NAME] As LastModifiedName
                                    , CAT1.[NAME] As CategoryName
                                    , P.[GROUP_DATA_XML]
                                    , P.[PROJECT_FILE]
                                    , OL.[ONLINE_LEARNING_FOLDER_ID]
                                FROM
                                    CAPTURE_OBJECT C1
                                INNER JOIN CAPTURE_PROJECT P ON P.ID = C1.ID AND P.VERSION = C1.VERSION
                                LEFT JOIN AW_RESOURCE R1 ON R1.RESOURCE_ID = C1.LOCKED_BY_USER
                                LEFT JOIN AW_RESOURCE R2 ON R2.RESOURCE_ID = C1.LAST_MODIFIED_USER
                                LEFT JOIN CATEGORY CAT1 ON CAT1.CATEGORY_ID = C1.CATEGORY_ID
                                LEFT JOIN CAPTURE_ONLINE_LEARNING_MAPPING OL ON OL.CAPTURE_OBJECT_ID = C1.ID
                                WHERE
                                    C1.ID = @ClsGroupId");

				// AbsoluteLatest takes the highest version of the ID whatever its status, and
				// LatestReleased takes the highest with Released status. Any other value adds no
				// version filter, so every version of the ID can match and only the first row read
				// is used.
				switch (versionToLoad)
				{
					case RequestedVersion.AbsoluteLatest:
						sqlStringCommandText.Append(@" AND C1.VERSION = 
                                            (SELECT MAX([VERSION]) FROM CAPTURE_OBJECT C2 
                                                WHERE [ID] = @ClsGroupId)");
						break;
					case RequestedVersion.LatestReleased:
						sqlStringCommandText.Append(@" AND C1.VERSION = 
                                            (SELECT MAX([VERSION]) FROM CAPTURE_OBJECT C2 
                                                WHERE STATUS = @ReleasedStatus AND [ID] = @ClsGroupId)");
						break;
					case RequestedVersion.Specific:
						sqlStringCommandText.Append(" AND C1.VERSION = @ClsGroupVersion");
						break;
				}

				var sqlStringCommand = databaseAccessor.GetSqlStringCommand(sqlStringCommandText.ToString());
				sqlStringCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
				databaseAccessor.AddInParameter(sqlStringCommand, "@ClsGroupId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(_classificationGroupIdentity.Id));
				// The parameters added here must match the placeholders appended by the switch
				// above. @ClsGroupId is used in both the outer query and the subquery but is bound
				// only once.
				switch (versionToLoad)
				{
					case RequestedVersion.LatestReleased:
						databaseAccessor.AddInParameter(sqlStringCommand, "@ReleasedStatus", System.Data.DbType.Int16, CaptureItemStatus.Released);
						break;
					case RequestedVersion.Specific:
						databaseAccessor.AddInParameter(sqlStringCommand, "@ClsGroupVersion", System.Data.DbType.Decimal, _classificationGroupIdentity.Version);
						break;
				}

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(sqlStringCommand))
				{
					if (databaseReader.Read())
					{
						// Only a ClassificationGroup row with non-NULL XML is deserialized. A
						// Shared object, or NULL XML, starts from an empty ClassificationGroup,
						// and IsShared is set from the same type below.
						var captureObjectType = (CaptureObjectType)(short)databaseReader.GetColumnValue(2);
						if (captureObjectType == CaptureObjectType.ClassificationGroup && !databaseReader.IsDBNull(13))
						{
							result = XmlConverter.ConvertFromXml<ClassificationGroup>((string)databaseReader.GetColumnValue(13));
						}
						else
						{
							result = new ClassificationGroup();
						}
						// The Id comes from the constructor, but the next line replaces Version
						// with the row's VERSION, so a latest-version load reports the version it
						// found.
						result.Identity = new ClassificationGroupIdentity { Id = _classificationGroupIdentity.Id, Version = _classificationGroupIdentity.Version };
						result.Identity.Version = Convert.ToDouble(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);
						result.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						result.Description = Convert.ToString(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture);
						// STATUS, OBJECT_TYPE and LOCKED_BY_MODULE are unboxed as short first,
						// because a direct cast of the boxed value to int or to the enum would
						// fail.
						result.Status = (CaptureItemStatus)(int)(short)databaseReader.GetColumnValue(1);
						result.IsShared = (captureObjectType == CaptureObjectType.Shared);
						result.Category = new CategoryIdentity
						{
							Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3)),
							Name = (!databaseReader.IsDBNull(12) ? databaseReader.GetColumnValue(12).ToString().Trim() : string.Empty),
						};
						result.LastModifiedDate = (DateTime)databaseReader.GetColumnValue(4);
						result.LastModifiedUser = new ResourceIdentity
						{
							Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5)),
							Name = (!databaseReader.IsDBNull(11) ? (string)databaseReader.GetColumnValue(11) : string.Empty),
						};
						// Lock values are read only when LOCKED_BY_USER is set. Otherwise LockedBy
						// is cleared and the module becomes Unknown, overwriting anything
						// deserialized from the XML.
						if (!databaseReader.IsDBNull(6))
						{
							var id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(6));
							result.LockedBy = new ResourceIdentity { Id = id };
							result.LockedByModule = (TransConfModule)(int)(short)databaseReader.GetColumnValue(7);
							if (!databaseReader.IsDBNull(10))
							{
								result.LockedBy.Name = (string)databaseReader.GetColumnValue(10);
							}
						}
						else
						{
							result.LockedBy = null;
							result.LockedByModule = TransConfModule.Unknown;
						}

						// Online-learning settings are read from the binary project file through
						// KttProjectManager. When PROJECT_FILE is NULL, these properties keep
						// whatever the XML or the default constructor set.
						if (!databaseReader.IsDBNull(14))
						{
							byte[] businessLogicProjectData = (byte[])databaseReader.GetColumnValue(14);
							IProjectManager kttProject = KttProjectManager.CreateFromFpr(businessLogicProjectData, null);
							OnlineLearningForClassification onlineLearningSettings = kttProject.GetClassificationOnlineLearningSettings();
							result.ClassificationOnlineLearningEnabled = onlineLearningSettings.Enabled;
							result.ClassificationMaxDocCount = onlineLearningSettings.MaximumSampleCount;
						}

						// The mapping table is joined on object ID only, not on version.
						if (!databaseReader.IsDBNull(15))
						{
							result.ClassificationOnlineLearningFolderId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(15));
						}
					}
					else
					{
						var traceComment = string.Format(CultureInfo.InvariantCulture, "ClassificationGroupLoad::GetClassificationGroupShell classification group identity {0} / {1:F3} / '{2}' does not exist.", _classificationGroupIdentity.Id, _classificationGroupIdentity.Version, _classificationGroupIdentity.Name);
						throw ExceptionHandlerWrapper.CreateParameterizedUserExceptionWithTraceComment(ErrorCode.ClassificationGroupMissing, _classificationGroupIdentity.Name, traceComment);
					}
				}
			}
			catch (System.Data.Common.DbException exception)
			{
				throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.UnknownSystemError, exception);
			}
			// Access tokens are fetched for the resolved Id and version after the reader is
			// disposed, outside the DbException handler.
			result.ResourceAccessTokens = AccessToken.GetAccessTokens(result.Identity.Id, result.Identity.Version);
			return result;
		}
	}
}
