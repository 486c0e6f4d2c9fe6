/*
 * Holds a cached project folder together with its identity and the project info that came with it,
 * and exposes the path of the fixed project file inside that folder.
 */
using System;
using System.IO;
using Agility.Sdk.Model.Capture;
using Galtarix.CEBPM.CPUServer.Core.FolderCache;

namespace Galtarix.CEBPM.CPUServer.Core.Projects
{
    public class TransformationProjectData : FolderCacheItem<TransformationObjectIdentity>, IEquatable<TransformationProjectData>
    {
        /// <summary>
        /// Each call returns a new handle over this same instance.
        /// </summary>
        public TransformationProjectHandle GetNewHandle()
        {
            return new TransformationProjectHandle(this);
        }

        public const string FixedProjectFileName = "project.fpr";

        public TransformationProjectData(string folderPath, TransformationObjectIdentity identity, ProjectInfo projectData) :
            base(folderPath, identity)
        {
            _data = projectData;
        }

        public ProjectInfo Data { get { return _data; } }

        public string ProjectFile { get { return Path.Combine(FolderPath, FixedProjectFileName); } }

        public bool Equals(TransformationProjectData other)
        {
            if (other == null)
                return false;

            var identity = Data.Identity;

            // Two items are equal when their project ids match and their versions differ by less
            // than 0.1.
            return identity.Id == other.Data.Identity.Id && Math.Abs(identity.Version - other.Data.Identity.Version) < 0.1;
        }

        private readonly ProjectInfo _data;
    }
}
