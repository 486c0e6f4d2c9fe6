/*
 * COM-visible dual interface exposing a read-only list of variable names through an integer
 * indexer, a Count and an enumerator.
 */
using System;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.VariablesAdapter
{
	/// <summary>
	/// Summary description for IVarNamesAdapter.
	/// </summary>
	[ComVisible(true), Guid("00020003-BEF2-11CF-9EB0-00AA0017B76B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IVarNamesAdapter
	{
		string this[int nIndex] {get;}

		int Count {get;}

		System.Collections.IEnumerator GetEnumerator();
	}
}
