/*
 * Checks an export against the repository: for each classification group of the export whose id is
 * among the requested ones, it asks the repository for the latest version of every document group
 * that group names. Each entry whose exported version differs from that latest version adds one
 * line to the report. The report is cleared at the start of each HasVersionMismatch call, so
 * ProblemReport reflects only the most recent call.
 */
using System.Linq;
using System.Text;
using DalsaTix.Core.Model.Capture;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Validation
{
    /// <summary>
    /// Finds requested classification groups of an export whose document groups are not exported
    /// in their latest stored version. ProblemReport lists them, one line each.
    /// </summary>
    internal class ExportValidator
    {
        private readonly CaptureDataExport _exportData;
        private readonly StringBuilder _problems = new StringBuilder();

        public ExportValidator(CaptureDataExport exportData)
        {
            _exportData = exportData;
        }

        public string ProblemReport => _problems.ToString();

        public bool HasVersionMismatch(ClassificationGroupIdentityCollection requestedGroups, TransformationCommonRepository repository)
        {
            _problems.Clear();
            // A missing group list counts as empty, so an export without classification groups
            // never reports a mismatch. Groups of the export that are not named in requestedGroups
            // are not checked.
            var exportedGroups = (_exportData.ClassificationGroups ?? new ClassificationGroupCollection())
                .Where(group => requestedGroups.Any(requested => Compare.GuidsAreEqual(requested.Id, group.Identity.Id)));

            foreach (var classificationGroup in exportedGroups)
            {
                foreach (var member in classificationGroup.DocumentGroups ?? new DocumentGroupIdentityCollection())
                {
                    // One repository lookup is made per member entry, so a document group named by
                    // several classification groups is looked up once for each of them.
                    double latestVersion = repository.GetDocumentGroupLatestVersion(member);
                    if (!Compare.VersionsAreEqual(latestVersion, member.Version))
                    {
                        // The latest version is printed with three decimals in invariant culture;
                        // for example, 2 is printed as 2.000.
                        _problems.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                            "The classification group {0} uses the document group {1}, whose latest version is {2:F3}.",
                            Converter.PrettyPrintInfo(classificationGroup.Identity.Name, classificationGroup.Identity.Id, classificationGroup.Identity.Version), Converter.PrettyPrintInfo(member.Name, member.Id, member.Version), latestVersion));
                    }
                }
            }

            // True means at least one mismatch line was written.
            return _problems.Length != 0;
        }
    }
}
