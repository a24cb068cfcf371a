/*
 * EditableList of PathPoint exposed through IPathPoints, adding no members of its own; marked
 * serializable and COM-visible.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

using DraleDex.Basis;

using BLToolkit.EditableObjects;

namespace DraleDex.Well.Path
{
	[ComVisible( true )]
	[Serializable]
	[DebuggerDisplay( "Count: {Count}" )]
	[DebuggerTypeProxy( typeof( ListDebugView ) )]
	public class PathPointCollection : EditableList<PathPoint>, IPathPoints
	{
	}
}
