/*
 * Converts PathPoint values to and from strings of nine numbers in the order depth, azimuth,
 * zenith, X, Y, Z, EX, EY, EZ. Any other source or target type is passed on to Vector3DConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using DraleDex.Geometry;
using DraleDex.LocalizableAttributes;
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	public class PathPointConverter : Vector3DConverter
	{
		public override object ConvertFrom( ITypeDescriptorContext context,
		                                    CultureInfo culture, object value )
		{
			var stringValue = value as string;
			if( stringValue != null )
			{
				// parse value in format {1}; {2}; {3}; {4}; {5}; {6}; {7}; {8}; {9}

				string[] array = stringValue.Split( new[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries );
				// The string is split on semicolons and spaces. Up to nine tokens are parsed with
				// the given culture; missing values stay 0 and extra tokens are ignored. Example:
				// "100; 45; 30" yields depth 100, azimuth 45 and zenith 30 at the origin.
				var vals = new Double[ 9 ];
				for( int i = 0; i < array.Length && i < 9; i++ ) vals[ i ] = Double.Parse( array[ i ].Trim(), culture );

				// format: {depth, fmt}; {Azimuth,fmt}; {Zenith,fmt}; ( {X,fmt}; {Y,fmt}; {Z,fmt}; {EX,fmt}; {EY,fmt}; {EZ,fmt} )
				return new PathPoint( vals[3], vals[4], vals[5], // x, y, z
				                      vals[1], vals[2], vals[0], // A, I, D
				                      vals[6], vals[7], vals[8] ); // EX, EY, EZ
			}

			return base.ConvertFrom( context, culture, value );
		}

		public override object ConvertTo( ITypeDescriptorContext context,
		                                  CultureInfo culture, object value, Type destinationType )
		{
			if( destinationType == typeof( string ) )
			{
				PathPoint p = (PathPoint)value;

				// A FloatFormatAttribute on the described property takes precedence. Otherwise a
				// fixed format for nine numbers is built for the culture, in the same order that
				// ConvertFrom reads.
				FloatFormatAttribute formatString = context != null ? (FloatFormatAttribute)context.PropertyDescriptor.Attributes[ typeof( FloatFormatAttribute ) ] : null;
				string format = ( formatString != null ) ? formatString.FloatFormat
				                                           : FloatFormatAttribute.GetFixedNumberFormat( culture, 9 );

				return string.Format( culture, format, p._depth, p._azimuth, p._zenith, p.X, p.Y, p.Z, p._ex, p._ey, p._ez );
			}

			return base.ConvertTo( context, culture, value, destinationType );
		}
	}
}
