/*
 * Holds a capture project: its ProjectInfo, the project file bytes, and the project and training
 * set zips. Each zip can be supplied either as a byte array or as a stream. When a stream is set,
 * the matching byte array property reads it to the end on the first get and caches the bytes, with
 * one flag per zip. Later gets return the cached array without touching the stream again.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Capture
{
    [DebuggerDisplay("ProjectInfo({ProjectInfo != null ? ProjectInfo.Name + \", Id = \" + ProjectInfo.Identity.Id + \", Version = \" + ProjectInfo.Identity.Version : null}), ProjectFile = {ProjectFile}, ProjectZip = {ProjectZip}")]
    [DataContract]
    public class CaptureProjectData
    {

        /// <summary>
        /// Cached or directly assigned zip bytes, which the getters return.
        /// </summary>
        private byte[] projectZip;
        private byte[] trainingSetZip;
        /// <summary>
        /// Set once the matching stream has been read, so each stream is consumed at most once per
        /// instance.
        /// </summary>
        bool readProjectZip;
        bool readTrainingSetZip;

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Array of bytes is acceptable here")]
        [DataMember]
        public byte[] ProjectZip
        {
            get
            {
                // Reads only if no earlier get has read the stream and the stream is readable.
                // Otherwise the getter returns the value last assigned through the setter, which
                // may be null.
                if (!readProjectZip && ProjectZipStream != null && ProjectZipStream.CanRead)
                {
                    // Replaced by the MemoryStream result below, so the exact size is not relied
                    // on; Length is only consulted for streams that can seek.
                    projectZip = new byte[ProjectZipStream.CanSeek ? ProjectZipStream.Length : 0];
                    byte[] buffer = new byte[4096];
                    using (MemoryStream stream = new MemoryStream())
                    {
                        int numBytes;
                        // Reads in 4096-byte chunks from the stream's current position to its end.
                        // The stream is neither rewound nor disposed here.
                        while ((numBytes = ProjectZipStream.Read(buffer, 0, 4096)) > 0)
                        {
                            stream.Write(buffer, 0, numBytes);
                        }
                        projectZip = stream.ToArray();
                    }

                    // After this, a stream assigned later to ProjectZipStream is never read.
                    readProjectZip = true;
                }

                return projectZip;
            }
            // Setting the bytes does not change the read flag. Before the first get, a readable
            // ProjectZipStream still overwrites any value set here.
            set
            { projectZip = value; }
        }



        [DataMember]
        public ProjectInfo ProjectInfo { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Array of bytes is acceptable here")]
        [DataMember]
        public byte[] ProjectFile { get; set; }

        /// <summary>
        /// Stream of Zip file containing project 
        /// </summary>
        [DataMember]
        public Stream ProjectZipStream { get; set; }

        /// <summary>
        /// Stream of Zip file containing training set
        /// </summary>
        [DataMember]
        public Stream TrainingSetZipStream { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Array of bytes is acceptable here")]
        [DataMember]
        public byte[] TrainingSetZip
        {
            get
            {
                // Same read-once caching as ProjectZip, driven by TrainingSetZipStream and its own
                // flag.
                if (!readTrainingSetZip && TrainingSetZipStream != null && TrainingSetZipStream.CanRead)
                {
                    trainingSetZip = new byte[TrainingSetZipStream.CanSeek ? TrainingSetZipStream.Length : 0];
                    byte[] buffer = new byte[4096];
                    using (MemoryStream stream = new MemoryStream())
                    {
                        int numBytes;
                        while ((numBytes = TrainingSetZipStream.Read(buffer, 0, 4096)) > 0)
                        {
                            stream.Write(buffer, 0, numBytes);
                        }
                        trainingSetZip = stream.ToArray();
                    }

                    readTrainingSetZip = true;
                }

                return trainingSetZip;
            }
            set
            { trainingSetZip = value; }
        }

        /// <summary>
        /// ProjectInfo is not null on a newly constructed instance. Deserialization bypasses this
        /// constructor.
        /// </summary>
        public CaptureProjectData()
        {
            ProjectInfo = new ProjectInfo();
            readProjectZip = false;
            readTrainingSetZip = false;
        }
    }
}
