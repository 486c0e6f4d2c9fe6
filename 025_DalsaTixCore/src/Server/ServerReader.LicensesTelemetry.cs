/*
 * Builds telemetry metrics for one tenant over a date range from audit entries, test scripts and
 * volume licenses. BuildGenerativeAITelemetryData counts AI generate and update audit entries per
 * item type, adds a test script count, then calls GetLicensesUsage once per license ID.
 * GetLicensesUsage sums the used, remaining and full counts of the volume licenses read from the
 * primary license server, and turns the used total into a delta against the previous snapshot. The
 * snapshot is passed by ref and replaced on each call, so the caller must keep it between calls
 * for "since last time period" to be a real difference. BuildCaptureLocatorTelemetryData works on
 * its own and counts capture locator runs per locator name.
 */
using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Telemetry;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.ProcessTest;
using DalsaTix.Core.Scripting;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.ThreadPools;
using Microsoft.IdentityModel.Tokens;
using MimeKit;
using MimeKit.Text;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Services;
using System.IdentityModel.Tokens;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Transactions;
using System.Web;
using System.Web.Security;

namespace DalsaTix.Core.Server
{
	public partial class ServerReader
	{
		#region Telemetry methods
		/// <summary>
		/// Returns AI, test script and license metrics for the range, and replaces
		/// existingTelemetryLicenses with the license totals read during this call so the next call
		/// can compute deltas from them.
		/// </summary>
		private MetricCollection BuildGenerativeAITelemetryData(DateTime fromDate, DateTime toDate, string tenantCode, ref TelemetryLicenseCollection existingTelemetryLicenses)
		{
			MetricCollection collection = new();
			AuditReader auditReader = new();
			// Only the two AI product configurator audit types are fetched, so every count below
			// draws on generate and update entries together.
			AuditEntriesFilter filter = new AuditEntriesFilter
			{
				AuditTypes = new AuditTypeCollection{ new AuditType { AuditEntryType = AuditEntryType.AiProductConfiguratorGenerate },
														  new AuditType { AuditEntryType = AuditEntryType.AiProductConfiguratorUpdate }},
				FromDateTime = fromDate,
				ToDateTime = toDate
			};
			AuditEntryCollection auditEntries = auditReader.GetAuditEntries(filter);

			// Each count comes from the same filtered set and is the number of entries returned
			// for one item type constant. A type with no entries yields 0 and still produces a
			// metric below.
			int qwCreated = auditEntries.GetAuditEntriesofGivenItemType(ProcessConstantNames.QuickWorkflowName).Count;
			int processCreated = auditEntries.GetAuditEntriesofGivenItemType(ProcessConstantNames.ProcessName).Count;
			int caseDefinitionCreated = auditEntries.GetAuditEntriesofGivenItemType(CaseDefinitionNames.CaseDefinitionName).Count;
			int caseFragmentCreated = auditEntries.GetAuditEntriesofGivenItemType(CaseDefinitionNames.CaseFragmentName).Count;
			int translationsCreated = auditEntries.GetAuditEntriesofGivenItemType(CaseDefinitionConstantValues.TranslationName).Count;
			int formsCreated = auditEntries.GetAuditEntriesofGivenItemType(SolutionDesignerItemTypeConstantValues.Form).Count;
			int dataModelCreated = auditEntries.GetAuditEntriesofGivenItemType(DataModelCommon.DataModel).Count;
			int businessRulesCreated = auditEntries.GetAuditEntriesofGivenItemType(ProcessConstantNames.BusinessRuleName).Count;
			int customServicesCreated = auditEntries.GetAuditEntriesofGivenItemType(AgilityScriptCommon.AgilityScriptCustomService).Count;
			int aiPromptActivityExecuted = auditEntries.GetAuditEntriesofGivenItemType(StringName.AIPromptActivity).Count;
			int aiPromptFormExecuted = auditEntries.GetAuditEntriesofGivenItemType(StringName.AIPromptForm).Count;
			int aiRagSearchExecuted = auditEntries.GetAuditEntriesofGivenItemType(AuditEntriesNames.AgilityRAGExecutePrompt).Count;
			int aiRagDeleteFromKnowledgeExecuted = auditEntries.GetAuditEntriesofGivenItemType(AuditEntriesNames.AgilityRAGDeleteFromKnowledge).Count;
			int aiRagAddFromKnowledgeExecuted = auditEntries.GetAuditEntriesofGivenItemType(AuditEntriesNames.AgilityRAGAddFromKnowledge).Count;
			// The page total is the sum of GetPageCountFromAddKB over each knowledge base add
			// entry's description. For example, two add entries reporting 3 and 5 pages give 8.
			int noofPagesfromAIRagAddFromKnowledgeExecuted = 0;
			auditEntries.GetAuditEntriesofGivenItemType(AuditEntriesNames.AgilityRAGAddFromKnowledge).ForEach(entry =>
			 noofPagesfromAIRagAddFromKnowledgeExecuted += GetPageCountFromAddKB(entry.AuditEntryDescription));

			// Item metrics share one metric name and differ only by their "Item type" field, and
			// prompt metrics likewise by "Type", so any consumer must group on those fields.
			collection.Add(BuildMetric("Generate item using AI", tenantCode, new MetricFieldCollection { { "Number generated", qwCreated }, { "Item type", "Quick Workflow" } }));
			collection.Add(BuildMetric("Generate item using AI", tenantCode, new MetricFieldCollection { { "Number generated", processCreated }, { "Item type", "Process" } }));
			collection.Add(BuildMetric("Generate item using AI", tenantCode, new MetricFieldCollection { { "Number generated", caseDefinitionCreated }, { "Item type", "Case definition" } }));
			collection.Add(BuildMetric("Generate item using AI", tenantCode, new MetricFieldCollection { { "Number generated", caseFragmentCreated }, { "Item type", "Case fragment" } }));
			collection.Add(BuildMetric("Generate item using AI", tenantCode, new MetricFieldCollection { { "Number generated", formsCreated }, { "Item type", "Form" } }));
			collection.Add(BuildMetric("Generate item using AI", tenantCode, new MetricFieldCollection { { "Number generated", translationsCreated }, { "Item type", "Translations" } }));
			collection.Add(BuildMetric("Generate item using AI", tenantCode, new MetricFieldCollection { { "Number generated", dataModelCreated }, { "Item type", "Data model" } }));
			collection.Add(BuildMetric("Execute AI Prompt", tenantCode, new MetricFieldCollection { { "Number executed", aiPromptActivityExecuted }, { "Type", "Activity" } }));
			collection.Add(BuildMetric("Execute AI Prompt", tenantCode, new MetricFieldCollection { { "Number executed", aiPromptFormExecuted }, { "Type", "Form" } }));
			collection.Add(BuildMetric("Execute AI Prompt", tenantCode, new MetricFieldCollection { { "Number executed", aiRagSearchExecuted }, { "Type", "AI Knowledge Base Search" } }));
			collection.Add(BuildMetric("Generate item using AI", tenantCode, new MetricFieldCollection { { "Number generated", businessRulesCreated }, { "Item type", "Business Rule" } }));
			collection.Add(BuildMetric("Generate item using AI", tenantCode, new MetricFieldCollection { { "Number generated", customServicesCreated }, { "Item type", "Custom Service" } }));
			collection.Add(BuildMetric("Execute AI Prompt", tenantCode, new MetricFieldCollection { { "Number executed", aiRagDeleteFromKnowledgeExecuted }, { "Type", "AI Knowledge Base Delete" } }));
			// Only the knowledge base add metric also carries the page total computed above.
			collection.Add(BuildMetric("Execute AI Prompt", tenantCode, new MetricFieldCollection { { "Number executed", aiRagAddFromKnowledgeExecuted }, { "Type", "AI Knowledge Base Add" }, { "Number of pages", noofPagesfromAIRagAddFromKnowledgeExecuted } }));

			// Test scripts are counted from the process test reader over the same dates, not from
			// the audit entries.
			int testScriptcreated = (new ProcessTestReader()).GetNumberOfTestScriptsCreatedBetweenDates(fromDate, toDate);
			collection.Add(BuildMetric("Number of test scripts created in last time period", tenantCode, new MetricFieldCollection { { "Number of test scripts created", testScriptcreated } }));
			// Volume licenses are read once here and reused for all eleven license IDs below.
			VolumeLicenseCollection volumeLicenses = GetVolumeLicenses();
			TelemetryLicenseCollection newTelemetryLicenses = new();
			// This instance is only a placeholder and is overwritten by the first GetLicensesUsage
			// call.
			TelemetryLicense license = new();

			// Each call also appends one "License volume used" metric to collection, so the
			// license metrics follow the AI metrics in this fixed order.
			license = GetLicensesUsage(volumeLicenses, existingTelemetryLicenses, tenantCode, "LLM", GeneralConstants.LLMLicenseID, ref collection);
			newTelemetryLicenses.Add(license);
			license = GetLicensesUsage(volumeLicenses, existingTelemetryLicenses, tenantCode, "Index Pages", GeneralConstants.TaldeRoIndexingPageCountLicenseID, ref collection);
			newTelemetryLicenses.Add(license);
			license = GetLicensesUsage(volumeLicenses, existingTelemetryLicenses, tenantCode, "Transformation", GeneralConstants.TransformationPageCountAnnualLicense, ref collection);
			newTelemetryLicenses.Add(license);
			license = GetLicensesUsage(volumeLicenses, existingTelemetryLicenses, tenantCode, "Transformation - Reserve", GeneralConstants.TransformationPageCountReserveAnnualLicense, ref collection);
			newTelemetryLicenses.Add(license);
			license = GetLicensesUsage(volumeLicenses, existingTelemetryLicenses, tenantCode, "Imaging", GeneralConstants.TaldeRoImagingPageCountLicenseID, ref collection);
			newTelemetryLicenses.Add(license);
			license = GetLicensesUsage(volumeLicenses, existingTelemetryLicenses, tenantCode, "Imaging - Reserve", GeneralConstants.TaldeRoImagingPageCountReserveLicenseID, ref collection);
			newTelemetryLicenses.Add(license);
			license = GetLicensesUsage(volumeLicenses, existingTelemetryLicenses, tenantCode, "Clarity", GeneralConstants.TungstenClarityLicenseID, ref collection);
			newTelemetryLicenses.Add(license);
			license = GetLicensesUsage(volumeLicenses, existingTelemetryLicenses, tenantCode, "Transformation Cursive Handprint", GeneralConstants.TungstenTransformationCursiveHandprintLicenseID, ref collection);
			newTelemetryLicenses.Add(license);
			license = GetLicensesUsage(volumeLicenses, existingTelemetryLicenses, tenantCode, "Transformation Check US High Accuracy", GeneralConstants.TungstenTransformationCheckProcessingUSHighAccuracyLicenseID, ref collection);
			newTelemetryLicenses.Add(license);
			license = GetLicensesUsage(volumeLicenses, existingTelemetryLicenses, tenantCode, "Transformation Check Usability", GeneralConstants.TungstenTransformationCheckUsabilityLicenseID, ref collection);
			newTelemetryLicenses.Add(license);
			license = GetLicensesUsage(volumeLicenses, existingTelemetryLicenses, tenantCode, "Transformation Check Worldwide", GeneralConstants.TungstenTransformationCheckProcessingWorldwideLicenseID, ref collection);
			newTelemetryLicenses.Add(license);
			// The snapshot now holds exactly the eleven IDs queried here, each with its current
			// used total. The next call subtracts those totals from its own.
			existingTelemetryLicenses = newTelemetryLicenses;
			return collection;
		}

		/// <summary>
		/// Builds a snapshot entry holding the current used total for licenseId, and adds a metric
		/// with the used delta, the remaining volume and the full count for that ID.
		/// </summary>
		private TelemetryLicense GetLicensesUsage(VolumeLicenseCollection licenses, TelemetryLicenseCollection existingTelemetryLicenses, string tenantCode, string licenseType, int licenseId, ref MetricCollection metrics)
		{
			var licensesUsed = CheckForUsedLicenses(licenses, licenseId);
			TelemetryLicense license = new TelemetryLicense();
			license.LicenseId = licenseId;
			license.Used = licensesUsed;
			long licensesConsumed = 0;
			// Looks up the previous snapshot entry for this license ID, and gets null when the ID
			// was not recorded last time.
			var existingLicenseItem = existingTelemetryLicenses.Find(item => item.LicenseId == licenseId);
			// A delta is computed only when a previous entry exists and something is used now,
			// otherwise 0 is reported. For example, a previous total of 120 and a current total of
			// 150 give 30, while a first run with an empty snapshot reports 0.
			if (existingLicenseItem != null && licensesUsed > 0)
			{
				licensesConsumed = licensesUsed - existingLicenseItem.Used;
			}
			// Remaining volume and full count are reported as current totals, not as differences
			// from the snapshot.
			var licensesRemaining = CheckForRemainingLicenses(licenses, licenseId);
			var fullCount = CheckForFullCountLicenses(licenses, licenseId);
			metrics.Add(BuildMetric("License volume used", tenantCode, new MetricFieldCollection { { "Type", licenseType }, { "Volume used since last time period", licensesConsumed }, { "Volume remaining", licensesRemaining }, { "Full count", fullCount } }));
			return license;
		}
		/// <summary>
		/// Reads volume licenses from the primary license server returned by ProductLicenseHelper,
		/// passing false to the overload.
		/// </summary>
		private VolumeLicenseCollection GetVolumeLicenses()
		{
			VolumeLicenseCollection volumeLicense = new();
			ProductLicenseHelper productLicenseHelper = new();
			var licenseServers = productLicenseHelper.GetLicenseServers();
			return GetVolumeLicenses(licenseServers.PrimaryLicenseServer, false);
		}
		/// <summary>
		/// Adds Used across every volume license entry with this ID, because one ID can appear more
		/// than once. The result is 0 when there is no match.
		/// </summary>
		private long CheckForUsedLicenses(VolumeLicenseCollection licenses, int licenseId)
		{
			long used = 0;
			foreach (var license in licenses.Where(x => x.LicenseId == licenseId))
			{
				used += license.Used;
			}
			return used;
		}
		/// <summary>
		/// Same summing as CheckForUsedLicenses but over Remaining. For example, two entries with
		/// 400 and 100 remaining give 500.
		/// </summary>
		private long CheckForRemainingLicenses(VolumeLicenseCollection licenses, int licenseId)
		{
			long remaining = 0;
			foreach (var license in licenses.Where(x => x.LicenseId == licenseId))
			{
				remaining += license.Remaining;
			}
			return remaining;
		}
		/// <summary>
		/// Same summing over FullCount, and 0 when no entry matches the ID.
		/// </summary>
		private long CheckForFullCountLicenses(VolumeLicenseCollection licenses, int licenseId)
		{
			long fullCount = 0;
			foreach (var license in licenses.Where(x => x.LicenseId == licenseId))
			{
				fullCount += license.FullCount;
			}
			return fullCount;
		}
		/// <summary>
		/// Returns one metric per distinct locator name found in capture locator audit entries
		/// within the range.
		/// </summary>
		private MetricCollection BuildCaptureLocatorTelemetryData(DateTime fromDate, DateTime toDate, string tenantCode)
		{
			MetricCollection collection = new();
			AuditReader auditReader = new AuditReader();
			AuditEntriesFilter filter = new AuditEntriesFilter
			{
				AuditTypes = new AuditTypeCollection{
													new AuditType { AuditEntryType = AuditEntryType.RunCaptureLocator }},
				FromDateTime = fromDate,
				ToDateTime = toDate
			};
			AuditEntryCollection auditEntries = auditReader.GetAuditEntries(filter);
			Dictionary<string, int> locatorCount = new();
			foreach (var entry in auditEntries)
			{
				// Parses the description against the description template for RunCaptureLocator.
				// The first extracted value is used as the locator name and the grouping key.
				var auditDescriptionattributes = StringHelper.UnFormat(entry.AuditEntryDescription, AuditEntries.GetAuditEntryDescription(AuditEntryType.RunCaptureLocator));
				// Increments the existing tally or starts it at 1. For example, entries for
				// locators A, A and B give A:2 and B:1.
				if (locatorCount.ContainsKey(auditDescriptionattributes[0]))
				{
					locatorCount[auditDescriptionattributes[0]]++;
				}
				else
				{
					locatorCount.Add(auditDescriptionattributes[0], 1);
				}
			}
			// With no matching audit entries the dictionary is empty and an empty collection is
			// returned.
			foreach (var locator in locatorCount)
			{
				collection.Add(BuildMetric("Capture locator executed", tenantCode, new MetricFieldCollection { { "Locator name", locator.Key }, { "Number of documents", locator.Value } }));
			}
			return collection;
		}
		#endregion
	}
}
