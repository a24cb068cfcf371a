using System.Diagnostics;
using System.Runtime.InteropServices;

using DraleDex.Basis;

using BLToolkit.EditableObjects;

namespace DraleDex.Well.Path
{
	/// <summary>
	/// Editable list of the sections of a well path, in path order. It adds nothing to
	/// EditableList.
	/// </summary>
	[ComVisible( true )]
	[DebuggerDisplay( "Count: {Count}" )]
	[DebuggerTypeProxy( typeof( ListDebugView ) )]
	public class SectionCollection : EditableList<Section>, ISections
	{
	}
}
