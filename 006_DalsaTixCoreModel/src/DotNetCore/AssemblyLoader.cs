/*
 * Loads an assembly file by path, and MarshalByRefObject lets this be called across application
 * domains.
 */
using System;
using System.Reflection;

namespace DalsaTix.Core.Model.DotNetCore
{
	public class AssemblyLoader : MarshalByRefObject
	{
		public void LoadAssembly(string path)
		{
			Assembly.LoadFrom(path);
		}
	}
}
