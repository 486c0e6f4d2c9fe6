/*
 * Keeps a list of capture projects. It can add projects from another list while skipping
 * duplicates by id and version, and it can extract the project identities.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Capture.Projects;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents a list of CaptureProjectData
    /// </summary>
    public class CaptureProjectDataCollection : BaseCollection<CaptureProjectData>
    {
        public CaptureProjectDataCollection()
        {
        }

        /// <summary>
        /// Null input is ignored. Each incoming project is checked against the current contents,
        /// including projects added earlier in the same call, so two inputs with Id 5 and Version 2
        /// add only one project. Every item on both sides needs a non-null ProjectInfo and
        /// Identity.
        /// </summary>
        public void AddUniqueData(CaptureProjectDataCollection captureProjects)
        {
            if (captureProjects != null)
            {
                foreach (CaptureProjectData projectData in captureProjects)
                {
                    if (Find(delegate (CaptureProjectData x)
                    {
                        return x.ProjectInfo.Identity.Id == projectData.ProjectInfo.Identity.Id &&
                            x.ProjectInfo.Identity.Version == projectData.ProjectInfo.Identity.Version;
                    }) == null)
                    {
                        Add(projectData);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new collection with one identity per project, in list order, and keeps
        /// duplicates.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Must not be a property")]
        public ProjectIdentityCollection GetProjectIdentityCollection()
        {
            ProjectIdentityCollection projectIdentityCollection = new ProjectIdentityCollection();
            foreach (CaptureProjectData projectData in this)
            {
                projectIdentityCollection.Add(projectData.ProjectInfo.Identity);
            }

            return projectIdentityCollection;
        }
    }
}
