/*
 * Declares a contract for storing, versioning, publishing and querying reports. Reports are looked
 * up by a string id and, where a version matters, a double version number, and many calls also
 * take a session id string. Access settings travel as short values. Results come back as Report,
 * ReportMerged or typed collections, except that the two text-report methods hand data back
 * through ref parameters. The interface holds no state and fixes no call order, and warning 1591
 * is switched off around it so its members carry no XML documentation.
 */
using System;
using System.Collections;
using System.Data;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
#pragma warning disable 1591
	/// <summary>
	/// An implementer must supply every member listed here. The SuppressMessage attributes on the
	/// members only silence code-analysis rules and change nothing at run time.
	/// </summary>
	public interface IReportRepository
	{
		#region Methods

		/// <summary>
		/// Takes two instants, named as the previous and current run dates, and returns nothing.
		/// The only outcome a caller sees directly is an exception.
		/// </summary>
		void RunExtractionProcess( DateTime lastRunDate, DateTime currentRunDate );

		/// <summary>
		/// The two access settings are shorts, not bools, and the interface puts no range on them,
		/// so any short value compiles. Callers get a Report back and should keep using that
		/// returned instance.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Acls", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "serverCommonRepository", Justification = "Predefined Names or values" )]
		Report AddReport( string sessionId, Report report, short applyDataAcls, short subordinateDataACLSetting );


		/// <summary>
		/// Returns one ReportMerged object rather than a collection, even though the filter can
		/// select many reports.
		/// </summary>
		ReportMerged GetPublishedReports( string sessionId, ReportFilter reportFilter );
		/// <summary>
		/// Both arguments are strings, so passing reportId and resourceId in the wrong order still
		/// compiles. The same holds for DeleteReport below.
		/// </summary>
		Report GetPublishedReport( string resourceId, string reportId );
		/// <summary>
		/// Takes and returns the same identity type, so a caller can pass a partly filled identity
		/// and receive the resolved one.
		/// </summary>
		ReportIdentity GetReportIdentity( ReportIdentity reportIdentity );

		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Valid Data" )]
		ChecklistSummaryCollection GetChecklistSummaries();
		/// <summary>
		/// The version is a double and is likely matched by value. A version produced by arithmetic
		/// may not equal a stored literal; for example, 0.1 + 0.2 is not equal to 0.3 in double
		/// arithmetic.
		/// </summary>
		Report GetReport( string reportId, double version );
		/// <summary>
		/// Returns the same double type that GetReport and GetOpenReportDetails take as their
		/// version argument.
		/// </summary>
		double GetReportLatestVersion( string reportId );
		ReportMerged GetReportsForDesign( string sessionId, ReportFilter reportFilter );
		ReportEntityCollection GetReportVersionsForDesign( string reportId );
		/// <summary>
		/// Returns an int access type, while the access settings passed to the update methods are
		/// shorts.
		/// </summary>
		int GetReportAccessType( string sessionId, string reportId );

		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property" )]
		ReportEntityCollection GetReportsForReportViewer();

		/// <summary>
		/// Runs on a raw SQL string, such as the one GenerateTextReportSQLScript returns. Because
		/// returnData is ref, the caller's variable must be assigned before the call, and the
		/// implementation may replace the reference rather than only fill the list. ArrayList is
		/// untyped, so callers must cast its elements.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Predefined Names or values" )]
		void GetTextReportDataAsArray( string sql, ref ArrayList returnData );

		/// <summary>
		/// Same ref pattern as the array form, but the data comes back as a DataSet. An
		/// implementation may hand back a different DataSet instance than the one passed in.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Predefined Names or values" )]
		void GetTextReportData( string sql, ref DataSet returnData );

		DisplayFieldCollection GetAvailableMetadataFields( string definitionId );
		/// <summary>
		/// Versions come back as a list of doubles, matching the version type used for reports.
		/// </summary>
		System.Collections.Generic.List<double> GetVersionsForPIProcess(string processId);

		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this should not be a property" )]
		WorkQueueDefinitionCollection GetWorkQueueDefinitions();
		/// <summary>
		/// Combines a report id and version with a resource identity and a flag. It returns the
		/// same ReportMerged type as the list queries above.
		/// </summary>
		ReportMerged GetOpenReportDetails( string reportId, double version, bool isForLiveAgility, ResourceIdentity resourceIdentity );
		SPPEntityDefinition GetPIEntityDefinition( SPPEntityDefinitionIdentity entityDefinitionIdentity );

		/// <summary>
		/// Takes a resource id where most update methods take a session id. Otherwise it carries
		/// the same overwrite flag, report and two short settings.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unpublish", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "noOfRowsUpdated", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "subordinateDataACLSetting", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "overwrite", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "applyDataACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		Report UnpublishReport( string resourceId, bool overwrite, Report report, short applyDataACLs, short subordinateDataACLSetting );

		/// <summary>
		/// Takes only one short access setting; the subordinate setting passed to the other update
		/// methods is absent here.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "applyDataACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "noOfRowsUpdated", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "overwrite", Justification = "Predefined Names or values" )]
		Report UpdateLowerVersionReportStatus( bool overwrite, Report report, short applyDataACLs );

		/// <summary>
		/// The target version comes in as newVersion rather than being worked out by the interface,
		/// so the caller chooses it.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "noOfRowsUpdated", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Predefined Names or values" )]
		Report PublishReport( string sessionId, bool overwrite, Report report, double newVersion, short applyDataACLs, short subordinateDataACLSetting );

		/// <summary>
		/// Has exactly the same parameter list as PublishReport, so the compiler cannot catch a
		/// call to the wrong one of the two.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		Report RevertReport( string sessionId, bool overwrite, Report report, double newVersion, short applyDataACLs, short subordinateDataACLSetting );

		/// <summary>
		/// Shares its full signature with UpdateReport below, so only the method name tells the two
		/// apart.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "Predefined Names or values" )]
		Report UpdateReportForImport( string sessionId, bool overwrite, Report report, short applyDataACLs, short subordinateDataACLSetting );

		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "Predefined Names or values" )]
		Report UpdateReport( string sessionId, bool overwrite, Report report, short applyDataACLs, short subordinateDataACLSetting );

		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ToRun", Justification = "Porting as is" )]
		ReportEntityCollection GetReportsToRun();

		/// <summary>
		/// Although a blank line follows them, these two attributes still apply to
		/// GetAvailableReportFields, because attributes attach to the next member.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values" )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Predefined Names or values" )]

		ReportFieldCollection GetAvailableReportFields( ResourceIdentity resIdentity, bool isForLiveAgility );
		/// <summary>
		/// The returned string has the same type as the sql argument of the two text-report
		/// methods, so the two calls can be chained. The two short rights arguments sit at the
		/// third and fifth positions with a bool between them; swapping them still compiles.
		/// </summary>
		string GenerateTextReportSQLScript( string sessionId, Report report, short dataAccessLevelRights, bool processIntelligenceConnection, short subordinateDataAccessLevelRights );
		void DeleteReport( string resourceId, string reportId );
		void DeleteReportAccess( string reportId );
		/// <summary>
		/// The status is a short, and the interface defines no set of allowed values for it.
		/// </summary>
		void PublishActivity( ReportIdentity report, short reportStatus );
		void UpdateLockedBy( Report report );
		/// <summary>
		/// Takes a process identity and two DateTimes. Nothing in the signature requires the start
		/// to come before the end.
		/// </summary>
		HistoricalWorkloadCollection GetHistoricalWorkloadData( Processes.ProcessIdentity process, DateTime workloadStartTime, DateTime workloadEndTime );

		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok for now." )]
		Categories.CategoryIdentityCollection GetCategories();
		/// <summary>
		/// Both arguments are identity objects, one for a category and one for a group resource.
		/// </summary>
		ResourceIdentityCollection GetResources( Categories.CategoryIdentity categoryIdentity, ResourceIdentity groupResourceIdentity );
		/// <summary>
		/// Narrows the processes by a category identity and a work queue definition identity.
		/// </summary>
		Processes.ProcessIdentityCollection GetProcesses( Categories.CategoryIdentity categoryIdentity, WorkQueueDefinitionIdentity workTypeIdentity );
		#endregion
	}
#pragma warning restore 1591
}
