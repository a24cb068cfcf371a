/*
 * Represents a path point: a 3D position inherited from Vector3D, plus azimuth, zenith, depth and
 * three radii EX, EY, EZ of an axis-aligned ellipsoid centred on that position. Equality compares
 * every field within a tolerance. CalcDistance estimates the gap between two such ellipsoids by
 * projecting a point alternately onto each surface through FindSquaredDistance. The Interpolate
 * overloads place a point on an arc built by the shared Arc3DCore, which leaves leftSide along its
 * own direction and reaches rightSide; the radii are interpolated linearly.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using DraleDex.Geometry;
using DraleDex.LocalizableAttributes;
using DraleDex.Vectors;

using DraleDex.Well.Path.Properties;

namespace DraleDex.Well.Path
{
	[TypeConverter( typeof( PathPointConverter ) )]
	[ComVisible( true )]
	[DebuggerDisplay( "{Depth}; {Zenith}; {Azimuth}; p:( {X}; {Y}; {Z} )" )]
	public class PathPoint : Vector3D, IPathPoint
	{
		/// <summary>
		/// Tolerance used by Equals, == and !=, and by GetRadius to treat a horizontal length as
		/// zero.
		/// </summary>
		private const double Sys3DErr = 1e-10;

		/// <summary>
		/// One instance is shared by every PathPoint. Each Interpolate call reinitialises it with
		/// Init before reading its angle, radius, point or derivative.
		/// </summary>
		private static Arc3DCore _arc = new Arc3DCore();

		/// <summary>
		/// These fields are internal so that PathPointConverter and the Interpolate overloads can
		/// read them directly, without going through the property setters.
		/// </summary>
		[XmlAttribute( "Azimuth" )]
		internal double _azimuth = 0.0;

		[XmlAttribute( "Zenith" )]
		internal double _zenith = 0.0;

		[XmlAttribute( "Depth" )]
		internal double _depth = 0.0;

		[XmlAttribute( "EX" )]
		internal double _ex = 0.0;

		[XmlAttribute( "EY" )]
		internal double _ey = 0.0;

		[XmlAttribute( "EZ" )]
		internal double _ez = 0.0;

		public PathPoint() {}

		public PathPoint( PathPoint v ) :
			base( v )
		{
			_azimuth = v._azimuth;
			_zenith = v._zenith;
			_depth = v._depth;
			_ex = v._ex;
			_ey = v._ey;
			_ez = v._ez;
		}

		/// <summary>
		/// The radii stay at zero, so FindSquaredDistance treats this point as a bare centre.
		/// </summary>
		public PathPoint( double x, double y, double z, double azimuth, double zenith, double depth ) :
			base( x, y, z )
		{
			_azimuth = azimuth;
			_zenith = zenith;
			_depth = depth;
		}

		public PathPoint( double x, double y, double z, double azimuth, double zenith, double depth, double ex, double ey, double ez ) :
			base( x, y, z )
		{
			_azimuth = azimuth;
			_zenith = zenith;
			_depth = depth;
			_ex = ex;
			_ey = ey;
			_ez = ez;
		}

		/// <summary>
		/// Copies this class's fields first, then hands the coordinates to Vector3D.Assign.
		/// </summary>
		public void Assign( PathPoint v )
		{
			_azimuth = v._azimuth;
			_zenith = v._zenith;
			_depth = v._depth;
			_ex = v._ex;
			_ey = v._ey;
			_ez = v._ez;
			base.Assign( v );
		}

		/// <summary>
		/// Writes the fields directly, so the OnPropertyChanged calls in the property setters are
		/// not raised for them.
		/// </summary>
		public void Set( double x, double y, double z, double azimuth, double zenith, double depth )
		{
			_azimuth = azimuth;
			_zenith = zenith;
			_depth = depth;
			base.Set( x, y, z );
		}

		public void Set( double x, double y, double z, double azimuth, double zenith, double depth, double ex, double ey, double ez )
		{
			_azimuth = azimuth;
			_zenith = zenith;
			_depth = depth;
			_ex = ex;
			_ey = ey;
			_ez = ez;
			base.Set( x, y, z );
		}

		/// <summary>
		/// Scales each radius by the matching component of v and returns the length of the result.
		/// v should be a unit vector: its Z serves as the cosine to the vertical and must lie
		/// within -1..1 for the square root. Example: v = (1, 0, 0) gives side2 = 1 and returns EX;
		/// a vertical v returns EZ.
		/// </summary>
		public double GetRadius( Vector3D v )
		{
			double len = v.Length2D;
			if( Math.Abs( len ) > Sys3DErr )
			{
				double xN = v.X / len;
				double yN = v.Y / len;
				double zN = v.Z;
				double side2 = Math.Sqrt( 1.0f - zN * zN );
				return Vector3D.CalcLength( _ex * side2 * xN, _ey * side2 * yN, _ez * zN );
			}
			else
			{
				return _ez;
			}
		}

		/// <summary>
		/// Sets n to the normalised gradient of this ellipsoid's equation at p, which is normal to
		/// the scaled ellipsoid passing through p.
		/// </summary>
		public void GetNorm( Vector3D p, Vector3D n )
		{
			n.Set( 2.0f * ( p.X - X ) / ( _ex * _ex ),
			       2.0f * ( p.Y - Y ) / ( _ey * _ey ),
			       2.0f * ( p.Z - Z ) / ( _ez * _ez ) );
			n.Normalize();
		}

		/// <summary>
		/// Explicit implementation that exposes the base Negate through IPathPoint.
		/// </summary>
		void IPathPoint.Negate()
		{
			base.Negate();
		}

		#region --- Equals ---

		/// <summary>
		/// Null and objects of other types compare unequal. Otherwise the base coordinates and each
		/// own field must agree within Sys3DErr.
		/// </summary>
		public override bool Equals( object obj )
		{
			PathPoint p = obj as PathPoint;
			if( p == null )
			{
				return false;
			}
			else
			{
				return ( ( base.Equals( p ) ) &&
				         ( Math.Abs( _azimuth - p._azimuth ) < Sys3DErr ) &&
				         ( Math.Abs( _zenith - p._zenith ) < Sys3DErr ) &&
				         ( Math.Abs( _depth - p._depth ) < Sys3DErr ) &&
				         ( Math.Abs( _ex - p._ex ) < Sys3DErr ) &&
				         ( Math.Abs( _ey - p._ey ) < Sys3DErr ) &&
				         ( Math.Abs( _ez - p._ez ) < Sys3DErr ) );
			}
		}

		/// <summary>
		/// Same test as Equals(object), but with a tolerance chosen by the caller that is also
		/// passed to the base comparison.
		/// </summary>
		public bool Equals( PathPoint p, double precision )
		{
			if( p == null )
			{
				return false;
			}
			else
			{
				return ( ( base.Equals( p, precision ) ) &&
				         ( Math.Abs( _azimuth - p._azimuth ) < precision ) &&
				         ( Math.Abs( _zenith - p._zenith ) < precision ) &&
				         ( Math.Abs( _depth - p._depth ) < precision ) &&
				         ( Math.Abs( _ex - p._ex ) < precision ) &&
				         ( Math.Abs( _ey - p._ey ) < precision ) &&
				         ( Math.Abs( _ez - p._ez ) < precision ) );
			}
		}

		public static bool Equals( PathPoint left, PathPoint right, double precision )
		{
			if( ( left == null ) || ( right == null ) )
			{
				return false;
			}
			else
			{
				return ( ( Vector3D.Equals( left, right, precision ) ) &&
				         ( Math.Abs( right._azimuth - left._azimuth ) < precision ) &&
				         ( Math.Abs( right._zenith - left._zenith ) < precision ) &&
				         ( Math.Abs( right._depth - left._depth ) < precision ) &&
				         ( Math.Abs( right._ex - left._ex ) < precision ) &&
				         ( Math.Abs( right._ey - left._ey ) < precision ) &&
				         ( Math.Abs( right._ez - left._ez ) < precision ) );
			}
		}

		/// <summary>
		/// Each own field is truncated to int before the XOR, so values that differ only in their
		/// fractional part hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode() ^ ( (int)_zenith ) ^ ( (int)_azimuth ) ^ ( (int)_depth ) ^ ( (int)_ex ) ^ ( (int)_ey ) ^ ( (int)_ez );
		}

		#endregion --- Equals ---

		#region --- ToString ---

		/// <summary>
		/// A FloatFormatAttribute attached to this type supplies a composite format. Its
		/// placeholders 0..8 receive depth, zenith, azimuth, X, Y, Z, EX, EY, EZ in that order.
		/// </summary>
		public override string ToString()
		{
			var formatString = (FloatFormatAttribute)TypeDescriptor.GetAttributes( this )[ typeof( FloatFormatAttribute ) ];
			if( ( formatString != null ) && ( !string.IsNullOrEmpty( formatString.FloatFormat ) ) )
			{
				return string.Format( CultureInfo.CurrentCulture, formatString.FloatFormat, Depth, Zenith, Azimuth,
				                      X, Y, Z, _ex, _ey, _ez );
			}
			else
			{
				return string.Format( CultureInfo.CurrentCulture, "{0}; {1}; {2}; {3}; {4}; {5}; {6}; {7}; {8}",
				                      Depth, Zenith, Azimuth,
				                      X, Y, Z, _ex, _ey, _ez );
			}
		}

		#endregion --- ToString ---

		#region --- Static Properties ---

		/// <summary>
		/// Returns a new instance on each access, so callers may change it.
		/// </summary>
		public static PathPoint Zero { get { return new PathPoint(); } }

		#endregion --- Static Properties ---

		#region --- Operators ---

		/// <summary>
		/// The casts route the coordinates through the Vector3D operator; each remaining field must
		/// agree within Sys3DErr.
		/// </summary>
		public static bool operator ==( PathPoint leftSide, PathPoint rightSide )
		{
			if( ReferenceEquals( leftSide, rightSide ) ) return true; // if both pointers are the same, then we assume that these objects are equal
			if( ReferenceEquals( leftSide, null ) || ReferenceEquals( null, rightSide ) ) return false; // if one of the objects is null (and not both), then these objects are not equal
			return ( ( (Vector3D)leftSide == (Vector3D)rightSide ) &&
			         ( Math.Abs( leftSide._azimuth - rightSide._azimuth ) < Sys3DErr ) &&
			         ( Math.Abs( leftSide._zenith - rightSide._zenith ) < Sys3DErr ) &&
			         ( Math.Abs( leftSide._depth - rightSide._depth ) < Sys3DErr ) &&
			         ( Math.Abs( leftSide._ex - rightSide._ex ) < Sys3DErr ) &&
			         ( Math.Abs( leftSide._ey - rightSide._ey ) < Sys3DErr ) &&
			         ( Math.Abs( leftSide._ez - rightSide._ez ) < Sys3DErr ) );
		}

		public static bool operator !=( PathPoint leftSide, PathPoint rightSide )
		{
			if( ReferenceEquals( leftSide, rightSide ) ) return false; // if both pointers are the same, then we assume that these objects are equal
			if( ReferenceEquals( leftSide, null ) || ReferenceEquals( null, rightSide ) ) return true; // if one of the objects is null (and not both), then these objects are not equal
			return ( ( (Vector3D)leftSide != (Vector3D)rightSide ) ||
			         ( Math.Abs( leftSide._azimuth - rightSide._azimuth ) > Sys3DErr ) ||
			         ( Math.Abs( leftSide._zenith - rightSide._zenith ) > Sys3DErr ) ||
			         ( Math.Abs( leftSide._depth - rightSide._depth ) > Sys3DErr ) ||
			         ( Math.Abs( leftSide._ex - rightSide._ex ) > Sys3DErr ) ||
			         ( Math.Abs( leftSide._ey - rightSide._ey ) > Sys3DErr ) ||
			         ( Math.Abs( leftSide._ez - rightSide._ez ) > Sys3DErr ) );
		}

		#endregion --- Operators ---

		[TypeConverter( typeof( FormattedFloatConverter ) )]
		[LocalizableDisplayName( typeof( AttributeValues ), "PathPoint_azim_DisplayName" )]
		[LocalizableDescription( typeof( AttributeValues ), "PathPoint_azim_Description" )]
		[LocalizableCategory( typeof( AttributeValues ), "PathPoint_Category" )]
		public double Azimuth
		{
			get { return _azimuth; }
			set
			{
				// Uses an exact comparison, so a change event fires only when the stored value
				// actually changes; the other setters follow the same rule.
				if( _azimuth != value )
				{
					_azimuth = value;
					OnPropertyChanged( "Azimuth" );
				}
			}
		}

		[TypeConverter( typeof( FormattedFloatConverter ) )]
		[LocalizableDisplayName( typeof( AttributeValues ), "PathPoint_zenith_DisplayName" )]
		[LocalizableDescription( typeof( AttributeValues ), "PathPoint_zenith_Description" )]
		[LocalizableCategory( typeof( AttributeValues ), "PathPoint_Category" )]
		public double Zenith
		{
			get { return _zenith; }
			set
			{
				if( _zenith != value )
				{
					_zenith = value;
					OnPropertyChanged( "Zenith" );
				}
			}
		}

		[TypeConverter( typeof( FormattedFloatConverter ) )]
		[LocalizableDisplayName( typeof( AttributeValues ), "PathPoint_depth_DisplayName" )]
		[LocalizableDescription( typeof( AttributeValues ), "PathPoint_depth_Description" )]
		[LocalizableCategory( typeof( AttributeValues ), "PathPoint_Category" )]
		public double Depth
		{
			get { return _depth; }
			set
			{
				if( _depth != value )
				{
					_depth = value;
					OnPropertyChanged( "Depth" );
				}
			}
		}

		[TypeConverter( typeof( FormattedFloatConverter ) )]
		[LocalizableDisplayName( typeof( AttributeValues ), "PathPoint_ex_DisplayName" )]
		[LocalizableDescription( typeof( AttributeValues ), "PathPoint_ex_Description" )]
		[LocalizableCategory( typeof( AttributeValues ), "PathPoint_Category" )]
		public double EX
		{
			get { return _ex; }
			set
			{
				if( _ex != value )
				{
					_ex = value;
					OnPropertyChanged( "EX" );
				}
			}
		}

		[TypeConverter( typeof( FormattedFloatConverter ) )]
		[LocalizableDisplayName( typeof( AttributeValues ), "PathPoint_ey_DisplayName" )]
		[LocalizableDescription( typeof( AttributeValues ), "PathPoint_ey_Description" )]
		[LocalizableCategory( typeof( AttributeValues ), "PathPoint_Category" )]
		public double EY
		{
			get { return _ey; }
			set
			{
				if( _ey != value )
				{
					_ey = value;
					OnPropertyChanged( "EY" );
				}
			}
		}

		[TypeConverter( typeof( FormattedFloatConverter ) )]
		[LocalizableDisplayName( typeof( AttributeValues ), "PathPoint_ez_DisplayName" )]
		[LocalizableDescription( typeof( AttributeValues ), "PathPoint_ez_Description" )]
		[LocalizableCategory( typeof( AttributeValues ), "PathPoint_Category" )]
		public double EZ
		{
			get { return _ez; }
			set
			{
				if( _ez != value )
				{
					_ez = value;
					OnPropertyChanged( "EZ" );
				}
			}
		}

		#region --- Calculate Distance ---

		/// <summary>
		/// Estimates the distance between the ellipsoids of p1 and p2 by alternating projections
		/// that start from their midpoint. Each pass projects middlePoint onto p2's surface into
		/// closestPoint, then projects that point onto p1's surface back into middlePoint, so the
		/// two variables swap roles as inputs and outputs.
		/// </summary>
		public static double CalcDistance( PathPoint p1, PathPoint p2 )
		{
			// calculate point in the middle of p1 and p2

			var middlePoint = new Vector3D( p1 );
			middlePoint.Add( p2 );
			middlePoint.Multiply( 0.5d );

			var closestPoint = new Vector3D( middlePoint );

			// on first step we're using middle point

			var counter = 0;

			double r2, r1;

			// Stops once the two squared distances agree within 1e-5, or after 1000 passes; the
			// result is the square root of the last r1.
			do
			{
				r2 = p2.FindSquaredDistance( middlePoint, closestPoint );   // 1. Get distance between p2 and middle point
				r1 = p1.FindSquaredDistance( closestPoint, middlePoint ); // 2. Get distance between p1 and the nearest point to middle point on ellipsoid of p2

				// repeat with new point
				if( ( ++counter ) > 1000 )
				{
					break;
				}
			}
			while( Math.Abs( r1 - r2 ) > 0.00001d );

			return Math.Sqrt( r1 );
		}

		/// <summary>
		/// Returns the squared distance from p to the surface of this point's ellipsoid and, when
		/// closest is not null, writes the nearest surface point into it. It searches for the
		/// parameter t at which, on each axis, c = r² d / (t + r²) lies on the surface.
		/// </summary>
		private double FindSquaredDistance( Vector3D p, Vector3D closest )
		{
			double dx = p.X - X;
			double dy = p.Y - Y;
			double dz = p.Z - Z;

			// With all radii zero the ellipsoid collapses to its centre; a point at the centre is
			// its own nearest point, also when a radius is zero.
			if( ( _ex == 0.0 && _ey == 0.0 && _ez == 0.0 ) || ( dx == 0.0 && dy == 0.0 && dz == 0.0 ) )
			{
				if( closest != null ) closest.Set( X, Y, Z );
				return dx * dx + dy * dy + dz * dz;
			}

			double ex2 = _ex * _ex;
			double ey2 = _ey * _ey;
			double ez2 = _ez * _ez;
			double dx2 = dx * dx;
			double dy2 = dy * dy;
			double dz2 = dz * dz;
			double wx = ex2 * dx2;
			double wy = ey2 * dy2;
			double wz = ez2 * dz2;

			// initial guess of the Lagrange parameter
			double t;
			double nx = dx / _ex;
			double ny = dy / _ey;
			double nz = dz / _ez;
			// A point inside the ellipsoid starts the search at t = 0; a point outside starts at
			// the largest radius times its distance to the centre.
			if( nx * nx + ny * ny + nz * nz < 1.0 )
			{
				t = 0.0;
			}
			else
			{
				double maxRadius = _ex;
				if( _ey > maxRadius ) maxRadius = _ey;
				if( _ez > maxRadius ) maxRadius = _ez;
				t = maxRadius * Math.Sqrt( dx2 + dy2 + dz2 );
			}

			// Newton iterations
			double px = 1.0;
			double py = 1.0;
			double pz = 1.0;
			// Example: for a unit sphere and d = (3, 0, 0), the search starts at t = 3 and
			// Newton's method converges to t = 2. That gives c = (1, 0, 0) and a squared distance
			// of 4.
			for( int i = 0; i < 64; i++ )
			{
				px = t + ex2;
				py = t + ey2;
				pz = t + ez2;

				double px2 = px * px;
				double py2 = py * py;
				double pz2 = pz * pz;

				// f is the surface condition wx/px² + wy/py² + wz/pz² = 1 multiplied through by
				// px²py²pz², which keeps it free of divisions; df below is its derivative in t.
				double f = px2 * py2 * pz2 - wx * py2 * pz2 - wy * px2 * pz2 - wz * px2 * py2;
				if( Math.Abs( f ) < 1e-06 )
				{
					break;
				}

				double pxy = px * py;
				double pxz = px * pz;
				double pyz = py * pz;
				double pxyz = px * py * pz;
				double df = 2.0 * ( pxyz * ( pyz + pxz + pxy ) - wx * pyz * ( py + pz ) - wy * pxz * ( px + pz ) - wz * pxy * ( px + py ) );
				t -= f / df;
			}

			// When the loop breaks on a small f, px, py and pz already belong to the final t.
			double cx = ex2 * dx / px;
			double cy = ey2 * dy / py;
			double cz = ez2 * dz / pz;

			double ddx = cx - dx;
			double ddy = cy - dy;
			double ddz = cz - dz;

			if( closest != null ) closest.Set( cx + X, cy + Y, cz + Z );
			return ddx * ddx + ddy * ddy + ddz * ddz;
		}

		/// <summary>
		/// Maps depth to a fraction k of the way from leftSide to rightSide, then evaluates the arc
		/// at k. Example: with depths 100 and 130, depth 110 gives k = 1/3; a depth outside that
		/// range gives a k outside 0..1.
		/// </summary>
		public static void Interpolate( double depth, PathPoint leftSide, PathPoint rightSide, PathPoint result )
		{
			if( leftSide == null ) throw new ArgumentNullException( "leftSide" );
			if( rightSide == null ) throw new ArgumentNullException( "rightSide" );
			if( result == null ) throw new ArgumentNullException( "result" );

			double k = rightSide._depth - leftSide._depth;
			// Equal depths would divide by zero, so they are rejected before the division.
			if( k == 0 )
			{
				throw new ArgumentException( Resources.PathPoint_Interpolate_Error_BoundsEquals );
			}
			k = ( depth - leftSide._depth ) / k;
			if( double.IsInfinity( k ) ) throw new ArgumentException( Resources.PathPoint_Interpolate_Error_Infinity );

			// Tangent built from leftSide's angles in radians; Init fits the arc that leaves
			// leftSide along this tangent and reaches rightSide.
			var tanA = new Vector3D( leftSide.Azimuth * MathEx.Deg2Rad, leftSide.Zenith * MathEx.Deg2Rad );

			_arc.Init( leftSide, tanA, rightSide );

			// No bend: positions blend linearly, directions are copied from leftSide, and depth
			// grows by k times the chord length.
			if( _arc.AngleU == 0 )
			{
				tanA.Set( leftSide.X + k * ( rightSide.X - leftSide.X ),
				          leftSide.Y + k * ( rightSide.Y - leftSide.Y ),
				          leftSide.Z + k * ( rightSide.Z - leftSide.Z ) );

				result.Set( tanA.X, tanA.Y, tanA.Z,
				            leftSide.Azimuth,
				            leftSide.Zenith,
				            leftSide.Depth + k * Vector3D.CalcLength( rightSide.X - leftSide.X, rightSide.Y - leftSide.Y, rightSide.Z - leftSide.Z ),
				            leftSide._ex + k * ( rightSide._ex - leftSide._ex ),
				            leftSide._ey + k * ( rightSide._ey - leftSide._ey ),
				            leftSide._ez + k * ( rightSide._ez - leftSide._ez ) );
			}
			else
			{
				// On the arc, depth is recomputed as leftSide's depth plus k times the arc length
				// AngleU * Radius.
				Vector3D p = _arc.GetPoint( k );
				tanA = _arc.GetDerivative( k );

				// Azimuth comes from the horizontal part of the tangent and falls back to 0 when
				// the tangent is vertical. Zenith is the arccosine of the tangent's Z, which
				// presumes a unit tangent.
				result.Set( p.X, p.Y, p.Z,
				            ( tanA.Y == 0.0 && tanA.X == 0.0 ) ? 0.0 : MathEx.AngleNormInDegree( MathEx.Rad2Deg * Math.Atan2( tanA.Y, tanA.X ) ),
				            MathEx.Rad2Deg * Math.Acos( tanA.Z ),
				            leftSide.Depth + k * _arc.AngleU * _arc.Radius,
				            leftSide._ex + k * ( rightSide._ex - leftSide._ex ),
				            leftSide._ey + k * ( rightSide._ey - leftSide._ey ),
				            leftSide._ez + k * ( rightSide._ez - leftSide._ez ) );
			}
		}

		/// <summary>
		/// Builds the point the same way as the depth overload, but takes the fraction k directly,
		/// so no depth bounds are checked.
		/// </summary>
		public static void Interpolate( PathPoint leftSide, PathPoint rightSide, double k, PathPoint result )
		{
			if( leftSide == null ) throw new ArgumentNullException( "leftSide" );
			if( rightSide == null ) throw new ArgumentNullException( "rightSide" );
			if( result == null ) throw new ArgumentNullException( "result" );
			if( double.IsInfinity( k ) ) throw new ArgumentException( Resources.PathPoint_Interpolate_Error_Infinity );

			Vector3D tanA = new Vector3D( leftSide.Azimuth * MathEx.Deg2Rad, leftSide.Zenith * MathEx.Deg2Rad );

			_arc.Init( leftSide, tanA, rightSide );

			if( _arc.AngleU == 0 )
			{
				// Straight case as in the depth overload; tanA is reused here to hold the blended
				// position.
				tanA.Set( leftSide.X + k * ( rightSide.X - leftSide.X ),
				          leftSide.Y + k * ( rightSide.Y - leftSide.Y ),
				          leftSide.Z + k * ( rightSide.Z - leftSide.Z ) );

				result.Set( tanA.X, tanA.Y, tanA.Z,
				            leftSide.Azimuth,
				            leftSide.Zenith,
				            leftSide.Depth + k * Vector3D.CalcLength( rightSide.X - leftSide.X, rightSide.Y - leftSide.Y, rightSide.Z - leftSide.Z ),
				            leftSide._ex + k * ( rightSide._ex - leftSide._ex ),
				            leftSide._ey + k * ( rightSide._ey - leftSide._ey ),
				            leftSide._ez + k * ( rightSide._ez - leftSide._ez ) );
			}
			else
			{
				Vector3D p = _arc.GetPoint( k );
				tanA = _arc.GetDerivative( k );

				result.Set( p.X, p.Y, p.Z,
				            ( tanA.Y == 0.0 && tanA.X == 0.0 ) ? 0.0 : MathEx.AngleNormInDegree( MathEx.Rad2Deg * Math.Atan2( tanA.Y, tanA.X ) ),
				            MathEx.Rad2Deg * Math.Acos( tanA.Z ),
				            leftSide.Depth + k * _arc.AngleU * _arc.Radius,
				            leftSide._ex + k * ( rightSide._ex - leftSide._ex ),
				            leftSide._ey + k * ( rightSide._ey - leftSide._ey ),
				            leftSide._ez + k * ( rightSide._ez - leftSide._ez ) );
			}
		}

		#endregion
	}
}
