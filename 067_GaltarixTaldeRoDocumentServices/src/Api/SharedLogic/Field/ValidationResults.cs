/*
 * Pairs the binary stream and text of stored field validation results.
 */
using System.IO;

namespace Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Field
{
	internal class ValidationResults
	{
		public Stream BinaryResults
		{
			get;
			set;
		}
		public string TextResults
		{
			get;
			set;
		}
	}
}
