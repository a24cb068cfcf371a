/*
 * Holds one measured separation made of two distance values and two path points, and lets it be
 * edited or typed as text in a property grid. The points live in readonly fields, and the Set
 * overloads fill them through Assign instead of swapping references, so a Distance keeps the same
 * two PathPoint objects for its lifetime. The first construction registers an aggregated type
 * description provider for the type, guarded by a static flag. DistanceConverter formats a
 * Distance as 20 culture-aware numbers and parses the same order back. It also lists the nested
 * properties and makes them read-only when the owning property is read-only. DistanceCollection is
 * an editable list of these objects.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using DraleDex.Vectors;
using System.ComponentModel;
using DraleDex.Basis;

using System.Reflection;
using DraleDex.LocalizableAttributes;
using System.Globalization;

namespace DraleDex.Well.Path.Approach
{
	/// <summary>
	/// Distance between two non parallel lines.
	/// </summary>
	[ComVisible(true)] 
	[PermissionSetAttribute(SecurityAction.Demand, Name="FullTrust")]
	[TypeConverter (typeof (DistanceConverter))]
	public class Distance : IDistance
	{
		/// <summary>
		/// Internal rather than private because Dist and DistA are get-only, and
		/// DistanceConverter.ConvertFrom writes these two fields directly while parsing.
		/// </summary>
		internal double _distance;
		internal double _distanceA;
		/// <summary>
		/// Readonly, so only the contents of these points change. References handed out by First
		/// and Second therefore stay valid across later calls to Set.
		/// </summary>
		readonly PathPoint _first = new PathPoint();
		readonly PathPoint _second = new PathPoint();

		public Distance()
		{
			// The flag is static, so only the first Distance constructed calls AddProvider; later
			// instances skip the call.
			if (!_isProviderAdded)
			{
				_isProviderAdded = true;
				TypeDescriptor.AddProvider(new
					DraleDex.Basis.AggregatedTypeDescriptionProvider<Distance>(),typeof(Distance));
			}
		}

		/// <summary>
		/// Copies both points and both values from src. A null src throws before anything changes,
		/// because the first access to src._first dereferences it.
		/// </summary>
		public void Set (Distance src)
		{
			_first.Assign(src._first);
			_second.Assign(src._second);
			_distance=src._distance;
			_distanceA=src._distanceA;
		}

		public void Set (PathPoint f, PathPoint s, double dist, double distA)
		{
			_first.Assign(f);
			_second.Assign(s);
			_distance=dist;
			_distanceA=distA;
		}
		#region IDistance Members

		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"DistanceDistanceDescription")]
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"DistanceDistanceDisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"DistanceCategory")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		public double Dist { get { return _distance; } }

		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"DistanceDistanceADescription")]
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"DistanceDistanceADisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"DistanceCategory")]
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		public double DistA { get { return _distanceA; } }

		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"DistanceFirstDescription")]
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"DistanceFirstDisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"DistanceCategory")]
		public PathPoint First { get { return _first; } }

		[DraleDex.LocalizableAttributes.LocalizableDescription(typeof(AttributeValues),"DistanceSecondDescription")]
		[DraleDex.LocalizableAttributes.LocalizableDisplayName(typeof(AttributeValues),"DistanceSecondDisplayName")]
		[DraleDex.LocalizableAttributes.LocalizableCategory(typeof(AttributeValues),"DistanceCategory")]
		public PathPoint Second { get { return _second; } }
		#endregion
		private static bool _isProviderAdded;
	}

	[DebuggerDisplay("Count: {Count}")]
	[DebuggerTypeProxy (typeof (ListDebugView))]
	[ComVisible(true)]
	public class DistanceCollection : 
		BLToolkit.EditableObjects.EditableList<Distance>,
		IDistances
	{
	}


	/// <summary>
	/// Lets a Distance be typed or shown as a single string and expanded into its sub-properties in
	/// a property grid.
	/// </summary>
	public class DistanceConverter : TypeConverter 
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// A string is split on ';' and space with empty entries dropped, so "1;2", "1 2" and "1;
		/// 2" give the same tokens. At least 20 tokens are needed: fewer throws
		/// IndexOutOfRangeException, and extra tokens are ignored. A non-string value goes to the
		/// base class.
		/// </summary>
		public override object ConvertFrom(   ITypeDescriptorContext context,
			CultureInfo culture, object value)
		{
			string sValue = value as string;
			if (sValue != null) 
			{
				// Get the numbers that make up the Position, and return it.
				string[] Items = sValue.Split(new Char[] { ';', ' ' },
					StringSplitOptions.RemoveEmptyEntries);

				Distance d = new Distance ();
				d._distance=double.Parse(Items[0].Trim(), culture);
				d._distanceA=double.Parse(Items[1].Trim(), culture);

				// Tokens 2–10 follow ConvertTo's order: depth, azimuth, zenith, X, Y, Z, ex, ey,
				// ez. Set takes them reordered as X, Y, Z (5, 6, 7), azimuth (3), zenith (4),
				// depth (2), then 8, 9, 10. The second point uses the same pattern shifted by 9.
				d.First.Set(
					double.Parse(Items[5].Trim(), culture),  //x
					double.Parse(Items[6].Trim(), culture),  //y
					double.Parse(Items[7].Trim(), culture),  //z
					double.Parse(Items[3].Trim(), culture),  //a
					double.Parse(Items[4].Trim(), culture),  //z
					double.Parse(Items[2].Trim(), culture),  //d
					double.Parse(Items[8].Trim(), culture),
					double.Parse(Items[9].Trim(), culture),
					double.Parse(Items[10].Trim(), culture)
					);
				
				d.Second.Set(
					double.Parse(Items[14].Trim(), culture),  //x
					double.Parse(Items[15].Trim(), culture),  //y
					double.Parse(Items[16].Trim(), culture),  //z
					double.Parse(Items[12].Trim(), culture),  //a
					double.Parse(Items[13].Trim(), culture),  //z
					double.Parse(Items[11].Trim(), culture),  //d
					double.Parse(Items[17].Trim(), culture),
					double.Parse(Items[18].Trim(), culture),
					double.Parse(Items[19].Trim(), culture)
					);

				return d;
			}
			return base.ConvertFrom(context, culture, value);

		}

		/// <summary>
		/// The value is cast to Distance, so any other object throws InvalidCastException. The 20
		/// values are written in exactly the order ConvertFrom reads them back: the two distances,
		/// then nine fields for each point.
		/// </summary>
		public override object ConvertTo(   ITypeDescriptorContext context,
			CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string)) 
			{
				Distance position = (Distance) value;
				string format = FloatFormatAttribute.GetFixedNumberFormat(culture, 20);
				return String.Format(culture,format,
					position._distance,position._distanceA, 
					position.First._depth, position.First._azimuth, position.First._zenith,	position.First.X,position.First.Y,position.First.Z,position.First._ex,position.First._ey,position.First._ez,
					position.Second._depth, position.Second._azimuth, position.Second._zenith,	position.Second.X,position.Second.Y,position.Second.Z,position.Second._ex,position.Second._ey,position.Second._ez
					);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Only when the property being expanded is itself read-only is each nested descriptor
		/// wrapped in a CustomPropertyDescriptor marked read-only. This stops the grid from editing
		/// the inner values through a read-only parent. Otherwise the descriptors are returned
		/// unchanged.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection pdc=TypeDescriptor.GetProperties(value, attributes);
			if ((context.PropertyDescriptor != null) && (context.PropertyDescriptor.IsReadOnly))
			{
				PropertyDescriptor[] pds = new PropertyDescriptor[pdc.Count];
				for(int i = 0; i < pdc.Count;i++)
				{
					PropertyDescriptor pd=pdc[i];
					CustomPropertyDescriptor cpd = new CustomPropertyDescriptor(pd);
					cpd.SetReadOnly(true);
					pds[i]=cpd;
				}
				pdc=new PropertyDescriptorCollection(pds);
			}
			return pdc;
		}

		/// <summary>
		/// Returning true makes the grid show a Distance as an expandable node whose children come
		/// from GetProperties.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
