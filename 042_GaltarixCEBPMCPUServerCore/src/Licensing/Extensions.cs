/*
 * Throws CPUServerException unless the given assembly has the same public key and the same public
 * key token as the assembly that defines this extension. The method returns nothing and reports a
 * mismatch only by throwing.
 */
using System;
using System.Linq;
using System.Reflection;
using Galtarix.CEBPM.CPUServer.Common;

namespace Galtarix.CEBPM.CPUServer.Core.Licensing
{
	public static class Extensions
	{
		public static void IsGaltarixAssembly (this Assembly assembly)
		{
			var callingAssemblyName = assembly.GetName();
			var agilityPublicKey = callingAssemblyName.GetPublicKey();
			var agilityPublicKeyToken = callingAssemblyName.GetPublicKeyToken();
			var sourceAssemblyName = typeof(Extensions).Assembly.GetName();
			var sourcePublicKey = sourceAssemblyName.GetPublicKey();
			var sourcePublicKeyToken = sourceAssemblyName.GetPublicKeyToken();

			if (!agilityPublicKey.SequenceEqual(sourcePublicKey) || !agilityPublicKeyToken.SequenceEqual(sourcePublicKeyToken))
				throw new CPUServerException("Unauthorized use.");
		}
	}
}
