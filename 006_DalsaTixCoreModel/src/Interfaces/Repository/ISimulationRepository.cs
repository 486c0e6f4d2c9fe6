/*
 * Declares a contract for saving, loading, locking and deleting simulations, and for working out
 * and storing their results. Many calls are keyed by a string simulation id, while
 * whole-simulation calls take a Simulation or SimulationIdentity object, often together with a
 * ResourceIdentity. The Calculate and Get methods that return void hand their values back through
 * ref parameters. The Save methods each take a simulation id plus one result object, and their
 * collection types match those produced by CalculateActivityResourceResults. No state or call
 * order is fixed by the interface itself.
 */
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Simulation;
using DalsaTix.Core.Model.Simulation.Results;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
#pragma warning disable 1591
	/// <summary>
	/// An implementer must supply every member. The attributes only affect code analysis.
	/// </summary>
	public interface ISimulationRepository
	{
		/// <summary>
		/// Returns six values through ref parameters: four longs and two doubles. C# requires each
		/// variable to be assigned before the call, and the implementation may read those starting
		/// values as well as overwrite them.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
		void CalculateResultsForProcessMap( string simulationId, string processId, System.DateTime simulationStartTime, ref long numberOfJobsCreated, ref long numberOfJobsCompleted, ref long numberOfExceptionsCreated, ref double totalCost, ref double totalDuration, ref long actualNoOfJobsCompleted );

		/// <summary>
		/// All three collections are ref, so the implementation may swap in new collection
		/// instances. Their types match SaveSimResultsActivity, SaveSimResultsResourceActivity and
		/// SaveSimResultsResourceJob, so the results can be passed straight on.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
		void CalculateActivityResourceResults( string simulationId, ref SimulationActivityResultCollection simResultsActivity, ref SimulationResourceActivityResultCollection simResultsResourceActivity, ref SimulationResourceJobResultCollection simResultsResourceJob );

		/// <summary>
		/// Returns two longs through ref parameters for one simulation and one resource.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name" )]
		void CalculateResultsForResource( string simulationId, string resourceId, ref long totalNoOfJobsCreated, ref long totalActivitiesPerformed );

		/// <summary>
		/// Has nine ref outputs and no process id, unlike the per-process variant. Many outputs are
		/// adjacent longs, so swapping two of them in a call still compiles.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
		void CalculateResultsSummary( string simulationId, System.DateTime simulationStartTime, ref long numberOfJobsCreated, ref long numberOfJobsCompleted, ref long numberOfExceptionsCreated, ref double overallCost, ref double overallCostOfCompletedJobs, ref double overallDuration, ref long numberOfJobsCompletedWithCost, ref long numberOfJobsCompletedWithDuration, ref long actualNumberOfJobsCompleted );

		/// <summary>
		/// Takes a whole Simulation object rather than a simulation id, as does the exceptions
		/// variant below.
		/// </summary>
		SimulationAssociatedProcessResultCollection GetAssociatedCreateNewJobResults( Simulation.Simulation simulation );
		SimulationAssociatedProcessResultCollection GetAssociatedExceptionsResults( Simulation.Simulation simulation );
		Simulation.Simulation GetSimulation( SimulationIdentity simulationIdentity );
		/// <summary>
		/// Takes a ResourceIdentity alongside the simulation identity, as do SaveSimulation and
		/// LockSimulation.
		/// </summary>
		void DeleteSimulation( ResourceIdentity resource, SimulationIdentity simulationIdentity );
		void SaveSimulation( ResourceIdentity resource, Simulation.Simulation simulation );
		/// <summary>
		/// Each Save method from here takes the simulation id and exactly one result object or
		/// collection.
		/// </summary>
		void SaveSimResultsSummary( string simulationId, SimulationResultSummary simulationResultSummary );
		void SaveSimResultsProcessMap( string simulationId, SimulationProcessResultCollection simResultsProcessMap );
		void SaveSimResultsAssociatedMap( string simulationId, SimulationAssociatedProcessResultCollection simResultsAssociatedMap );
		void SaveSimResultsResourceJob( string simulationId, SimulationResourceJobResultCollection simResultsResourceJob );
		void SaveSimResultsResource( string simulationId, SimulationResourceResultCollection simResultsResource );
		void SaveSimResultsResourceActivity( string simulationId, SimulationResourceActivityResultCollection simResultsResourceActivity );
		void SaveSimResultsActivity( string simulationId, SimulationActivityResultCollection simResultsActivity );
		/// <summary>
		/// Takes only the simulation id, with no resource, unlike DeleteSimulation.
		/// </summary>
		void DeleteSimulationFullResults( string simulationId );

		/// <summary>
		/// Returns its result as a collection. It takes a NodeSummaryCollection, a short origin
		/// node id and two bool switches.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
		SimActProbCollection GetActivationProbs2( string simulationId, string processId, double version, NodeSummaryCollection nodeSummaryCollection, short originNodeId, bool retrivePendingCount, bool getPendingCountFromJobHistory );
		/// <summary>
		/// Takes three short node ids and returns two shorts and two longs through ref parameters,
		/// so all four variables must be assigned before the call.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
		void GetActivationProbs(string simulationID, string processID, double version, short nodeID, short nodeID1, short nodeID2, ref short activationProb1, ref short activationProb2, ref long pendingCount1, ref long pendingCount2);

		/// <summary>
		/// The collection is ref, so the caller's reference may be replaced rather than only
		/// filled.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name" )]
		void GetDynResOverrides( string simulationID, string processID, double version, short nodeID, ref SimDynResourceCollection dynResources );

		/// <summary>
		/// Returns a single long through a ref parameter instead of a return value.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
		void GetDynDueDateOverride( string simulationID, string processID, short nodeID, ref long durationInMins );

		SimulationResults GetSimulatorResultsData( SimulationIdentity simulationIdentity );
		/// <summary>
		/// Locking takes a resource and a simulation, while unlocking takes only the simulation.
		/// </summary>
		void LockSimulation( ResourceIdentity resource, SimulationIdentity simulationIdentity );
		void UnlockSimulation( SimulationIdentity simulationIdentity );

		SimSummaryCollection GetRecentSimulations( ResourceIdentity resource, string userId );

		/// <summary>
		/// Returns a ResourceIdentity for a simulation identity; the signature does not say what
		/// comes back for an unlocked simulation.
		/// </summary>
		ResourceIdentity IsLockedBy( SimulationIdentity simulationIdentity );
		/// <summary>
		/// Returns nothing, so a caller can only see its outcome through an exception or a side
		/// effect.
		/// </summary>
		void DoesSimResultsExists( SimulationIdentity simulationIdentity );
		/// <summary>
		/// Selects simulations through a SimulationFilter and returns only their identities, not
		/// full Simulation objects.
		/// </summary>
		SimulationIdentityCollection GetSimulations( SimulationFilter simulationFilter );
	}
#pragma warning restore 1591
}
