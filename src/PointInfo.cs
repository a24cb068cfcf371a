/*
 * Adds three curvature rates and a displacement to a path point, and converts that point to and
 * from a thirteen-number text form. PointInfo keeps coordinates, angles, depth and ellipsoid
 * values through PathPoint, and its own Set, Assign and equality checks also handle the four added
 * fields. PointInfoConverter reads and writes the fields in one fixed order: depth, azimuth,
 * zenith, X, Y, Z, the three ellipsoid values, rate, azimuth rate, zenith rate, displacement.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using BLToolkit.EditableObjects;
using DraleDex.Basis;
using DraleDex.LocalizableAttributes;
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	/// <summary>
	/// A path point plus the rates and displacement at it. The debugger display and the text
	/// converter both list depth and angles ahead of the coordinates.
	/// </summary>
	[TypeConverter(typeof(PointInfoConverter))]
	[DebuggerDisplay("{Depth}; {Zenith}; {Azimuth}; {Rate}; {AzimuthRate}; {ZenithRate}; {X}; {Y}; {Z}")]
	[ComVisible(true)]
	public class PointInfo : PathPoint, IPointInfo
	{
		// Methods
		public PointInfo()
		{ }

		/// <summary>
		/// Copies only the PathPoint part, so the rates and displacement stay at zero.
		/// </summary>
		public PointInfo(PathPoint pp)
		{
			base.Assign(pp);
		}
		
		/// <summary>
		/// Copies the base values and all four added fields through Assign.
		/// </summary>
		public PointInfo(PointInfo pi)
		{
			this.Assign(pi);
		}
		
		public PointInfo(double x, double y, double z, double azimuth, double zenith, double depth)
		{
			// Order is x, y, z, azimuth, zenith, depth; the ellipsoid values and rates stay zero.
			double[] values = new double[] { x, y, z, azimuth, zenith, depth };
			this.Set(values);
		}

		/// <summary>
		/// Ellipsoid values and displacement are passed as zero.
		/// </summary>
		public PointInfo(double x, double y, double z, double azimuth, double zenith, double depth, double rate, double azimuthRate, double zenithRate)
		{
			this.Set(x, y, z, azimuth, zenith, depth, 0, 0, 0, rate, azimuthRate, zenithRate, 0);
		}

		public PointInfo(double x, double y, double z, double azimuth, double zenith, double depth, double ex, double ey, double ez, double rate, double azimuthRate, double zenithRate, double offset)
		{
			this.Set(x, y, z, azimuth, zenith, depth, ex, ey, ez, rate, azimuthRate, zenithRate, offset);
		}

		/// <summary>
		/// Base values go through PathPoint.Set, then the four added fields are stored as given,
		/// with no range checks.
		/// </summary>
		public void Set(double x, double y, double z, double azimuth, double zenith, double depth, double ex, double ey, double ez, double rate, double azimuthRate, double zenithRate, double offset)
		{
			base.Set(x, y, z, azimuth, zenith, depth, ex, ey, ez);
			this._rate = rate;
			this._rateAzim = azimuthRate;
			this._rateZen = zenithRate;
			this._displacement = offset;
		}
		
		/// <summary>
		/// Takes up to thirteen values in the order of the thirteen-argument Set. Missing trailing
		/// values become 0.0 and any past the thirteenth are ignored. For example, Set(1, 2) gives
		/// x = 1, y = 2 and zero everywhere else, and an empty array zeros every field.
		/// </summary>
		public void Set(params double[] values)
		{
			int count = values.Length;
			this.Set((count > 0) ? values[0] : 0.0, (count > 1) ? values[1] : 0.0, (count > 2) ? values[2] : 0.0, (count > 3) ? values[3] : 0.0, (count > 4) ? values[4] : 0.0, (count > 5) ? values[5] : 0.0, (count > 6) ? values[6] : 0.0, (count > 7) ? values[7] : 0.0, (count > 8) ? values[8] : 0.0, (count > 9) ? values[9] : 0.0, (count > 10) ? values[10] : 0.0, (count > 11) ? values[11] : 0.0, (count > 12) ? values[12] : 0.0);
		}

		/// <summary>
		/// Copies the base values through PathPoint.Assign, then the four added fields read
		/// directly from pi.
		/// </summary>
		public void Assign(PointInfo pi)
		{
			base.Assign(pi);
			this._rate = pi._rate;
			this._rateAzim = pi._rateAzim;
			this._rateZen = pi._rateZen;
			this._displacement = pi._displacement;
		}

		/// <summary>
		/// Tolerant equality with a fixed bound of 1E-10, used for the base comparison as well.
		/// Null or a non-PointInfo argument gives false. For example, rates of 0.5 and 0.5 + 5E-11
		/// compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			PointInfo p = obj as PointInfo;
			if (p == null) return false;

			return base.Equals(p, 1E-10)
				   && Math.Abs(this._rate - p._rate) < 1E-10
				   && Math.Abs(this._rateAzim - p._rateAzim) < 1E-10
				   && Math.Abs(this._rateZen - p._rateZen) < 1E-10
				   && Math.Abs(this._displacement - p._displacement) < 1E-10;
		}

		/// <summary>
		/// Same check with a caller-chosen bound. The test is strictly less-than, so a precision of
		/// zero makes every pair unequal.
		/// </summary>
		public bool Equals(PointInfo p, double precision)
		{
			if (p == null) return false;

			return base.Equals(p, precision)
				   && Math.Abs(this._rate - p._rate) < precision
				   && Math.Abs(this._rateAzim - p._rateAzim) < precision
				   && Math.Abs(this._rateZen - p._rateZen) < precision
				   && Math.Abs(this._displacement - p._displacement) < precision;
		}

		/// <summary>
		/// Each added field is truncated toward zero before the XOR, so only its integer part
		/// counts: a rate of 2.7 contributes 2, and -0.9 contributes 0.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode() ^ (int)this._rate ^ (int)this._rateAzim ^ (int)this._rateZen ^ (int)this._displacement;
		}

		// Properties
		[LocalizableDescription(typeof(AttributeValues), "PointInfo_rate_Description"), LocalizableDisplayName(typeof(AttributeValues), "PointInfo_rate_DisplayName"), LocalizableCategory(typeof(AttributeValues), "PointInfo_Category"), TypeConverter(typeof(FormattedFloatConverter))]
		public double Rate
		{
			get { return this._rate; }
			set { this._rate = value; }
		}
		
		[LocalizableDisplayName(typeof(AttributeValues), "PointInfo_rateAzim_DisplayName"), LocalizableDescription(typeof(AttributeValues), "PointInfo_rateAzim_Description"), LocalizableCategory(typeof(AttributeValues), "PointInfo_Category"), TypeConverter(typeof(FormattedFloatConverter))]
		public double AzimuthRate
		{
			get { return this._rateAzim; }
			set { this._rateAzim = value; }
		}

		[LocalizableDisplayName(typeof(AttributeValues), "PointInfo_rateZen_DisplayName"), LocalizableCategory(typeof(AttributeValues), "PointInfo_Category"), LocalizableDescription(typeof(AttributeValues), "PointInfo_rateZen_Description"), TypeConverter(typeof(FormattedFloatConverter))]
		public double ZenithRate
		{
			get { return this._rateZen; }
			set { this._rateZen = value; }
		}
		
		[TypeConverter(typeof(FormattedFloatConverter)), LocalizableCategory(typeof(AttributeValues), "PointInfo_Category")]
		public double Displacement
		{
			get { return this._displacement; }
			set { this._displacement = value; }
		}

		// Fields
		[XmlAttribute("Rate")]
		private double _rate;
		/// <summary>
		/// These fields serialize as XML attributes named after the properties, not the fields.
		/// </summary>
		[XmlAttribute("AzimuthRate")]
		private double _rateAzim;
		[XmlAttribute("ZenithRate")]
		private double _rateZen;
		[XmlAttribute("Displacement")]
		private double _displacement;

		/// <summary>
		/// Explicit interface member that hands off to PathPoint.Negate; this method does not touch
		/// the rates or displacement itself.
		/// </summary>
		void IPointInfo.Negate()
		{
			base.Negate();
		}
	}

	/// <summary>
	/// Text conversion for PointInfo in the thirteen-field order. Other source and destination
	/// types fall through to PathPointConverter.
	/// </summary>
	public class PointInfoConverter : PathPointConverter
	{
		// Methods
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string t = value as string;
			if (t != null)
			{
				// Both ';' and spaces separate fields, and empty pieces are dropped. For example,
				// "100; 5 20" yields depth 100, azimuth 5 and zenith 20, with the rest left at
				// zero.
				string[] sa = t.Split(new char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
				double[] ar = new double[13];
				for (int i = 0; (i < sa.Length) && (i < 13); i++)
					ar[i] = double.Parse(sa[i].Trim(), culture);

				// Reorders from text order (depth, azimuth, zenith, X, Y, Z, ...) to constructor
				// order (X, Y, Z, azimuth, zenith, depth, ...).
				return new PointInfo(ar[3], ar[4], ar[5], ar[1], ar[2], ar[0], ar[6], ar[7], ar[8], ar[9], ar[10], ar[11], ar[12]);
			}
			
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// A value that is not a PointInfo throws InvalidCastException here.
				PointInfo pi = (PointInfo)value;

				// A FloatFormatAttribute on the bound property overrides the default thirteen-field
				// fixed format.
				FloatFormatAttribute a = (context != null) ? (FloatFormatAttribute)context.PropertyDescriptor.Attributes[typeof(FloatFormatAttribute)] : null;
				string fmt = (a != null) ? a.FloatFormat : FloatFormatAttribute.GetFixedNumberFormat(culture, 13);

				// Writes the thirteen fields that ConvertFrom reads, displacement last.
				return string.Format(culture, fmt, pi.Depth, pi.Azimuth, pi.Zenith, pi.X, pi.Y, pi.Z, pi.EX, pi.EY, pi.EZ, pi.Rate, pi.AzimuthRate, pi.ZenithRate, pi.Displacement);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
