using System.Diagnostics;
using System.Runtime.InteropServices;

using DraleDex.Basis;

using BLToolkit.EditableObjects;

namespace DraleDex.Well.Path
{
	/// <summary>
	/// Editable list of well paths exposed to COM. It adds nothing to EditableList.
	/// </summary>
	[ComVisible( true )]
	[DebuggerDisplay( "Count: {Count}" )]
	[DebuggerTypeProxy( typeof( ListDebugView ) )]
	public class PathCollection : EditableList<WellPath>, IPaths
	{
	}
}
