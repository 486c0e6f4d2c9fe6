/*
 * COM-visible dual interface for reading variable names, expanding text and looking up values by
 * name; Dispose is an interface member so COM clients can call it.
 */
using System;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.VariablesAdapter
{
	
	/// <summary>
	/// Summary description for IVariableInterfaceAdapter.
	/// </summary>
	[ComVisible(true), Guid("00020001-BEF2-11CF-9EB0-00AA0017B76B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IVariableInterfaceAdapter
	{
		IVarNamesAdapter Names {get;}
		string Expand(string strText);
		string GaltarixValue(string name);
		string IndexValue(string name);
		string BatchValue(string name);
		void Dispose();
	}
}
