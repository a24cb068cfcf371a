/*
 * Adjusts depths against a list of path intervals and tidies that list, working in list order.
 * GetConformDepth moves a depth that falls in a non-Hold interval to the nearest Hold interval
 * that is long enough. CombineSameIntervals collapses each run of neighbours with the same Kind
 * into the first interval of the run.
 */
using System;
using System.Diagnostics;

using DraleDex.Basis;
using DraleDex.Vectors;

using BLToolkit.EditableObjects;

namespace DraleDex.Well.Path
{
	[DebuggerDisplay("Count: {Count}")]
	[DebuggerTypeProxy( typeof( ListDebugView ) )]
	public class PathIntervalCollection : EditableList<PathInterval>
	{
		public double GetConformDepth( double depth, PathIntervalsCalcParams parameters)
		{
			// Only the first interval whose depth range MathEx.InRange accepts is used.
			int nearestIntervalIndex = FindIndex( delegate( PathInterval interval )
			                                                                  {
																					  return MathEx.InRange( depth, interval.MinValue.Depth, interval.MaxValue.Depth );
			                                                                  } );
			double retDepth = depth;

			PathInterval nearestInterval = nearestIntervalIndex >= 0 ? this[nearestIntervalIndex] : null;
			if( nearestInterval != null && nearestInterval.Kind != PathIntervalKind.Hold )
			{
				// float.MaxValue marks "no Hold found on this side". If neither side has one, depth
				// is returned unchanged.
				double topDepth = float.MaxValue;
				// Scans back toward index 0 for the nearest Hold interval of at least MinLength.
				// If that interval is longer than Margins, the target sits Margins above its
				// deeper end.
				for( int i = nearestIntervalIndex - 1; i >= 0; i-- )
				{
					PathInterval interval = this[i];
					if( interval.Length >= parameters.MinLength && interval.Kind == PathIntervalKind.Hold )
					{
						topDepth = interval.Length > parameters.Margins ? interval.MaxValue.Depth - parameters.Margins : interval.MinValue.Depth;
						break;
					}
				}

				double bottomDepth = float.MaxValue;
				for( int i = nearestIntervalIndex + 1; i < Count; i++ )
				{
					PathInterval interval = this[i];
					if( interval.Length >= parameters.MinLength && interval.Kind == PathIntervalKind.Hold )
					{
						bottomDepth = interval.Length > parameters.Margins ? interval.MinValue.Depth + parameters.Margins : interval.MinValue.Depth;
						break;
					}
				}

				// The nearer candidate wins, and a tie goes to top. Example: depth 150 with
				// Margins 10, a Hold 100..140 above and a Hold 200..260 below gives top 130 and
				// bottom 210, so 130 is returned.
				if( Math.Abs( bottomDepth - retDepth ) < Math.Abs( topDepth - retDepth ) )
				{
					retDepth = bottomDepth;
				}
				else if( topDepth != float.MaxValue )
				{
					retDepth = topDepth;
				}
			}

			return retDepth;
		}

		public void CombineSameIntervals()
		{
			PathInterval lastInterval = null;
			for( int i = 0; i < Count; i++ )
			{
				PathInterval interval = this[i];
				if( lastInterval == null )
				{
					lastInterval = interval;
				}
				else
				{
					if( interval.Kind == lastInterval.Kind )
					{
						lastInterval.Combine( interval );
						// The post-decrement keeps i on the element that moved into the removed
						// slot. Example: kinds A, A, B, B, A become A, B, A.
						RemoveAt( i-- );
					}
					else
					{
						lastInterval = interval;
					}
				}
			}
		}
	}
}
