/*
 * Summarises a stretch of path samples into per-field bounds and an average. Callers feed samples
 * through IncludeValue, each with a weight, then call FinalizeValue once with the total weight.
 * Until FinalizeValue runs, _avgValue holds only running weighted sums of the three rate fields.
 * FinalizeValue turns those sums into weighted means and sets the other averaged fields to the
 * midpoints of their bounds. Combine merges a second finalized interval into this one: it widens
 * the bounds and blends the rates by each interval's share of the total length.
 */
using System.Diagnostics;

using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	[DebuggerDisplay("{Kind}; {Length}; {MinValue}; {MaxValue}; {AvgValue}")]
	public class PathInterval
	{
		/// <summary>
		/// Set by the caller; CombineSameIntervals merges neighbours whose Kind matches.
		/// </summary>
		private PathIntervalKind _kind;

		/// <summary>
		/// CorrectMinValue only ever lowers these fields, field by field, so each may come from a
		/// different sample.
		/// </summary>
		private readonly PointInfo _minValue = new PointInfo();
		/// <summary>
		/// Before FinalizeValue the rate fields hold weighted sums, not means, and the other fields
		/// are not yet set.
		/// </summary>
		private readonly PointInfo _avgValue = new PointInfo();
		private readonly PointInfo _maxValue = new PointInfo();

		public void IncludeValue( PointInfo value, double weight )
		{
			CorrectMinValue( value );
			CorrectMaxValue( value );
			AddAvgValue( value, weight );
		}

		private void CorrectMinValue( PointInfo value )
		{
			if( _minValue.Azimuth > value.Azimuth ) _minValue.Azimuth = value.Azimuth;
			if( _minValue.AzimuthRate > value.AzimuthRate ) _minValue.AzimuthRate = value.AzimuthRate;
			if( _minValue.Depth > value.Depth ) _minValue.Depth = value.Depth;
			if( _minValue.Displacement > value.Displacement ) _minValue.Displacement = value.Displacement;
			if( _minValue.EX > value.EX ) _minValue.EX = value.EX;
			if( _minValue.EY > value.EY ) _minValue.EY = value.EY;
			if( _minValue.EZ > value.EZ ) _minValue.EZ = value.EZ;
			if( _minValue.Rate > value.Rate ) _minValue.Rate = value.Rate;
			if( _minValue.X > value.X ) _minValue.X = value.X;
			if( _minValue.Y > value.Y ) _minValue.Y = value.Y;
			if( _minValue.Z > value.Z ) _minValue.Z = value.Z;
			if( _minValue.Zenith > value.Zenith ) _minValue.Zenith = value.Zenith;
			if( _minValue.ZenithRate > value.ZenithRate ) _minValue.ZenithRate = value.ZenithRate;
		}

		private void CorrectMaxValue( PointInfo value )
		{
			if( _maxValue.Azimuth < value.Azimuth ) _maxValue.Azimuth = value.Azimuth;
			if( _maxValue.AzimuthRate < value.AzimuthRate ) _maxValue.AzimuthRate = value.AzimuthRate;
			if( _maxValue.Depth < value.Depth ) _maxValue.Depth = value.Depth;
			if( _maxValue.Displacement < value.Displacement ) _maxValue.Displacement = value.Displacement;
			if( _maxValue.EX < value.EX ) _maxValue.EX = value.EX;
			if( _maxValue.EY < value.EY ) _maxValue.EY = value.EY;
			if( _maxValue.EZ < value.EZ ) _maxValue.EZ = value.EZ;
			if( _maxValue.Rate < value.Rate ) _maxValue.Rate = value.Rate;
			if( _maxValue.X < value.X ) _maxValue.X = value.X;
			if( _maxValue.Y < value.Y ) _maxValue.Y = value.Y;
			if( _maxValue.Z < value.Z ) _maxValue.Z = value.Z;
			if( _maxValue.Zenith < value.Zenith ) _maxValue.Zenith = value.Zenith;
			if( _maxValue.ZenithRate < value.ZenithRate ) _maxValue.ZenithRate = value.ZenithRate;
		}

		/// <summary>
		/// Only the three rate fields are accumulated; the others become midpoints in
		/// FinalizeValue. Example: rates 0.2 with weight 10 and 0.4 with weight 30 sum to 2 + 12 =
		/// 14.
		/// </summary>
		private void AddAvgValue( PointInfo value, double weight )
		{
			_avgValue.AzimuthRate += weight * value.AzimuthRate;
			_avgValue.Rate += weight * value.Rate;
			_avgValue.ZenithRate += weight * value.ZenithRate;
		}

		public void FinalizeValue( double weight )
		{
			// Continuing the example, FinalizeValue(40) gives 14 / 40 = 0.35. A weight that
			// MathEx.IsZero accepts sets the rates to zero instead of dividing by it.
			_avgValue.Azimuth = ( _maxValue.Azimuth + _minValue.Azimuth ) * 0.5;
			if( MathEx.IsZero( weight ) )
			{
				_avgValue.AzimuthRate = 0.0;
				_avgValue.Rate = 0.0;
				_avgValue.ZenithRate = 0.0;
			}
			else
			{
				_avgValue.AzimuthRate /= weight;
				_avgValue.Rate /= weight;
				_avgValue.ZenithRate /= weight;
			}
			// Depth is not a midpoint: it is the lower depth plus half the weight, so it lands
			// mid-span only when the weights add up to the span's length.
			_avgValue.Depth = _minValue.Depth + ( weight * 0.5 );
			_avgValue.Displacement = ( _maxValue.Displacement + _minValue.Displacement ) * 0.5;
			_avgValue.EX = ( _maxValue.EX + _minValue.EX ) * 0.5;
			_avgValue.EY = ( _maxValue.EY + _minValue.EY ) * 0.5;
			_avgValue.EZ = ( _maxValue.EZ + _minValue.EZ ) * 0.5;
			_avgValue.X = ( _maxValue.X + _minValue.X ) * 0.5;
			_avgValue.Y = ( _maxValue.Y + _minValue.Y ) * 0.5;
			_avgValue.Z = ( _maxValue.Z + _minValue.Z ) * 0.5;
			_avgValue.Zenith = ( _maxValue.Zenith + _minValue.Zenith ) * 0.5;
		}

		/// <summary>
		/// Order matters: the length share is taken before the bounds are widened, while Length
		/// still spans this interval alone.
		/// </summary>
		public void Combine( PathInterval interval )
		{
			// Example: if Length is 30 and the other interval's Length is 10, leftLength is 0.75.
			// Own rates are then scaled by 0.75 and the other's rates are added with weight 0.25.
			double leftLength = Length / ( Length + interval.Length );
			CorrectMinValue( interval._minValue );
			CorrectMaxValue( interval._maxValue );

			// Passing _avgValue as its own source rescales it in place, since r + (l - 1) * r = l
			// * r. If both lengths are zero, leftLength is 0/0, which is NaN, and the blended
			// rates become NaN too.
			AddAvgValue( _avgValue, leftLength - 1.0 );
			AddAvgValue( interval._avgValue, 1.0 - leftLength );

			// A weight of 1 leaves the blended rates undivided and recomputes the midpoints; the
			// average depth is then set to the middle of the combined span.
			FinalizeValue( 1.0 );
			// This is needed because FinalizeValue(1.0) put the depth at the lower bound plus 0.5.
			_avgValue.Depth = _minValue.Depth + ( Length * 0.5 );
		}

		public PointInfo MinValue { get { return _minValue; } }
		public PointInfo AvgValue { get { return _avgValue; } }
		public PointInfo MaxValue { get { return _maxValue; } }

		/// <summary>
		/// Derived from the depth bounds, so it grows as samples or intervals are included.
		/// </summary>
		public double Length { get { return _maxValue.Depth - _minValue.Depth; } }

		public PathIntervalKind Kind { get { return _kind; } set { _kind = value; } }
	}
}
