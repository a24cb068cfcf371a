/*
 * Keeps a well path section as a list of points relative to the section start, recomputes them on
 * demand, and answers position queries along it. Any list change sets _calcNeeded. Calc then puts
 * an origin point first if needed and, depending on CalcMode, derives angles and depth from
 * coordinates, coordinates from depth and angles by minimum curvature, or only the length. Queries
 * map a fraction t to the depth t * _length, binary-search the points by depth, interpolate or
 * extrapolate, and shift the result by _start. The static MinZenith and RateCalcMethod settings
 * are shared by every instance.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using DraleDex.Basis;
using DraleDex.LocalizableAttributes;
using DraleDex.Vectors;
using BLToolkit.EditableObjects;

namespace DraleDex.Well.Path
{
	/// <summary>
	/// A section shaped by an editable point list. Point values are relative, and _start supplies
	/// the offsets that queries add back.
	/// </summary>
	[LocalizableDisplayName(typeof(AttributeValues), "Polyline")]
	[XmlRoot("PolyLine")]
	[ComVisible(true)]
	[DebuggerDisplay("PolyLine; {AimType}; {CalcMode}; Count: {Count}; Length: {Length}; Finish: {Finish}")]
	public class PolyLine : Section, IPolyLine
	{
		// Methods
		public PolyLine()
		{
			// The handler marks the line for recalculation after any list edit.
			this.AimType = SectionAimType.Calc;
			_items.ListChanged += ItemsListChangedHandler;
		}

		/// <summary>
		/// Each source point is duplicated. The handler is attached only after the copies are
		/// added, and the copied _calcNeeded value is kept.
		/// </summary>
		public PolyLine(PolyLine source)
			: base(source)
		{
			this._calcMode = source._calcMode;

			foreach (PathPoint pp in source._items)
				_items.Add(new PathPoint(pp));

			this._calcNeeded = source._calcNeeded;
			_items.ListChanged += ItemsListChangedHandler;
		}

		/// <summary>
		/// Runs on each ListChanged event of the point list. It does not call Calc, so
		/// recomputation waits for the next Calc call.
		/// </summary>
		private void ItemsListChangedHandler(object sender, ListChangedEventArgs e)
		{
			_calcNeeded = true;
			OnPropertyChanged("Points");
		}

		/// <summary>
		/// Goes through Assign, which does not copy _calcNeeded. The new line therefore starts with
		/// _calcNeeded true.
		/// </summary>
		public override Section Clone()
		{
			PolyLine pl = new PolyLine();
			pl.Assign(this);
			return pl;
		}

		/// <summary>
		/// For a PolyLine source, copies the calc mode and points. The list is resized to the
		/// source count first, then each point is overwritten in place, with change notifications
		/// locked.
		/// </summary>
		public override void Assign(EntityBase source)
		{
			base.Assign(source);

			PolyLine pl = source as PolyLine;

			if (pl != null)
			{
				this._calcMode = pl._calcMode;

				base.LockNotifyChanges();
				try
				{
					this.Count = pl.Count;
					for (int i = this.Count - 1; i >= 0; i--)
						_items[i].Assign(pl._items[i]);
				}
				finally { base.UnlockNotifyChanges(); }
			}
		}

		/// <summary>
		/// Returns the index of a point at exactly this depth, or -1.
		/// </summary>
		public int FindSourcePoint(double depth)
		{
			return FindSourcePointEx(depth).PointIndex;
		}

		/// <summary>
		/// Binary search that relies on points sorted by ascending depth. A match returns its index
		/// and the index before it. No match returns -1, with PrevPointIndex at the last shallower
		/// point or -1. With depths 0, 10, 20: depth 10 gives (1, 0), 15 gives (-1, 1), 25 gives
		/// (-1, 2), and -5 gives (-1, -1).
		/// </summary>
		public FindPointResult FindSourcePointEx(double depth)
		{
			int prevPointIndex = -1;

			int i1 = 0, i2 = _items.Count - 1;
			while (i1 <= i2)
			{
				int i = (i1 + i2) / 2;

				PathPoint ptCur = _items[i];

				int compareValue = MathEx.CompareValue(ptCur.Depth, depth);
				if (compareValue < 0)
				{
					i1 = i + 1;
				}
				else
				{
					if (compareValue == 0)
					{
						if (i > 0)
							prevPointIndex = i - 1;

						return new FindPointResult(i, ptCur, prevPointIndex);
					}

					i2 = i - 1;
				}
			}
			if (i2 >= 0)
				prevPointIndex = i2;

			return new FindPointResult(-1, null, prevPointIndex);
		}

		/// <summary>
		/// Fills result with the node at this depth if one exists, otherwise with an interpolated
		/// or extrapolated point. Returns false only for an empty list.
		/// </summary>
		private bool GetSourcePoint(double depth, PathPoint result, out bool isNode)
		{
			FindPointResult resultEx = FindSourcePointEx(depth);
			isNode = (resultEx.PointIndex >= 0);
			if (isNode)
			{
				result.Assign(resultEx.Point);
				return true;
			}

			return GetIntermediatePoint(depth, resultEx.PrevPointIndex, result);
		}

		/// <summary>
		/// Interpolates from the previous point to the next strictly deeper one, skipping points of
		/// equal or lower depth. If no deeper point follows, or the previous index is -1 or the
		/// last one, Extrapolate works from the last point, even for a depth above the first.
		/// </summary>
		private bool GetIntermediatePoint(double depth, int indexOfPrevPoint, PathPoint result)
		{
			int count = _items.Count;

			if ((indexOfPrevPoint >= 0) && (indexOfPrevPoint < (count - 1)))
			{
				PathPoint ptStart = _items[indexOfPrevPoint], ptEnd;

				int indexOfEndPoint = indexOfPrevPoint + 1;
				ptEnd = _items[indexOfEndPoint];
				while (MathEx.CompareValue(ptEnd.Depth, ptStart.Depth) <= 0)
				{
					indexOfEndPoint++;
					if (indexOfEndPoint >= count)
						return Extrapolate(depth, result);
					ptEnd = _items[indexOfEndPoint];
				}

				PathPoint.Interpolate(depth, ptStart, ptEnd, result);

				return true;
			}
			else if (count <= 0)
			{
				return false;
			}

			return Extrapolate(depth, result);
		}

		/// <summary>
		/// Goes straight on from the last point along its azimuth and zenith by dz, keeping its
		/// angles. The ellipsoid values grow linearly by dz / _length relative to the start point.
		/// Example: with _length 100, last depth 100, target 120, last EX 5 and start EX 1, extK is
		/// 0.2 and EX is 5 + 0.2 * 4 = 5.8.
		/// </summary>
		private bool Extrapolate(double depth, PathPoint result)
		{
			int count = _items.Count;

			if (count <= 0)
				return false;

			PathPoint p = _items[count - 1];

			double dz = depth - p.Depth;
			double extK = dz / _length;
			// A zero _length with nonzero dz gives an infinite ratio, so the last point's
			// ellipsoid values are kept.
			if (Double.IsInfinity(extK))
				extK = 0;

			Vector3D v = new Vector3D(MathEx.ToRadian(p.Azimuth), MathEx.ToRadian(p.Zenith));

			result.Set(p.X + dz * v.X, p.Y + dz * v.Y, p.Z + dz * v.Z, p.Azimuth, p.Zenith, depth,
					   p._ex + extK * (p._ex - _start._ex),
					   p._ey + extK * (p._ey - _start._ey),
					   p._ez + extK * (p._ez - _start._ez));

			return true;
		}

		/// <summary>
		/// Returns null instead of false for an empty list.
		/// </summary>
		private PathPoint GetSourcePoint(double depth, out bool isNode)
		{
			PathPoint p = new PathPoint();
			if (GetSourcePoint(depth, p, out isNode))
				return p;
			return null;
		}

		private PathPoint GetSourcePoint(double depth)
		{
			PathPoint p = new PathPoint();
			bool isNode;
			if (GetSourcePoint(depth, p, out isNode))
				return p;
			return null;
		}

		/// <summary>
		/// FindSourcePointEx needs this ascending depth order.
		/// </summary>
		public void SortByDepth()
		{
			_items.Sort(new string[] { "Depth" });
		}

		/// <summary>
		/// Angles mode: coordinates are given, and azimuth, zenith and depth are derived from them.
		/// Each interval is fit with an arc from the previous point and its direction to the next
		/// point. The arc's end tangent becomes that point's direction. Depth grows by the arc
		/// length, or by the straight distance for a line.
		/// </summary>
		protected void CalcAngles()
		{
			this._length = 0.0;
			int count = _items.Count;

			if (count > 0)
			{
				PathPoint prev = _items[0];
				prev.Zenith = _start.Zenith;
				prev.Azimuth = _start.Azimuth;

				Vector3D d = new Vector3D(MathEx.ToRadian(prev.Azimuth), MathEx.ToRadian(prev.Zenith));

				Arc3DCore arc = new Arc3DCore();

				for (int i = 1; i < count; i++)
				{
					PathPoint curr = _items[i];

					arc.Init(prev, d, curr);
					d = arc.GetDerivative(1.0);

					// A vertical tangent has no horizontal part, so its azimuth is set to 0.
					curr.Azimuth = (d.Y == 0.0 && d.X == 0.0) ? 0.0 : MathEx.AngleNormInDegree(MathEx.Rad2Deg * Math.Atan2(d.Y, d.X));
					curr.Zenith = MathEx.Rad2Deg * Math.Acos(d.Z);

					if (arc.IsLine)
						curr.Depth = prev.Depth + Vector3D.CalcLength(curr.X - prev.X, curr.Y - prev.Y, curr.Z - prev.Z);
					else
						curr.Depth = prev.Depth + arc.AngleU * arc.Radius;

					prev = curr;
				}

				this._length = prev.Depth;
			}
		}

		/// <summary>
		/// Coordinates mode by minimum curvature: depth, azimuth and zenith stay as given, and X,
		/// Y, Z are built from the previous point. Each step is half the depth change times
		/// 2/DL*tan(DL/2), applied to the sum of both direction vectors, where DL is the dogleg
		/// angle.
		/// </summary>
		protected void CalcPointsMinCurvature()
		{
			this._length = 0.0;
			int count = _items.Count;

			if (count <= 0)
				return;

			// _minZenith is in degrees; a zenith below it counts as vertical.
			double minZenithRad = _minZenith * MathEx.Deg2Rad;

			PathPoint pp = _items[0];

			pp._azimuth = _start._azimuth;
			pp._zenith = _start._zenith;

			double azim1 = MathEx.AngleNormInDegree(pp.Azimuth) * MathEx.Deg2Rad;
			double zenith1 = MathEx.AngleNormInDegree(pp.Zenith) * MathEx.Deg2Rad;

			if (Math.Abs(zenith1) < minZenithRad)
				zenith1 = 0.0;

			double sinZenith1 = Math.Sin(zenith1);
			double cosZenith1 = Math.Cos(zenith1);

			double sinAzim1 = Math.Sin(azim1);
			double cosAzim1 = Math.Cos(azim1);

			for (int i = 1; i < count; i++)
			{
				PathPoint pp2 = _items[i];

				pp2.LockNotifyChanges();

				double azim2 = MathEx.ToRadian(MathEx.AngleNormInDegree(pp2.Azimuth));
				double zenith2 = MathEx.ToRadian(MathEx.AngleNormInDegree(pp2.Zenith));

				// Both ends near vertical: the point moves straight down in Z by the depth change,
				// so depth 100 to 130 adds 30 to Z.
				if (Math.Abs(zenith2) < minZenithRad && Math.Abs(zenith1) < minZenithRad)
				{ // Vertical part of interval
					pp2.Set(pp.X, pp.Y, pp.Z + (pp2.Depth - pp.Depth));
					pp2.ZeroAdjusting();
				}
				else
				{
					double halfMd = 0.5 * (pp2.Depth - pp.Depth);

					double sinZenith2 = Math.Sin(zenith2);
					double cosZenith2 = Math.Cos(zenith2);

					double cosAzim2 = Math.Cos(azim2);
					double sinAzim2 = Math.Sin(azim2);

					// Cosine of the dogleg angle. Acos returns NaN if rounding pushes it just past
					// 1.
					double ratio = Math.Cos(zenith2 - zenith1) - sinZenith1 * sinZenith2 * (1.0 - Math.Cos(azim2 - azim1));
					ratio = Math.Acos(ratio);
					// A zero or NaN dogleg is treated as straight, with a factor of 1. Example: DL
					// = 0.1 rad over 30 units gives 30 / 0.1 * tan(0.05) ≈ 15.0125.
					if (ratio != 0.0 && !Double.IsNaN(ratio))
						ratio = 2 * halfMd / ratio * Math.Tan(0.5 * ratio);
					else
						ratio = halfMd;

					pp2.Set(pp.X + ratio * (sinZenith1 * cosAzim1 + sinZenith2 * cosAzim2),
							pp.Y + ratio * (sinZenith1 * sinAzim1 + sinZenith2 * sinAzim2),
							pp.Z + ratio * (cosZenith2 + cosZenith1));

					pp2.ZeroAdjusting();

					sinZenith1 = sinZenith2;
					cosZenith1 = cosZenith2;

					sinAzim1 = sinAzim2;
					cosAzim1 = cosAzim2;
				}
				pp2.UnLockNotifyChanges();

				pp = pp2;
				azim1 = azim2;
				zenith1 = zenith2;
			}

			this._length = pp.Depth;
		}

		protected void CalcPoints()
		{
			CalcPointsMinCurvature();
		}

		/// <summary>
		/// Sums the straight distances between consecutive points into _length. An empty list gives
		/// 0.
		/// </summary>
		protected void CalcLength()
		{
			int count = _items.Count;
			_length = 0;

			if (count <= 0)
				return;

			PathPoint prev = _items[0];

			for (int i = 1; i < count; i++)
			{
				PathPoint curr = _items[i];
				_length += Vector3D.CalcLength(curr.X - prev.X, curr.Y - prev.Y, curr.Z - prev.Z);
				prev = curr;
			}
		}

		/// <summary>
		/// Runs only when _calcNeeded is set. The flag is cleared last because inserting the origin
		/// point sets it again through the handler. An exception leaves it set.
		/// </summary>
		protected override void Calc()
		{
			if (!_calcNeeded)
				return;

			base.LockNotifyChanges();

			try
			{
				AddZeroPoint();

				switch (this._calcMode)
				{
					case PolyLineCalcMode.Angles:
					{
						this.CalcAngles();
						break;
					}

					case PolyLineCalcMode.Coordinates:
					{
						this.CalcPoints();
						break;
					}

					case PolyLineCalcMode.None:
					{
						// Points stay untouched, and the length is the last point's depth.
						_length = _items.Count > 0 ? _items[_items.Count - 1].Depth : 0.0;
						break;
					}
				}
			}
			finally
			{
				base.UnlockNotifyChanges();
			}

			_calcNeeded = false;
		}

		/// <summary>
		/// Points are relative to the start. If the first point has nonzero depth or coordinates, a
		/// new default PathPoint is inserted ahead of it. An empty list is left as is.
		/// </summary>
		private void AddZeroPoint()
		{
			if (_items.Count > 0) 
			{
				PathPoint pt = _items[0];
				
				if (!MathEx.IsZero(pt._depth) || !MathEx.IsZero(pt.X) || !MathEx.IsZero(pt.Y) || !MathEx.IsZero(pt.Z))
					_items.Insert(0, new PathPoint()); 
			}
		}

		protected void Calc(bool force)
		{
			if (force)
				_calcNeeded = true;

			Calc();
		}

		/// <summary>
		/// Sets the rates for the interval from pl to pr, in degrees per unit depth; a zero depth
		/// change zeros all three. The azimuth change is ignored when either zenith is below
		/// MinZenith. Standard example: zeniths 10 and 20 at equal azimuth over 30 units give 10/30
		/// ≈ 0.333. MinCurvature takes the fitted arc's curvature, or 0 for a line.
		/// </summary>
		public static void CalcRates(PathPoint pl, PathPoint pr, PointInfo pi)
		{
			double deltaMd = pr._depth - pl._depth;

			if (!MathEx.IsZero(deltaMd))
			{
				double azimDiff = (pr._zenith < _minZenith || pl._zenith < _minZenith) ? 0.0 : MathEx.AngleSubInDegree(pr._azimuth, pl._azimuth);

				pi.AzimuthRate = MathEx.ZeroAdjusting(azimDiff / deltaMd);
				pi.ZenithRate = MathEx.ZeroAdjusting(MathEx.AngleSubInDegree(pr._zenith, pl._zenith) / deltaMd);

				if (_rateCalcMethod == RateCalcMethod.Standard)
				{ //Standard
					double d = MathEx.Square(Math.Sin(MathEx.Deg2Rad / 2 * (pr._zenith - pl._zenith))) +
							   (MathEx.Square(Math.Sin(MathEx.Deg2Rad / 2 * (pr._zenith + pl._zenith))) * MathEx.Square(Math.Sin(MathEx.Deg2Rad / 2 * azimDiff)));

					// Dogleg by the haversine form 2*asin(sqrt(d)) divided by the depth change; d > 1
					// is taken as 1, giving PI over the depth change.
					d = (d > 1.0) ? (Math.PI / Math.Abs(deltaMd)) : (Math.Abs(2 / deltaMd) * Math.Asin(Math.Sqrt(d)));

					pi.Rate = MathEx.ZeroAdjusting(MathEx.Rad2Deg * d);
				}
				else
				{ // MinCurvature
					Arc3DCore arc = new Arc3DCore();
					arc.Init(pl, new Vector3D(MathEx.Deg2Rad * pl.Azimuth, MathEx.Deg2Rad * pl.Zenith), pr);

					pi.Rate = arc.IsLine ? 0.0 : (MathEx.Rad2Deg / arc.Radius);
				}
			}
			else
			{
				pi.AzimuthRate = 0.0;
				pi.ZenithRate = 0.0;
				pi.Rate = 0.0;
			}
		}

		/// <summary>
		/// List change notifications are off during the pass, and the earlier setting is restored
		/// even on failure.
		/// </summary>
		protected override void CalcEllipsoid()
		{
			Ellipsoid.Clear();

			if (this.EllipsoidParameters == null)
				return;

			bool b = _items.NotifyChanges;
			try
			{
				_items.NotifyChanges = false;
				this.EllipsoidParameters.CalcEllipsoid(_items);
			}
			finally
			{
				_items.NotifyChanges = b;
			}
		}

		/// <summary>
		/// Returns the coordinates at depth t * _length shifted by the start. t = 0, a zero length
		/// or an empty list gives the start itself.
		/// </summary>
		public override void GetVector(double t, Vector3D v)
		{
			if (t == 0.0)
				v.Assign(this._start);
			else
			{
				if (_length == 0.0)
				{
					v.Assign(this._start);
					return;
				}

				PathPoint pp = GetSourcePoint(t * _length);
				if (pp != null)
				{
					v.Assign(pp);
					v.Add(_start);
				}
				else
					v.Assign(this._start);
			}
		}

		/// <summary>
		/// Like GetVector, but depth and ellipsoid values are also offset. For t = 0.5 on a line of
		/// length 200 with start depth 1000, relative depth 100 comes back as 1100.
		/// </summary>
		public override void GetPoint(double t, PathPoint p)
		{
			if (t == 0.0)
				p.Assign(this._start);
			else
			{
				if (_length == 0.0)
				{
					p.Assign(this._start);
					return;
				}

				bool isNode;
				if (GetSourcePoint(t * _length, p, out isNode))
				{
					p.Add(_start);
					p.Depth += _start.Depth;
					p.EX += _start.EX;
					p.EY += _start.EY;
					p.EZ += _start.EZ;
				}
				else
					p.Assign(this._start);
			}
		}

		/// <summary>
		/// On a successful lookup the whole point, coordinates included, is written into ep and
		/// shifted. The fallback sets only EX, EY and EZ.
		/// </summary>
		public override void GetEllipsoidValues(double t, PathPoint ep)
		{
			if (t == 0.0 || _length == 0.0)
			{
				ep.EX = _start.EX;
				ep.EY = _start.EY;
				ep.EZ = _start.EZ;
			}
			else
			{
				bool isNode;
				if (GetSourcePoint(t * _length, ep, out isNode))
				{
					ep.Add(_start);
					ep.Depth += _start.Depth;
					ep.EX += _start.EX;
					ep.EY += _start.EY;
					ep.EZ += _start.EZ;
				}
				else
				{
					ep.EX = _start.EX;
					ep.EY = _start.EY;
					ep.EZ = _start.EZ;
				}
			}
		}

		/// <summary>
		/// Unlike GetPoint, there is no zero-length shortcut: with _length 0 it looks up depth 0.
		/// </summary>
		public override void GetPointInfo(double t, PointInfo pi)
		{
			double d = t * _length;

			FindPointResult found = FindSourcePointEx(d);

			//Above first index of PolyLine
			if (found.PrevPointIndex < 0)
			{
				// A depth at or above the first point, or an empty list, has no interval before
				// it, so all rates are zero.
				if (found.PointIndex >= 0)
				{
					pi.Assign(found.Point);
					pi.Add(_start);
					pi.Depth += _start.Depth;
					pi.EX += _start.EX;
					pi.EY += _start.EY;
					pi.EZ += _start.EZ;
				}
				else
					pi.Assign(this._start);

				pi.Rate = 0.0;
				pi.AzimuthRate = 0.0;
				pi.ZenithRate = 0.0;
				pi.Displacement = pi.Length2D;
			}
			else
			{
				PathPoint pStart, pEnd;

				pStart = _items[found.PrevPointIndex];
				if (found.PointIndex >= 0)
				{
					pEnd = _items[found.PointIndex];
					pi.Assign(pEnd);
				}
				else
				{
					// Past the last point, the last two points serve as the interval. With a
					// single point, it is both ends.
					if (found.PrevPointIndex + 1 == _items.Count)
					{
						pEnd = pStart;
						if (found.PrevPointIndex > 0)
							pStart = _items[found.PrevPointIndex - 1];
					}
					else
						pEnd = _items[found.PrevPointIndex + 1];

					PathPoint.Interpolate(d, pStart, pEnd, pi);
				}
				// Rates use the unshifted points, since they depend only on depth and angle
				// differences.
				CalcRates(pStart, pEnd, pi);
				pi.Add(_start);
				pi.Depth += _start.Depth;
				pi.EX += _start.EX;
				pi.EY += _start.EY;
				pi.EZ += _start.EZ;
				pi.Displacement = pi.Length2D;
			}
		}

		/// <summary>
		/// Splits the line into runs of Raise, Fall or Hold. Each interval is classified by its
		/// rate against parameters.Rate, and adjacent intervals of the same kind are merged. A mode
		/// other than the two handled leaves every interval Hold.
		/// </summary>
		public override PathIntervalCollection GetIntervals(PathIntervalsCalcParams parameters)
		{
			if (parameters == null)
				throw new ArgumentNullException();

			PathIntervalCollection list = new PathIntervalCollection();
			PathPoint prevPoint = null;

			PathInterval currValue = null;
			PointInfo pi = new PointInfo();

			foreach (PathPoint item in _items)
			{
				pi.Assign(item);
				pi.Add(_start);
				pi.Depth += _start.Depth;
				pi.EX += _start.EX;
				pi.EY += _start.EY;
				pi.EZ += _start.EZ;
				pi.Displacement = pi.Length2D;

				if (prevPoint != null)
					CalcRates(prevPoint, item, pi);
				else
				{
					prevPoint = item;
					continue;
				}

				PathIntervalKind kind = PathIntervalKind.Hold;
				switch (parameters.Mode)
				{
					case PathIntervalsCalcMode.ByZenithRate:
						{
							// With a threshold of 2: a zenith rate of 3 is Raise, -2 is Fall, and
							// 1 is Hold.
							if (pi.ZenithRate >= parameters.Rate)
								kind = PathIntervalKind.Raise;
							else if (pi.ZenithRate <= -parameters.Rate)
								kind = PathIntervalKind.Fall;

							break;
						}

					case PathIntervalsCalcMode.ByRate:
						{
							if (pi.Rate >= parameters.Rate)
								kind = PathIntervalKind.Raise;
							else if (pi.Rate <= -parameters.Rate)
								kind = PathIntervalKind.Fall;

							break;
						}
				}

				bool kindChanged = false;
				if (currValue == null)
				{
					currValue = new PathInterval { Kind = kind };
					list.Add(currValue);
					kindChanged = true;
				}
				else
				{
					if (currValue.Kind != kind)
					{
						currValue.FinalizeValue(currValue.MaxValue.Depth - currValue.MinValue.Depth);

						currValue = new PathInterval { Kind = kind };
						list.Add(currValue);
						kindChanged = true;
					}
				}

				if (kindChanged)
				{
					currValue.MinValue.Assign(pi);
					currValue.MaxValue.Assign(pi);
					// A run begins at the previous point, so its minimum depth is set back to that
					// point's absolute depth.
					currValue.MinValue.Depth = prevPoint.Depth + _start.Depth;
				}

				currValue.IncludeValue(pi, pi.Depth - (prevPoint.Depth + _start.Depth));
				prevPoint = item;
			}

			if (currValue != null)
				currValue.FinalizeValue(currValue.MaxValue.Depth - currValue.MinValue.Depth);

			return list;
		}

		// Properties
		private void SetCount(int value)
		{
			base.LockNotifyChanges();
			try
			{
				while (value < _items.Count)
					_items.RemoveAt(_items.Count - 1);

				while (value > _items.Count)
					_items.AddNew();
			}
			finally
			{
				base.UnlockNotifyChanges();
			}
		}
		
		public int Count
		{
			get { return _items.Count; }
			set { SetCount(value); }
		}
		
		public PolyLineCalcMode CalcMode
		{
			get { return _calcMode; }
			// Changing the mode forces the next Calc to run.
			set { _calcMode = value; _calcNeeded = true; }
		}

		public PathPointCollection Points
		{
			get { return _items; }
		}

		public bool CalcNeeded { get { return this._calcNeeded; } set{this._calcNeeded = value;} }

		/// <summary>
		/// In degrees, default 2, and shared by all polylines.
		/// </summary>
		public static double MinZenith
		{
			get { return _minZenith; }
			set { _minZenith = value; }
		}

		public static RateCalcMethod RateCalcMethod
		{
			get { return _rateCalcMethod; }
			set { _rateCalcMethod = value; }
		}

		// Fields
		[XmlAttribute("CalcMode")]
		private PolyLineCalcMode _calcMode = PolyLineCalcMode.Coordinates;
		/// <summary>
		/// Relative points, kept in ascending depth for the lookups.
		/// </summary>
		[XmlElement("Points"), XmlArrayItem("PathPoint", typeof(PathPoint))]
		private readonly PathPointCollection _items = new PathPointCollection();
		[NonSerialized, XmlIgnore]
		private bool _calcNeeded = true;
		private static double _minZenith = 2.0;
		private static RateCalcMethod _rateCalcMethod = RateCalcMethod.Standard;

		// Nested Types
		public struct FindPointResult
		{
			/// <summary>
			/// PointIndex is -1 without an exact match, and PrevPointIndex is -1 when no shallower
			/// point exists.
			/// </summary>
			public int PointIndex;
			public PathPoint Point;
			public int PrevPointIndex;

			public FindPointResult(int pointIndex, PathPoint point, int prevPointIndex)
			{
				this.PointIndex = pointIndex;
				this.Point = point;
				this.PrevPointIndex = prevPointIndex;
			}
		}
	}	
}
