/*
 * Checks a capture data package for internal consistency and collects one report line per problem.
 * IsCaptureDataValid clears the report, then runs a duplicate-id check for each kind of object.
 * Next it checks that every document group a classification group names is present in the package.
 * Finally it checks that each classification group and document group has a project with the same
 * id and version. It returns true only when no line was written.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalsaTix.Core.Model.Capture;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Validation
{
    /// <summary>
    /// Checks that a capture data package holds together: each object stands in it once, every
    /// document group a classification group names is in it, and every group comes with the
    /// project of its id and version. ProblemReport lists what is wrong, one line each.
    /// </summary>
    internal class ImportValidator
    {
        private readonly StringBuilder _problems = new StringBuilder();

        public string ProblemReport => _problems.ToString();

        public bool IsCaptureDataValid(CaptureDataExport captureData)
        {
            _problems.Clear();
            // A null package is reported at once and no other check runs.
            if (captureData == null)
            {
                _problems.AppendLine("There is no capture data.");
                return false;
            }

            // Missing collections count as empty, so an absent part of the package raises no
            // problem by itself.
            var documentGroups = captureData.DocumentGroups ?? new DocumentGroupCollection();
            var classificationGroups = captureData.ClassificationGroups ?? new ClassificationGroupCollection();
            // Projects are reduced to their identities once, so each later project lookup searches
            // this list.
            var projects = (captureData.CaptureProjects ?? new CaptureProjectDataCollection()).Select(p => p.ProjectInfo.Identity).ToList();

            // Duplicates are reported first, and a duplicated id still counts as present for the
            // reference checks that follow.
            ReportDuplicates("document group", documentGroups.Select(g => g.Identity.Id));
            ReportDuplicates("classification group", classificationGroups.Select(g => g.Identity.Id));
            ReportDuplicates("folder type", (captureData.FolderTypes ?? new FolderTypeCollection()).Select(f => f.Identity.Id));
            ReportDuplicates("project", projects.Select(p => p.Id));

            foreach (var classificationGroup in classificationGroups)
            {
                foreach (var member in classificationGroup.DocumentGroups ?? new DocumentGroupIdentityCollection())
                {
                    // Each member is matched with Compare.IdentitiesAreEqual against the
                    // identities of the package's document groups. A member missing from the
                    // package gives one line for each classification group that names it.
                    if (!documentGroups.Any(g => Compare.IdentitiesAreEqual(g.Identity, member)))
                    {
                        _problems.AppendLine("The classification group " + Converter.PrettyPrintInfo(classificationGroup.Identity.Name, classificationGroup.Identity.Id, classificationGroup.Identity.Version) + " names the document group " + Converter.PrettyPrintInfo(member.Name, member.Id, member.Version) + ", which is not in the data.");
                    }
                }
                // The project check uses the classification group's own id and version, so the
                // group needs a project carrying exactly that id and version.
                ReportMissingProject(projects, classificationGroup.Identity.Id, classificationGroup.Identity.Version, "classification group " + Converter.PrettyPrintInfo(classificationGroup.Identity.Name, classificationGroup.Identity.Id, classificationGroup.Identity.Version));
            }

            foreach (var documentGroup in documentGroups)
            {
                ReportMissingProject(projects, documentGroup.Identity.Id, documentGroup.Identity.Version, "document group " + Converter.PrettyPrintInfo(documentGroup.Identity.Name, documentGroup.Identity.Id, documentGroup.Identity.Version));
            }

            return _problems.Length == 0;
        }

        private void ReportDuplicates(string kind, IEnumerable<string> ids)
        {
            // Ids are grouped by their Converter.GetTaFormattedGuid value, so ids with the same
            // formatted value count as one. Each duplicated id is reported once by its formatted
            // value, however many copies exist.
            foreach (var id in ids.GroupBy(id => Converter.GetTaFormattedGuid(id)).Where(g => g.Count() > 1).Select(g => g.Key))
            {
                _problems.AppendLine("The " + kind + " " + id + " is in the data more than once.");
            }
        }

        private void ReportMissingProject(IEnumerable<DalsaTix.Core.Model.Capture.Projects.ProjectIdentity> projects, string id, double version, string owner)
        {
            // Id and version must match in the same project; a project with the right id but
            // another version does not count.
            if (!projects.Any(p => Compare.GuidsAreEqual(p.Id, id) && Compare.VersionsAreEqual(p.Version, version)))
            {
                _problems.AppendLine("The project of the " + owner + " is not in the data.");
            }
        }
    }
}
