/*
 * Reads process versions, server locations, navigation controls and entity instance data from the
 * main SQL Server database for the server repository. Each method creates its own DatabaseAccessor
 * on MainDBConnectionString, builds a parameterized SQL command, turns string ids into binary
 * values with BinaryConverter, reads rows through a DatabaseReader and maps columns by ordinal
 * position into model objects. A DbException raised while doing so is rewrapped as a system
 * exception carrying RepositoryMethodFailed. Entity payloads stored as text become entities
 * through GetEntity or DeSerializeEntity, and a definition entity also gets its lookups expanded
 * with ExpandLookup before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;

using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Resources;
using Agility.Common.Validation;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Implements methods for the retrieval and persistadoc of objects throughout the entire system. 
	/// </summary>
	/// <remarks>
	/// When referenced by the Manager object, the IServerRepository interface reference is instantiated and 
	/// used to wrap all objects that do not fit into the Business Process, Resource, and Security Repository heirarchies.
	/// Objects such as Instructions and BusinessoProcess statistics are
	/// included amongst other objects that do not fit into other repository interface categories.
	/// </remarks>
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
		#region > IServerRepository Members <

		#region GetProcessMaxVersion

		/// <summary>
		/// Gets the max version number of the process id.
		/// </summary>
		public double GetProcessMaxVersion(ProcessIdentity processIdentity, short processStatus)
		{
			// Left at 0.0 only if no row comes back at all; MAX over zero matching rows still
			// yields one row holding NULL, which goes to the else branch below.
			Double maxVersionNumber = 0.0;
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			try
			{
				// A new accessor is built per call, so no connection or command state carries over
				// between repository methods.
				DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbcommand = null;
				string query = string.Empty;

				// A status of 0 means "any status": the maximum is taken over every version of the
				// process. Any other value, e.g. 2, limits the maximum to versions whose STATUS is
				// 2.
				if (processStatus == 0)
				{
					query = @"SELECT MAX(VERSION) FROM BUSINESS_PROCESS 
								WHERE PROCESS_ID = @ProcessID";
					dbcommand = dbaccessor.GetSqlStringCommand(query);
					// PROCESS_ID is compared as binary, so the string id is converted to bytes
					// before binding.
					dbaccessor.AddInParameter(dbcommand, "@ProcessID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				}
				else
				{
					query = @"SELECT MAX(VERSION) FROM BUSINESS_PROCESS 
								WHERE PROCESS_ID = @ProcessID AND STATUS = @Status";
					dbcommand = dbaccessor.GetSqlStringCommand(query);
					dbaccessor.AddInParameter(dbcommand, "@ProcessID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
					dbaccessor.AddInParameter(dbcommand, "@Status", System.Data.DbType.Int16, processStatus);
				}
				using (DatabaseReader reader = dbaccessor.ExecuteReader(dbcommand))
				{
					if (reader.Read())
					{
						if (!reader.IsDBNull(0))
						{
							// VERSION is read through Convert with the invariant culture, so the
							// result does not depend on the server's regional settings.
							maxVersionNumber = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						}
						else
						{
							// This exception is not a DbException, so it passes the catch below
							// unchanged and reaches the caller as MaximumProcessVersionFailed.
							throw ExceptionHandler.CreateSystemException(ErrorCode.MaximumProcessVersionFailed, null);
						}
					}
				}
			}
			catch (System.Data.Common.DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryMethodFailed, ex);
			}
			return maxVersionNumber;
		}
		#endregion

		#region GetServerLocationForResource

		/// <summary>
		/// Gets the server location for resource.
		/// </summary>
		/// <param name="resourceId">The resource id.</param>
		/// <returns>Server location for a resource.</returns>
		public string GetServerLocationForResource(string resourceId)
		{
			// Stays empty when the resource has no row, or when its SERVER_ID has no KNOWN_SERVERS
			// match, since the inner join drops such rows.
			string serverLocation = string.Empty;
			try
			{
				string query = @"SELECT KNOWN_SERVERS.SERVER_LOCATION 
					   FROM AW_RESOURCE INNER JOIN 
					   KNOWN_SERVERS ON AW_RESOURCE.SERVER_ID = KNOWN_SERVERS.SERVER_ID
					   WHERE AW_RESOURCE.RESOURCE_ID = @ResourceId";
				DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbcommand = dbaccessor.GetSqlStringCommand(query);

				dbaccessor.AddInParameter(dbcommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

				using (DatabaseReader reader = dbaccessor.ExecuteReader(dbcommand))
				{
					// Only the first row is read; a resource is expected to map to a single
					// server.
					if (reader.Read())
					{
						// A NULL SERVER_LOCATION converts to an empty string rather than null.
						serverLocation = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
				return serverLocation;
			}
			catch (System.Data.Common.DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryMethodFailed, ex);
			}
		}
		#endregion

		#region GetNavigationControls

		/// <summary>
		/// Gets the navigation controls.
		/// </summary>
		public NavigationControlCollection GetNavigationControls()
		{
			NavigationControlCollection navigationControls = new NavigationControlCollection();
			try
			{
				// The comma join with the WHERE condition acts as an inner join, so only
				// navigation controls that also have a CONTROL row are returned, in ascending ID
				// order.
				string query = @"SELECT NAVIGATION_CONTROLS.ID, NAVIGATION_CONTROLS.VERTICAL_SUPPORTED, NAVIGATION_CONTROLS.HORIZONTAL_SUPPORTED, CONTROL.CONTROL_NAME
							FROM NAVIGATION_CONTROLS, CONTROL WHERE NAVIGATION_CONTROLS.ID = CONTROL.ID
							ORDER BY NAVIGATION_CONTROLS.ID ASC";
				DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbcommand = dbaccessor.GetSqlStringCommand(query);
				using (DatabaseReader reader = dbaccessor.ExecuteReader(dbcommand))
				{
					// An empty result leaves the collection empty rather than null.
					while (reader.Read())
					{
						NavigationControlIdentity navControl = new NavigationControlIdentity();
						navControl.Id = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						navControl.UseVertical = Convert.ToBoolean(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						navControl.UseHorizontal = Convert.ToBoolean(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						navControl.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						navigationControls.Add(navControl);

					}
				}

			}
			catch (System.Data.Common.DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryMethodFailed, ex);
			}
			return navigationControls;
		}
		#endregion


		#region GetEntityInstancesData

		public SPPEntityInstanceCollection GetEntityInstancesData(SPPEntityInstanceIdentityCollection sppEntityInstanceIdentities, DataFormat dataFormat)
		{
			// A null collection is rejected, but an empty one is allowed and selects every entity
			// instance.
			ArgumentValidator.ValidateForNotNull("SPPEntityInstanceIdentities", sppEntityInstanceIdentities);
			SPPEntityInstanceCollection entityInstances = new SPPEntityInstanceCollection();
			try
			{
				StringBuilder query = new StringBuilder();
				// NOLOCK lets the read see uncommitted rows, and both joins are inner joins, so
				// only instances with a matching definition and a matching last-modifying resource
				// are returned.
				query.Append(@"SELECT ENTITY_INSTANCE.ID,
                                ENTITY_INSTANCE.ENTITY_DEFINITION_ID, 
                                ENTITY_INSTANCE.KEYFIELD1,
                                ENTITY_INSTANCE.KEYFIELD2, 
                                ENTITY_INSTANCE.KEYFIELD3, 
                                ENTITY_INSTANCE.ENTITY_DATA,
                                ENTITY_INSTANCE.LAST_MODIFIED_DATE, 
                                ENTITY_INSTANCE.LAST_MODIFIED_BY_USER, 
                                AW_RESOURCE.RESOURCE_NAME
                            FROM ENTITY_INSTANCE WITH (NOLOCK)
                            JOIN ENTITY_DEFINITION ON ENTITY_INSTANCE.ENTITY_DEFINITION_ID = ENTITY_DEFINITION.ID 
                            JOIN AW_RESOURCE ON ENTITY_INSTANCE.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID");

				// Holds the binary ids in the same order as the placeholders, so the id at index n
				// is later bound to @EntityId n.
				List<byte[]> entityIds = new List<byte[]>();
				if (sppEntityInstanceIdentities.Count > 0)
				{
					query.Append(" WHERE ENTITY_INSTANCE.ID IN (");

					foreach (SPPEntityInstanceIdentity sppIdentity in sppEntityInstanceIdentities)
					{
						// With two ids the text becomes "IN (@EntityId0, @EntityId1, "; removing
						// one character two from the end drops the last comma, and the closing
						// bracket gives "IN (@EntityId0, @EntityId1 )".
						query.AppendFormat(CultureInfo.InvariantCulture, "@EntityId{0}, ", entityIds.Count);
						entityIds.Add(BinaryConverter.ConvertStringToByte(sppIdentity.Id));
					}
					// Remove the trailing comma.
					query.Remove(query.Length - 2, 1);
					query.Append(")");
				}

				// ASC is written only after KEYFIELD3, but SQL sorts the other two keys ascending
				// by default as well.
				query.Append(" ORDER BY ENTITY_INSTANCE.KEYFIELD1, ENTITY_INSTANCE.KEYFIELD2, ENTITY_INSTANCE.KEYFIELD3 ASC");
				DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbcommand = dbaccessor.GetSqlStringCommand(query.ToString());
				// Parameter names are rebuilt from the index and must match the placeholder text
				// appended above exactly.
				for (int index = 0; index < entityIds.Count; index++)
				{
					dbaccessor.AddInParameter(dbcommand, "@EntityId" + index.ToString(CultureInfo.InvariantCulture), System.Data.DbType.Binary, entityIds[index]);
				}

				using (DatabaseReader reader = dbaccessor.ExecuteReader(dbcommand))
				{
					while (reader.Read())
					{
						SPPEntityInstance entityInstance = new SPPEntityInstance();
						// The ID column is cast straight to byte[], so this relies on the instance
						// id being a non-null binary value.
						entityInstance.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));

						if (!reader.IsDBNull(1))
						{
							entityInstance.EntityDefinitionIdentity.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
						}
						entityInstance.KeyField1 = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						entityInstance.KeyField2 = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						entityInstance.KeyField3 = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						// The stored payload text is parsed with the caller's DataFormat; unlike
						// GetEntityInstance, there is no empty check before GetEntity is called.
						string sppEntity = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						entityInstance.Entity = GetEntity(sppEntity, dataFormat);
						if (!reader.IsDBNull(6))
						{
							entityInstance.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						}
						if (!reader.IsDBNull(7))
						{
							entityInstance.LastModifiedUser = new ResourceIdentity();
							entityInstance.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
						}

						entityInstances.Add(entityInstance);
					}
				}
			}
			catch (System.Data.Common.DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryMethodFailed, ex);
			}
			return entityInstances;
		}
		#endregion

		#region GetEntityInstance
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "As in 5.5")]
		public SPPEntityInstance GetEntityInstance(SPPEntityInstanceIdentity sppEntityInstanceIdentity, DataFormat dataFormat = DataFormat.Xml, string language = null)
		{
			StringBuilder query = new StringBuilder();
			SPPEntityInstance _sppEntityInstance = null;
			ArgumentValidator.ValidateForNotNull("SPPEntityInstanceIdentity", sppEntityInstanceIdentity);
			try
			{
				query.Append(@"SELECT ENTITY_INSTANCE.ID,
                                ENTITY_INSTANCE.ENTITY_DEFINITION_ID, 
                                ENTITY_INSTANCE.ENTITY_DATA, 
                                ENTITY_INSTANCE.KEYFIELD1,
                                ENTITY_INSTANCE.KEYFIELD2, 
                                ENTITY_INSTANCE.KEYFIELD3, 
                                ENTITY_INSTANCE.LAST_MODIFIED_DATE, 
                                ENTITY_INSTANCE.LAST_MODIFIED_BY_USER, 
                                AW_RESOURCE.RESOURCE_NAME,
                                ENTITY_DEFINITION.ENTITY_DATA
                            FROM ENTITY_INSTANCE
                            JOIN ENTITY_DEFINITION ON ENTITY_INSTANCE.ENTITY_DEFINITION_ID = ENTITY_DEFINITION.ID 
                            LEFT OUTER JOIN AW_RESOURCE ON ENTITY_INSTANCE.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID
                            WHERE ENTITY_INSTANCE.ID = @EntityId");

				// An empty id fails before any database work; this SystemException is caught by
				// the SystemException handler below and wrapped again as EntityNotFound.
				if (string.IsNullOrEmpty(sppEntityInstanceIdentity.Id))
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.EntityNotFound, null);
				}

				DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbcommand = dbaccessor.GetSqlStringCommand(query.ToString());

				// Converting a malformed id can raise a UserException with
				// RepositoryMethodCalledWithBadArguments; that case is reported as a user-level
				// EntityNotFound, and any other user exception is rethrown unchanged.
				try
				{
					dbaccessor.AddInParameter(dbcommand, "@EntityId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sppEntityInstanceIdentity.Id));
				}
				catch (UserException userEx)
				{
					if (userEx.ErrorCode == ErrorCode.RepositoryMethodCalledWithBadArguments)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.EntityNotFound, null);
					}
					throw;
				}
				// Both payloads are kept as text and parsed only after the reader is disposed.
				string definitionEntityData = string.Empty;
				string sppEntity = string.Empty;

				using (DatabaseReader reader = dbaccessor.ExecuteReader(dbcommand))
				{
					if (reader.Read())
					{
						_sppEntityInstance = new SPPEntityInstance();
						_sppEntityInstance.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						_sppEntityInstance.EntityDefinitionIdentity.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));

						// The key fields are read only when ENTITY_DATA is present; an instance
						// without data keeps its default key fields.
						if (!reader.IsDBNull(2))
						{
							sppEntity = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
							if (!reader.IsDBNull(3))
							{
								_sppEntityInstance.KeyField1 = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
							}
							if (!reader.IsDBNull(4))
							{
								_sppEntityInstance.KeyField2 = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
							}
							if (!reader.IsDBNull(5))
							{
								_sppEntityInstance.KeyField3 = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
							}
						}

						if (!reader.IsDBNull(6))
						{
							_sppEntityInstance.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						}

						if (!reader.IsDBNull(7))
						{
							// The left outer join allows a missing resource, so the name is
							// converted from a possibly NULL column, giving an empty string in
							// that case.
							_sppEntityInstance.LastModifiedUser = new ResourceIdentity();
							_sppEntityInstance.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
							_sppEntityInstance.LastModifiedUser.Name = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
						}
						// A NULL definition payload converts to an empty string, which makes the
						// expansion step below skip.
						definitionEntityData = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture);


					}
				}
				// When no row was read, both strings are still empty, so both blocks are skipped
				// and null is returned without touching the unset instance.
				if (!string.IsNullOrEmpty(sppEntity))
				{
					SPPEntity entity = GetEntity(sppEntity, dataFormat);
					_sppEntityInstance.Entity = entity;
				}

				if (!string.IsNullOrEmpty(definitionEntityData))
				{
					// Only the definition entity has its lookups expanded with the requested
					// language; the instance's own entity is left as parsed.
					SPPEntity definitionEntity = GetEntity(definitionEntityData, dataFormat);
					ExpandLookup(definitionEntity, language);
					_sppEntityInstance.DefinitionEntity = definitionEntity;
				}

				return _sppEntityInstance;

			}
			catch (FormatException ex)
			{
				// A FormatException from the id conversion or from parsing the stored data is
				// reported as EntityNotFound, keeping the original exception as the inner one.
				throw ExceptionHandler.CreateSystemException(ErrorCode.EntityNotFound, ex);
			}
			catch (DalsaTix.Common.ErrorHandling.SystemException ex)
			{
				// Catches the empty-id exception above and any system exception from GetEntity or
				// ExpandLookup, all reported as EntityNotFound.
				throw ExceptionHandler.CreateSystemException(ErrorCode.EntityNotFound, ex);
			}
			catch (System.Data.Common.DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryMethodFailed, ex);
			}
		}

		/// <summary>
		/// Builds an instance from the oldest audit entry, the one with the lowest audit ID,
		/// combined with the key fields of the current ENTITY_INSTANCE row. When no audit row
		/// exists, the returned object still carries the given ids but has a null Entity and unset
		/// key fields.
		/// </summary>
		public SPPEntityInstance GetPreviousInstanceForEntity(string entityDefinitionID, string instanceId)
		{
			SPPEntity entity = null;
			SPPEntityInstance sppEntityInstAuditLog = new SPPEntityInstance();

			try
			{
				DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				string query = @"SELECT TOP 1 EAUDIT.ENTITY_DATA, EAUDIT.LAST_MODIFIED_DATE, EAUDIT.LAST_MODIFIED_BY_USER,
                                EINSTANCE.KEYFIELD1, EINSTANCE.KEYFIELD2, EINSTANCE.KEYFIELD3
                                FROM ENTITY_INSTANCE_AUDIT_LOG EAUDIT JOIN ENTITY_INSTANCE EINSTANCE
                                ON EAUDIT.INSTANCE_ID = EINSTANCE.ID
                                WHERE EAUDIT.INSTANCE_ID = @InstanceId
                                ORDER BY EAUDIT.ID ASC";
				DatabaseCommand dbcommand = dbaccessor.GetSqlStringCommand(query);
				dbaccessor.AddInParameter(dbcommand, "@InstanceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(instanceId));


				using (DatabaseReader reader = dbaccessor.ExecuteReader(dbcommand))
				{
					// TOP 1 limits the result to one row, so this loop runs at most once.
					while (reader.Read())
					{
						entity = DeSerializeEntity(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
						sppEntityInstAuditLog.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						// The audit row's user and date are used, not those of the current
						// instance.
						sppEntityInstAuditLog.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));

						sppEntityInstAuditLog.KeyField1 = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						if (!reader.IsDBNull(4))
						{
							sppEntityInstAuditLog.KeyField2 = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						}

						if (!reader.IsDBNull(5))
						{
							sppEntityInstAuditLog.KeyField3 = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						}

					}
				}

			}
			catch (System.Data.Common.DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryMethodFailed, ex);
			}

			// The identity and definition identity come from the arguments whether or not a row
			// was found; entityDefinitionID is not checked against the database.
			sppEntityInstAuditLog.Identity = new SPPEntityInstanceIdentity();
			sppEntityInstAuditLog.Identity.Id = instanceId;

			sppEntityInstAuditLog.EntityDefinitionIdentity = new SPPEntityDefinitionIdentity();
			sppEntityInstAuditLog.EntityDefinitionIdentity.ID = entityDefinitionID;

			sppEntityInstAuditLog.Entity = entity;
			// The same deserialized entity object is assigned as both the instance data and the
			// definition entity, so a change through one property is visible through the other.
			sppEntityInstAuditLog.DefinitionEntity = entity;

			return sppEntityInstAuditLog;
		}

		/// <summary>
		/// Returns only the deserialized payload. With previousInstance set, it reads the audit log
		/// and otherwise the live instance row. It returns null when neither table holds the id.
		/// </summary>
		public SPPEntity GetEntityInstanceData(string instanceId, bool previousInstance)
		{
			SPPEntity entity = null;

			try
			{
				DatabaseAccessor dbaccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				string query = string.Empty;
				if (previousInstance)
				{
					// All audit rows are read in LAST_MODIFIED_DATE order and the loop below keeps
					// the last one, so with rows at times t1 < t2 the t2 payload is returned. This
					// differs from GetPreviousInstanceForEntity, which takes the lowest audit ID.
					query = @"SELECT ENTITY_DATA FROM ENTITY_INSTANCE_AUDIT_LOG WHERE 
                             INSTANCE_ID =  @InstanceId ORDER BY LAST_MODIFIED_DATE";
				}
				else
				{
					query = @"SELECT ENTITY_DATA FROM ENTITY_INSTANCE WHERE ID =  @InstanceId";
				}
				DatabaseCommand dbcommand = dbaccessor.GetSqlStringCommand(query);
				dbaccessor.AddInParameter(dbcommand, "@InstanceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(instanceId));

				using (DatabaseReader reader = dbaccessor.ExecuteReader(dbcommand))
				{
					// Each row overwrites the previous result, so only the final row's payload
					// survives.
					while (reader.Read())
					{
						entity = DeSerializeEntity(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
					}
				}

				// If the record was not found in the audit table, we can look it up from original table.
				if (previousInstance && entity == null)
				{
					// The recursive call passes false, so it reads the live table and recursion
					// stops after one level; it also runs if deserializing the audit data returned
					// null.
					entity = GetEntityInstanceData(instanceId, false);
				}

			}
			catch (System.Data.Common.DbException ex)
			{
				// A DbException from either query, including the one inside the recursive call, is
				// reported as RepositoryMethodFailed.
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryMethodFailed, ex);
			}
			return entity;
		}

		#endregion
		#endregion
	}
}
