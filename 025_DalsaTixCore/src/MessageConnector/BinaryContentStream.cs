using System;
using System.IO;
using System.Globalization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Worker.ConnectorService;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Capture;
using System.ServiceModel;
using System.Collections.Generic;
using DalsaTix.Common;
using DalsaTix.Core.Model;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.MessageConnector
{
	/// <summary>
	/// Provides stream for binary and streamed case of Capture Repository - reports interface.
	/// </summary>
	public class BinaryContentStream : Stream
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="service">Service object to communicate with the server.</param>
		/// <param name="messageConnectorPassword">Capture Message Connector password.</param>
		/// <param name="correlation">Threading variable to avoid collision.</param>
		/// <param name="attachmentSize">Document attachment Length.</param>
		public BinaryContentStream(tsl1Service service, string messageConnectorPassword, string correlation, long attachmentSize)
		{
			_service = service;
			_correlation = correlation;
			_position = 0;
			_attachmentSize = attachmentSize;
			_messageConnectorPassword = messageConnectorPassword;
		}

		/// <summary>
		/// A value indicating whether the current stream supports reading.
		/// </summary>
		public override bool CanRead
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// A value indicating whether the current stream supports seeking.
		/// </summary>
		public override bool CanSeek
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// A value indicating whether the current stream supports writing.
		/// </summary>
		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The length in bytes of the stream.
		/// </summary>
		public override long Length
		{
			get
			{
				return _attachmentSize;
			}
		}

		/// <summary>
		/// The current position within the stream.
		/// </summary>
		public override long Position
		{
			get
			{
				return _position;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
		/// </summary>
		public override void Flush()
		{
			//not supported
		}

		#region Read opeartion

		/// <summary>
		/// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
		/// </summary>
		/// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
		/// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
		/// <param name="count">The maximum number of bytes to be read from the current stream.</param>
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "BinaryContent", Justification = "Name in service")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "BinaryReference", Justification = "Name in service")]
		public override int Read(byte[] buffer, int offset, int count)
		{
			// Once the service has reported the end, or the previous request asked it to close the
			// reference, every later call returns 0, which callers read as end of stream.
			if (_doEndReached || (_binaryContent != null && _binaryContent.CloseReferenceAfterRead == (int)DataBoolean.True))
			{
				return 0;
			}

			// A new request is built on every call and kept in the field, so Dispose can see
			// whether the last request already asked for the reference to be closed.
			_binaryContent = new ReadBinaryContent();
			_binaryContent.Correlation = _correlation;
			_binaryContent.Length = count.ToString(CultureInfo.InvariantCulture);
			// The requested position is the stream position, so it depends only on how far the
			// stream has been read.
			_binaryContent.Position = _position.ToString(CultureInfo.InvariantCulture);

			// Example: with a size of 1000, a position of 900, an offset of 0 and a count of 100,
			// this read reaches 1000 and asks the service to close the reference after it.
			if (_position + count >= _attachmentSize)
			{
				_binaryContent.CloseReferenceAfterRead = (int)DataBoolean.True;
			}

			// The credentials are set again before each call and name the operation, with the
			// password added only when one was given.
			if (!string.IsNullOrEmpty(_messageConnectorPassword))
			{
				_service.credentials = GaltarixLicensing.GetLicenseElement("ReadBinaryContent", "process", _messageConnectorPassword);
			}
			else
			{
				_service.credentials = GaltarixLicensing.GetLicenseElement("ReadBinaryContent");
			}

			ReadBinaryContentResponse binaryContentPart = _service.ReadBinaryContent(_binaryContent);
			// A missing response or a missing part is treated as an error, not as end of stream.
			if (binaryContentPart == null || binaryContentPart.BinaryContentPart == null)
			{
				throw new DalsaTix.Common.ErrorHandling.SystemException("Empty or null BinaryContent returned in case of BinaryReference");
			}

			// The part is copied into the buffer at the given offset, and CopyTo
			// throws if the part does not fit in the buffer.
			binaryContentPart.BinaryContentPart.CopyTo(buffer, offset);

			// The position moves by the number of bytes returned.
			_position += binaryContentPart.BinaryContentPart.Length;

			_doEndReached = binaryContentPart.EndReached;

			// The count returned is the length of the part the service sent, which may differ from
			// the count that was requested.
			return binaryContentPart.BinaryContentPart.Length;
		}
		#endregion

		#region NotImplemented operations

		/// <summary>
		/// Sets the position within the current stream.
		/// </summary>
		/// <param name="offset">A byte offset relative to the origin parameter.</param>
		/// <param name="origin">A value of type System.IO.SeekOrigin indicating the reference point used to obtain the new position.</param>
		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Sets the length of the current stream.
		/// </summary>
		/// <param name="value">The desired length of the current stream in bytes.</param>
		public override void SetLength(long value)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Writes a sequence of bytes to the current stream.
		/// </summary>
		/// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
		/// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
		/// <param name="count">The number of bytes to be written to the current stream.</param>
		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotImplementedException();
		}

		#endregion

		/// <summary>
		/// Releases the unmanaged resources used by the Stream and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources. </param>
		protected override void Dispose(bool disposing)
		{
			// Guards against a second dispose making a second close call to the service.
			if (_disposed)
			{
				return;
			}

			// The reference is closed explicitly unless the last request had already asked the
			// service to close the reference.
			if (disposing && (_binaryContent == null || _binaryContent.CloseReferenceAfterRead == (int)DataBoolean.False))
			{
				CloseBinaryReference closeBinaryReference = new CloseBinaryReference();
				closeBinaryReference.Correlation = _correlation;

				if (!string.IsNullOrEmpty(_messageConnectorPassword))
				{
					_service.credentials = GaltarixLicensing.GetLicenseElement("CloseBinaryReference", "process", _messageConnectorPassword);
				}
				else
				{
					_service.credentials = GaltarixLicensing.GetLicenseElement("CloseBinaryReference");
				}

				_service.CloseBinaryReference(closeBinaryReference);
			}

			base.Dispose(disposing);

			_disposed = true;
		}

		private bool _disposed = false;
		private tsl1Service _service;
		private string _correlation;
		private long _position;
		private long _attachmentSize;
		private ReadBinaryContent _binaryContent;
		private bool _doEndReached;
		private string _messageConnectorPassword;
	}
}
