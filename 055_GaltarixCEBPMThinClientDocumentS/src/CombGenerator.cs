using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common
{
	/// <summary>
	/// COMB identifiers: a random Guid whose last six bytes are the current UTC time in
	/// milliseconds, so identifiers made one after another sort together.
	/// </summary>
	public static class CombGenerator
	{
		/// <summary>
		/// A new COMB identifier as 32 upper-case hex digits, after the given prefix.
		/// </summary>
		public static string GenerateCombString(string prefix)
		{
			byte[] bytes = Guid.NewGuid().ToByteArray();
			byte[] time = BitConverter.GetBytes(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond);
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(time);
			}

			Array.Copy(time, 2, bytes, 10, 6);
			return (prefix ?? string.Empty) + new Guid(bytes).ToString("N").ToUpperInvariant();
		}
	}
}
