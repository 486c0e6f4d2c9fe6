/*
 * Checks that the project zip is read in full from a stream that can neither seek nor report its
 * length.
 */
using System;
using System.IO;
using DalsaTix.Core.Model.Capture;
using Xunit;

namespace Tests.CoreModel
{
    public class CaptureProjectDataTests
    {
        [Fact]
        public void TheProjectZipIsReadFromAStreamThatCannotSeek()
        {
            var data = new CaptureProjectData { ProjectZipStream = new ForwardOnlyStream(new byte[] { 80, 75, 3, 4 }) };

            Assert.Equal(new byte[] { 80, 75, 3, 4 }, data.ProjectZip);
        }

        /// <summary>A stream read front to back only, as a streamed message body is.</summary>
        private sealed class ForwardOnlyStream : MemoryStream
        {
            public ForwardOnlyStream(byte[] bytes) : base(bytes)
            {
            }

            public override bool CanSeek
            {
                get { return false; }
            }

            /// <summary>
            /// Asking for the length throws, so the test fails if ProjectZip relies on Length
            /// instead of reading until the stream ends.
            /// </summary>
            public override long Length
            {
                get { throw new NotSupportedException(); }
            }
        }
    }
}
