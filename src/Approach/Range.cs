/*
 * Groups three Distance references, Start, Finish and Min, with no logic of its own, and provides
 * an editable list type of such groups. The properties store whatever reference they are given, so
 * a Distance changed elsewhere shows through here, and each one stays null until it is set. As in
 * Distance, a static flag lets only the first construction register an aggregated type description
 * provider for the type.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using DraleDex.Vectors;
using System.ComponentModel;
using DraleDex.Basis;

using DraleDex.LocalizableAttributes;

namespace DraleDex.Well.Path.Approach
{
	[ComVisible(true)]
	[PermissionSetAttribute(SecurityAction.Demand, Name="FullTrust")]
	public class Range : IRange
	{
		public Range()
		{
			// Only the first Range constructed registers the provider; later instances see the
			// flag already set.
			if (!_isProviderAdded)
			{
				_isProviderAdded = true;
				TypeDescriptor.AddProvider(new
					DraleDex.Basis.AggregatedTypeDescriptionProvider<Range>(),typeof(Range));
			}
		}
		private static bool _isProviderAdded;

		#region IRange Members

		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"RangeStartDescription")]
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"RangeStartDisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"RangeCategory")]
		public Distance Start
		{
			get { return _start; }
			set { _start = value; }
		}
		/// <summary>
		/// No initializer, so Start returns null until it is assigned.
		/// </summary>
		Distance _start;

		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"RangeFinishDescription")]
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"RangeFinishDisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"RangeCategory")]
		public Distance Finish
		{
			get { return _finish; }
			set { _finish = value; }
		}
		Distance _finish;

		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"RangeMinDescription")]
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"RangeMinDisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"RangeCategory")]
		public Distance Min
		{
			get { return _min; }
			set { _min = value; }
		}
		Distance _min;

		#endregion
	}

	/// <summary>
	/// Debugger windows show its Count and list the items through ListDebugView.
	/// </summary>
	[ComVisible(true)]
	[DebuggerDisplay("Count: {Count}")]
	[DebuggerTypeProxy (typeof (ListDebugView))]
	public class RangeCollection : 
		BLToolkit.EditableObjects.EditableList<Range>,
		IRanges
	{
	}
}
