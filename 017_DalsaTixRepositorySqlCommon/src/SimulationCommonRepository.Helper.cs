/*
 * Reads simulation data from the simulator database: activation probabilities with pending work
 * counts, dynamic resource and due-date overrides, full result sets, the simulation list and one
 * simulation's settings. Each method opens a DatabaseAccessor on SimulatorDBConnectionString,
 * binds string ids converted to binary through BinaryConverter, maps the rows onto model objects,
 * and rethrows a DbException as a system exception with ErrorCode.DatabaseException.
 * GetActivationProbs2 works in stages: it reads the simulation's USE_ACTUAL_ACT_PROBS flag, may
 * load stored probabilities, and then writes pending counts onto items already in that collection.
 * GetSimulatorResultsData calls DoesSimResultsExists first and then fills each section of one
 * SimulationResults object. GetSimulationData fills a passed Simulation in place. SuppressMessage
 * is conditional on CODE_ANALYSIS, so this symbol must be defined for the attribute on
 * GetActivationProbs2 to take effect.
 */
#define CODE_ANALYSIS

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Simulation;
using DalsaTix.Core.Model.Simulation.Results;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class SimulationCommonRepository : BaseRepository, ISimulationRepository
	{
		#region Public Methods

		/// <summary>
		/// Get activation probabilities for simulation.
		/// Based on the USE_ACTUAL_ACT_PROBS setting of the simulation, it reads the activation probability of the nodes in the NodeSummary collection passed in.
		/// If the setting is not set, then it selects the activation probability from SIM_ACTIVATION_PROB.
		/// It also sets the pending work count based on the retrivePendingCount parameter passed in
		/// </summary>
		/// <param name="simulationId"></param>
		/// <param name="processId"></param>
		/// <param name="version"></param>
		/// <param name="nodeSummaryCollection"></param> 
		/// <param name="originNodeId"></param>
		/// <param name="retrivePendingCount"></param> if true ,need to retrive pending count other wise not 
		/// <param name="getPendingCountFromJobHistory"></param> get pending count from job history  if its there otherwise from artifact 
		[SuppressMessage(
			"Microsoft.Maintainability",
			"CA1502:AvoidExcessiveComplexity",
			Justification = "ok")]
		public SimActProbCollection GetActivationProbs2(
			string simulationId,
			string processId,
			double version,
			NodeSummaryCollection nodeSummaryCollection,
			short originNodeId,
			bool retrivePendingCount,
			bool getPendingCountFromJobHistory)
		{
			#region Input Validations

			// Only the node collection is checked here; simulationId and processId go straight to
			// BinaryConverter.
			ArgumentValidator.ValidateForNotNull("nodeSummaryCollection", nodeSummaryCollection);

			#endregion Input Validations

			// Items are only added in the zero-flag branch below. The pending-count steps later
			// update items already present and never add new ones. When the flag is nonzero, the
			// method therefore returns an empty collection.
			SimActProbCollection simActProbCollection = new SimActProbCollection();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
				string cmdText = @"SELECT USE_ACTUAL_ACT_PROBS FROM SIMULATION WHERE
						        SIM_ID = @SimId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(cmdText);

				databaseAccessor.AddInParameter(dbCommand, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));

				// Stays 0 when no SIMULATION row matches simulationId, so an unknown simulation
				// takes the same path as a cleared flag.
				short useActualActivationProb = 0;

				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					if (dbReader.Read())
					{
						// Only the first row is read, and column 0 is converted to Int16 for the
						// comparison below.
						useActualActivationProb = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}

				// Any nonzero flag skips loading the stored probabilities entirely.
				if (0 == useActualActivationProb)
				{
					// Builds a comma-separated list of node ids. The counter stops a comma after
					// the last entry, so ids 3, 7 and 12 become "3,7,12".
					int counter = 0;
					string nodes = string.Empty;
					foreach (NodeSummary nodeSummary in nodeSummaryCollection)
					{
						nodes = nodes + nodeSummary.Identity.Id;
						if (counter < nodeSummaryCollection.Count - 1)
						{
							nodes += ",";
						}

						counter++;
					}

					// An empty node collection leaves the list empty, so the probability query is
					// skipped and nothing is added.
					if (!string.IsNullOrEmpty(nodes))
					{
						DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
						// DISTINCT returns each probability and node pair once, even when
						// SIM_ACTIVATION_PROB holds repeated rows.
						string selectcmdText = @"SELECT DISTINCT ACTIVATION_PROB,NODE_ID FROM SIM_ACTIVATION_PROB WHERE 
					                  SIM_ID = @SimId AND PROCESS_ID = @ProcessId AND 
					                  NODE_ID IN (" + nodes + ")";

						DatabaseCommand selectdbCommand = databaseAccessor.GetSqlStringCommand(selectcmdText);
						dbAccessor.AddInParameter(selectdbCommand, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
						dbAccessor.AddInParameter(selectdbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
						using (DatabaseReader dbReader = dbAccessor.ExecuteReader(selectdbCommand))
						{
							while (dbReader.Read())
							{
								SimActProb simActProb = new SimActProb();
								simActProb.Node = new ProcessNodeIdentity();
								// The column order follows the SELECT: index 1 is NODE_ID and
								// index 0 is ACTIVATION_PROB. Both are converted to Int16.
								simActProb.Node.NodeId = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
								simActProb.ActivationProbability = Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
								simActProbCollection.Add(simActProb);
							}
						}
					}
				}

				{
					// Shared by both pending-count paths to hold the item that matches the current
					// node.
					SimActProb simActProb;
					// When retrivePendingCount is false, every item keeps the NodePendingCount it
					// was created with.
					if (retrivePendingCount)
					{
						// There are two sources for the count. One is a per-node COUNT of
						// JOB_HISTORY rows in three statuses. The other is a tally built from the
						// BR_SATISIFIED_NODES lists stored for originNodeId.
						if (getPendingCountFromJobHistory)
						{
							foreach (NodeSummary nodeSummary in nodeSummaryCollection)
							{
								// Runs one query per node in the summary collection, so ten nodes
								// cost ten round trips.
								DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
								{
									// Counts this node's jobs for the given version whose
									// PERFORMED value is Performed, JobComplete or
									// ActivityReadyForEvaluation. Each status is bound as Int16.
									const string sqlCMD = @"SELECT COUNT(JOB_ID) FROM JOB_HISTORY WHERE 
						            SIM_ID = @SimId  AND PROCESS_ID = @ProcessId AND 
						            VERSION = @Version AND 
						            NODE_ID = @NodeId AND (PERFORMED = @Performed OR PERFORMED = @JobComplete OR PERFORMED = @ReadyForEval)";

									DatabaseCommand jobHistoryCommand = dbAccessor.GetSqlStringCommand(sqlCMD);
									dbAccessor.AddInParameter(jobHistoryCommand, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
									dbAccessor.AddInParameter(jobHistoryCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
									dbAccessor.AddInParameter(jobHistoryCommand, "@Version", DbType.Double, version);
									dbAccessor.AddInParameter(jobHistoryCommand, "@NodeId", DbType.Int16, nodeSummary.Identity.Id);
									dbAccessor.AddInParameter(jobHistoryCommand, "@Performed", DbType.Int16, Convert.ToInt16(JobHistoryStatus.Performed, CultureInfo.InvariantCulture));
									dbAccessor.AddInParameter(jobHistoryCommand, "@JobComplete", DbType.Int16, Convert.ToInt16(JobHistoryStatus.JobComplete, CultureInfo.InvariantCulture));
									dbAccessor.AddInParameter(jobHistoryCommand, "@ReadyForEval", DbType.Int16, Convert.ToInt16(JobHistoryStatus.ActivityReadyForEvaluation, CultureInfo.InvariantCulture));
									using (DatabaseReader dbReader = dbAccessor.ExecuteReader(jobHistoryCommand))
									{
										// COUNT returns a single row. The update is skipped when
										// there are no probability items to receive it.
										if (dbReader.Read() && simActProbCollection.Count > 0)
										{
											foreach (var simActProbItem in simActProbCollection)
											{
												// Each pass looks up the item for the current node.
												// The value is assigned, not added, so the matching
												// item ends with this node's COUNT. With a COUNT of
												// 5 for node 7, the item for node 7 gets 5.
												simActProb = simActProbCollection.FirstOrDefault(item => item.Node.NodeId == Convert.ToInt16(nodeSummary.Identity.Id, CultureInfo.InvariantCulture));

												if (simActProb != null)
													simActProb.NodePendingCount = Convert.ToInt64(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
											}
										}
									}
								}
							}
						}
						else
						{
							#region Get Pending Work Count

							//// Get pending work count.

							DatabaseAccessor dbAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
							// Reads JOB_HISTORY rows for originNodeId at this version. Each
							// BR_SATISIFIED_NODES value is a comma-separated list of node ids.
							string sqlCommand = @"SELECT BR_SATISIFIED_NODES FROM JOB_HISTORY WHERE 
						            SIM_ID = @SimId  AND PROCESS_ID = @ProcessId AND 
						            VERSION = @Version AND 
						            NODE_ID = @NodeId";

							DatabaseCommand pendingCountCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
							dbAccessor.AddInParameter(pendingCountCommand, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationId));
							dbAccessor.AddInParameter(pendingCountCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
							dbAccessor.AddInParameter(pendingCountCommand, "@Version", DbType.Double, version);
							// This path filters on originNodeId, not on the nodes of the
							// collection; those nodes are only matched against the lists that come
							// back.
							dbAccessor.AddInParameter(pendingCountCommand, "@NodeId", DbType.Int16, originNodeId);
							using (DatabaseReader dbReader = dbAccessor.ExecuteReader(pendingCountCommand))
							{
								// Every matching row is processed, so counts build up across rows.
								while (dbReader.Read())
								{
									string pendingWorkCount = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
									if (!string.IsNullOrEmpty(pendingWorkCount))
									{
										// Each listed id adds one to its node's count. Rows "4,9"
										// and "9" add 2 to node 9 and 1 to node 4, if both nodes
										// are in the summary and probability collections.
										string[] tempPendingWorkCount = pendingWorkCount.Split(',');

										List<string> jobHistoryPendingCountCollection = tempPendingWorkCount.ToList();

										foreach (NodeSummary nodeSummary in nodeSummaryCollection)
										{
											// The match is an exact string comparison against the
											// invariant form of the id. Split does not trim, so an
											// entry such as " 9" does not match node 9.
											if (jobHistoryPendingCountCollection.Find(item => item == nodeSummary.Identity.Id.ToString(CultureInfo.InvariantCulture)) != null
												&& simActProbCollection.Count > 0)
											{
												simActProb = simActProbCollection.FirstOrDefault(item => item.Node.NodeId == Convert.ToInt16(nodeSummary.Identity.Id, CultureInfo.InvariantCulture));
												if (simActProb != null)
													simActProb.NodePendingCount += 1;
											}
										}
									}
								}
							}
							#endregion Get Pending Work Count
						}
					}
				}
			}
			catch (DbException e)
			{
				// Only DbException is wrapped here; any other exception reaches the caller
				// unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, e);
			}

			return simActProbCollection;
		}

		/// <summary>
		/// Get the dynamic resource override from the simulator
		/// </summary>
		/// <param name="simulationID"></param>
		/// <param name="processID"></param>
		/// <param name="version"></param>
		/// <param name="nodeID"></param>
		/// <param name="dynResources"></param>
		public void GetDynResOverrides(
			string simulationID,
			string processID,
			double version,
			short nodeID,
			ref SimDynResourceCollection dynResources)
		{
			// Built locally and given to the caller only after every row has been read. If a
			// DbException occurs, the caller's collection reference is left as it was.
			SimDynResourceCollection dynResourceCollection = new SimDynResourceCollection();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
				string cmdText = @"SELECT RESOURCE_ID FROM SIM_DYN_RESOURCE WHERE 
					              SIM_ID = @SimId AND PROCESS_ID = @ProcessId AND 
					              NODE_ID = @NodeId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(cmdText);

				databaseAccessor.AddInParameter(dbCommand, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationID));
				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processID));
				databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeID);

				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						SimDynResource simDynResource = new SimDynResource();
						// Only the id of each resource is filled, converted from the binary
						// RESOURCE_ID back to its string form.
						simDynResource.Resource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						dynResourceCollection.Add(simDynResource);
					}
				}

				// The caller's reference is replaced even when no rows match, so the caller then
				// holds an empty collection.
				dynResources = dynResourceCollection;
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, e);
			}
		}

		/// <summary>
		/// Get the dynamic due date override from the simulator
		/// </summary>
		/// <param name="simulationID"></param>
		/// <param name="processID"></param>
		/// <param name="nodeID"></param>
		/// <param name="durationInMins"></param>
		public void GetDynDueDateOverride(
			string simulationID,
			string processID,
			short nodeID,
			ref long durationInMins)
		{
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
				// Only the first row is used if several rows match the simulation, process and
				// node.
				string cmdText = @"SELECT DURATION_IN_MINS FROM SIM_SERVICE_STANDARD WHERE  
					              SIM_ID = @SimId AND PROCESS_ID = @ProcessId AND 
					              NODE_ID = @NodeId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(cmdText);

				databaseAccessor.AddInParameter(dbCommand, "@SimId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulationID));
				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processID));
				databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeID);

				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					if (dbReader.Read())
					{
						// When no row matches, durationInMins keeps the caller's value, so the
						// value passed in acts as the default. The stored value goes through
						// Int64, matching the type of durationInMins.
						durationInMins = Convert.ToInt64(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, e);
			}
		}

		/// <summary>
		/// Method to get simulator results
		/// </summary>
		/// <param name="simulationIdentity">Takes simulation Identity as input</param>
		/// <returns>returns Sumulation Results object</returns>
		public SimulationResults GetSimulatorResultsData(SimulationIdentity simulationIdentity)
		{
			#region Input Validations

			// simulationIdentity is checked here; each section reader below receives it unchanged.
			ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

			#endregion Input Validations

			SimulationResults simResults = new SimulationResults();

			try
			{
				// Called before any section is read. The UserException catch below passes
				// exceptions of that type from this call and the readers through unchanged.
				DoesSimResultsExists(simulationIdentity);
				// Each reader fills one member of simResults in place. If a later reader fails,
				// the partly filled object is not returned.
				GetSummaryResults(simulationIdentity, simResults.Summary);
				GetProcessMapResults(simulationIdentity, simResults.ProcessResults);
				GetAssocMapResults(simulationIdentity, simResults.AssociatedProcessResults);
				GetActivityResults(simulationIdentity, simResults.ActivityResults);
				GetResourceResults(simulationIdentity, simResults.ResourceResults);
				GetResourceActivityResults(simulationIdentity, simResults.ResourceActivityResults);
				GetResourceJobResults(simulationIdentity, simResults.ResourceJobResults);
			}
			catch (UserException)
			{
				// Rethrown as is, so user-facing errors keep their own code instead of being
				// wrapped as database errors.
				throw;
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, e);
			}

			return simResults;
		}

		/// <summary>
		/// Returns Simulation List
		/// </summary>
		/// <returns>Returns Simulation Identity collection</returns>
		public SimulationIdentityCollection GetSimulations(SimulationFilter simulationFilter)
		{
			#region Input Validations

			ArgumentValidator.ValidateForNotNull("simulationFilter", simulationFilter);

			#endregion Input Validations

			SimulationIdentityCollection simulationIdentityCollection = new SimulationIdentityCollection();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString);

				// The category filter applies only when Category is set and its Id is non-empty.
				// Otherwise the query has no WHERE clause and returns every simulation.
				bool isCategoryExists = simulationFilter.Category != null && !string.IsNullOrEmpty(simulationFilter.Category.Id);

				StringBuilder cmdText = new StringBuilder();
				cmdText.Append(@"SELECT SIM_ID, SIM_NAME FROM SIMULATION ");

				DatabaseParameterCollection searchParameters = new DatabaseParameterCollection();
				if (isCategoryExists)
				{
					SearchTextSqlGenerator searchSqlGenerator = new SearchTextSqlGenerator();
					SearchTextFilter searchTextFilter = new SearchTextFilter();
					searchTextFilter.Category = simulationFilter.Category;
                    // Resource is copied only in this branch; without a category it has no effect
                    // on the query.
                    searchTextFilter.Resource = simulationFilter.Resource;
					searchTextFilter.CategoryColumn = "CATEGORY_ID";
					searchTextFilter.SearchColumn = "SIM_NAME";
					// The generator returns the where-clause text and fills searchParameters
					// through the out argument. The clause is appended after "FROM SIMULATION "
					// and relies on that trailing space.
					cmdText.Append(searchSqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out searchParameters));
				}

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(cmdText.ToString());

				// searchParameters starts as an empty collection and is only replaced in the
				// category branch. Binding is skipped when the generator returns null or no
				// parameters.
				if (isCategoryExists && searchParameters != null && searchParameters.Count > 0)
				{
					databaseAccessor.AddInParameters(dbCommand, searchParameters);
				}

				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						SimulationIdentity simulationIdentity = new SimulationIdentity();
						simulationIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						// SIM_NAME is trimmed so that padding from the stored value does not reach
						// the caller.
						simulationIdentity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						simulationIdentityCollection.Add(simulationIdentity);
					}
				}

				return simulationIdentityCollection;
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, e);
			}
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Reads the SIMULATION row whose SIM_ID equals simulation.SimSummary.Identity.Id and
		/// writes its columns onto the passed object. The id is first used as input and is then
		/// overwritten from the row.
		/// </summary>
		private void GetSimulationData(Simulation simulation)
		{
			try
			{
				bool simulationFound = false;
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(SimulatorDBConnectionString);
				string cmdText = @"SELECT SIM_ID, SIM_NAME , CATEGORY_ID , USE_BUS_CAL, USE_START_TIME, USE_END_TIME, 
								USE_HIST_WRKLDS, ALLOC_ACTIVITY_ALG, PROD_USE, USE_ACTUAL_ACT_PROBS, DESCRIPTION, 
								START_TIME, END_TIME, DURATION_IN_MINS, HIST_WRKLDS_START_TIME, HIST_WRKLDS_PERCENT, PROD_VALUE,
                                LOCKED_BY, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER
                                FROM SIMULATION WHERE SIM_ID = @SimulationId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(cmdText);
				databaseAccessor.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(simulation.SimSummary.Identity.Id));
				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// If more than one row matched, each row would overwrite the previous values,
					// leaving the last row's data.
					while (dbReader.Read())
					{
						simulationFound = true;
						simulation.SimSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						simulation.SimSummary.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						simulation.SimSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));
						simulation.UseBusinessCalendar = Convert.ToBoolean(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						simulation.Timeframe.UseStartTime = Convert.ToBoolean(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						simulation.Timeframe.UseEndTime = Convert.ToBoolean(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						simulation.UseHistoricalWorkloads = Convert.ToBoolean(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						// The chained assignment stores the same Int16 on both
						// AllocateActivityAlgorithm and SimWorkAllocation.AllocationActivityAlg.
						simulation.SimWorkAllocation.AllocationActivityAlg = simulation.AllocateActivityAlgorithm = Convert.ToInt16(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture);
						simulation.UseProductivity = Convert.ToInt16(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
						// The PROD_USE number is cast to SimProductivityUse and kept on the
						// work-allocation settings, so both views hold the same value.
						simulation.SimWorkAllocation.ResourceProductivityUse = (SimProductivityUse)simulation.UseProductivity;
						simulation.UseActivationProbability = Convert.ToBoolean(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture);

						// Columns 10 to 17 are read only when not null. When a column is null, the
						// matching property keeps whatever value the passed object already had.
						// Columns 18 and 19 are read without a null check.
						if (!dbReader.IsDBNull(10))
						{
							simulation.SimSummary.Description = Convert.ToString(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture);
						}

						if (!dbReader.IsDBNull(11))
						{
							simulation.Timeframe.StartTime = Convert.ToDateTime(dbReader.GetColumnValue(11), CultureInfo.InvariantCulture);
						}

						if (!dbReader.IsDBNull(12))
						{
							simulation.Timeframe.EndTime = Convert.ToDateTime(dbReader.GetColumnValue(12), CultureInfo.InvariantCulture);
						}

						if (!dbReader.IsDBNull(13))
						{
							simulation.Timeframe.DurationInMins = Convert.ToInt32(dbReader.GetColumnValue(13), CultureInfo.InvariantCulture);
						}

						if (!dbReader.IsDBNull(14))
						{
							simulation.HistoricalWorkloadsStartTime = Convert.ToDateTime(dbReader.GetColumnValue(14), CultureInfo.InvariantCulture);
						}

						if (!dbReader.IsDBNull(15))
						{
							simulation.HistoricalWorkloadsPercent = Convert.ToInt16(dbReader.GetColumnValue(15), CultureInfo.InvariantCulture);
						}

						if (!dbReader.IsDBNull(16))
						{
							// PROD_VALUE is stored on both ProductivityValue and
							// SimWorkAllocation.ResourceProductivityValue through the chained
							// assignment.
							simulation.SimWorkAllocation.ResourceProductivityValue = simulation.ProductivityValue = Convert.ToInt16(dbReader.GetColumnValue(16), CultureInfo.InvariantCulture);
						}

						if (!dbReader.IsDBNull(17))
						{
							simulation.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(17));
						}

						simulation.SimSummary.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(18), CultureInfo.InvariantCulture);
						simulation.SimSummary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(19));
					}
				}

				// With no row, nothing was written, so the caller gets a SimulationNotFound user
				// exception. The catch below handles only DbException, so this exception passes
				// through unwrapped.
				if (!simulationFound)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.SimulationNotFound, null);
				}
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, e);
			}
		}
		#endregion Private Methods
	}
}
