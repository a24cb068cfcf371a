/*
 * Builds trajectory sections from two curve cores: Series3D and its J and S variants hand their
 * geometry to a Series3DCore, and Spline hands it to a cubic Hermite SplineCore. Calc turns the
 * start and aim angles into direction vectors whose lengths carry an arc radius or a rate-based
 * tangent length, initialises the core and stores the section length. GetPoint maps t from 0 to 1
 * onto the core, and GetPointInfo adds rates against a neighbour point. Sampling reads the core
 * and _length, so it depends on Calc having run.
 */
using System;
using System.Xml.Serialization;

using DraleDex.Basis;
using DraleDex.LocalizableAttributes;
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	#region Пространственный интервал из двух дуг и касательной

	/// <summary>
	/// Section of a start arc, a tangent and a final arc, fitted by the core to the aim and the
	/// finish direction, or laid again from its stored design when AimType is Calc.
	/// </summary>
	[XmlRoot("Series3D")]
	public class Series3D: Section
	{
		#region Переменные

		protected readonly Series3DCore _core = new Series3DCore();

		#endregion

		#region Методы

		public override Section Clone()
		{
			Series3D result = new Series3D();
			result.Assign(this);
			return result;
		}

		/// <summary>
		/// The core is copied only when the source is also a Series3D; it keeps its own series
		/// type.
		/// </summary>
		public override void Assign(EntityBase source)
		{
			base.Assign(source);
			Series3D src = source as Series3D;
			if (src != null)
				_core.Assign(src._core);
		}

		protected override void Calc()
		{
			Vector3D startDir = new Vector3D(MathEx.ToRadian(_start.Azimuth), MathEx.ToRadian(_start.Zenith));
			// For a Face or User aim the core is fitted to reach _aim. For Calc it is rebuilt from
			// its own stored rolls, radii and arc and tangent lengths, so _aim plays no part.
			if (AimType != SectionAimType.Calc)
			{
				// The lengths of the two directions are the radii of the first and final arcs.
				startDir.Multiply(_core.Arc1Rad);
				_core.Init(_start, _aim, startDir, FinishVector);
			}
			else
				_core.Init(_start, startDir, _core.Roll1, _core.Roll2, _core.Arc1Rad, _core.Arc2Rad,
					_core.Arc1Len, _core.Arc2Len, _core.TangLen);
			_length = _core.Length;
		}

		public override void GetVector(double t, Vector3D v)
		{
			v.Assign(_core.GetPoint3D(t));
		}

		public override void GetPoint(double t, PathPoint p)
		{
			// At t == 0 the point equals _start rather than a value derived from the core, and
			// GetEllipsoidValues is not called.
			if (t == 0)
			{
				p.Assign(_start);
				return;
			}

			((Vector3D)p).Assign(_core.GetPoint3D(t));
			// Depth grows linearly with t: a start depth of 1000 and a length of 300 give 1150 at
			// t = 0.5.
			p.Depth = _start.Depth + t * _length;
			// Azimuth and zenith follow the curve's tangent, taken from the core's derivative at
			// t.
			MathEx.AngleCalcInDegree(_core.GetDerivative3D(t), out p._azimuth, out p._zenith);
			GetEllipsoidValues(t, p);
		}

		public override void GetPointInfo(double t, PointInfo pi)
		{
			GetPoint(t, pi);
			// Guards the division in 1 / _length; a zero-length section gets all three rates set
			// to zero.
			if (_length > 0)
			{
				// The neighbour point for rates is one length unit away in t, as on a spline.
				double step = 1 / _length;
				double prev = t - step;

				// Near the start the neighbour moves ahead instead: with a length of 200 the step
				// is 0.005, so at t = 0.002 prev would be -0.003 and becomes 0.007.
				if (prev < 0)
					prev = t + step;

				PolyLine.CalcRates(GetPoint(prev), pi, pi);
			}
			else
			{
				pi.Rate = 0;
				pi.AzimuthRate = 0;
				pi.ZenithRate = 0;
			}
			pi.Displacement = pi.Length2D;
		}

		/// <summary>
		/// A single interval from the start with zero rates to the finish, as on a spline.
		/// </summary>
		public override PathIntervalCollection GetIntervals(PathIntervalsCalcParams parameters)
		{
			PathIntervalCollection result = new PathIntervalCollection();
			PathInterval item = new PathInterval();
			result.Add(item);
			// A new PointInfo from Start with its three rates zeroed seeds both MinValue and
			// MaxValue before Finish is included.
			PointInfo pi = new PointInfo(Start);
			pi.AzimuthRate = 0;
			pi.ZenithRate = 0;
			pi.Rate = 0;
			item.MinValue.Assign(pi);
			item.MaxValue.Assign(pi);
			item.IncludeValue(Finish, 1);
			item.FinalizeValue(2);
			return result;
		}

		#endregion

		#region Свойства

		/// <summary>
		/// The aim direction, scaled by the radius of the final arc.
		/// </summary>
		protected virtual Vector3D FinishVector
		{
			get
			{
				Vector3D result = new Vector3D(MathEx.ToRadian(_aim.Azimuth), MathEx.ToRadian(_aim.Zenith));
				result.Multiply(_core.Arc2Rad);
				return result;
			}
		}

		#endregion
	}

	#endregion

	#region J-образный интервал с радиусом. По бурильщицки.

	/// <summary>
	/// A Series3D with a J core whose finish direction is the aim direction brought into the plane
	/// that holds the start direction and the chord from start to aim.
	/// </summary>
	[XmlRoot("JSection")]
    [LocalizableDisplayNameAttribute(typeof(AttributeValues), "J section")]
	public class JSection: Series3D
	{
		#region Методы

		public JSection()
			: base()
		{
			_core.SeriesType = Series3DCoreType.J;
		}

		public override Section Clone()
		{
			JSection result = new JSection();
			result.Assign(this);
			return result;
		}

		#endregion

		#region Свойства

		protected override Vector3D FinishVector
		{
			get
			{
				Vector3D v = new Vector3D();
				v.Assign(_aim);
				v.Subtract(_start);
				v.Normalize();

				Vector3D n = new Vector3D(MathEx.ToRadian(_start.Azimuth), MathEx.ToRadian(_start.Zenith));
				Vector3D n1 = new Vector3D(v);
				n1.Cross(n);
				n1.Normalize();
				Vector3D result = base.FinishVector;

				// n1 has zero length, for example when the chord runs along the start direction;
				// the base aim vector is then returned as is.
				if (n1.Length > 0)
				{
					Vector3D na = new Vector3D(result);
					na.Cross(n1);
					na.Normalize();

					if (na.Length > 0)
					{
						// n1 is the normal of the plane through the start direction and the chord.
						// na is perpendicular to both n1 and the aim direction, so n1 × na is the
						// aim direction projected into that plane.
						n1.Cross(na);
						n1.Normalize();

						// The cross products fix only the line, not its sense; this flip makes the
						// projected direction point the same way as the aim direction.
						if (n1.Dot(result) < 0)
							n1.Multiply(-1);
					}

					result.Assign(n1);
					result.Multiply(_core.Arc2Rad);
				}

				return result;
			}
		}

		#endregion
	}

	#endregion

	#region S-образный интервал с радиусом

	[LocalizableDisplayNameAttribute(typeof(AttributeValues), "S section")]
    [XmlRoot("SSection")]
	public class SSection: JSection
	{
		#region Методы

		public SSection()
			: base()
		{
			_core.SeriesType = Series3DCoreType.S;
		}

		public override Section Clone()
		{
			SSection result = new SSection();
			result.Assign(this);
			return result;
		}

		#endregion

		#region Свойства

		protected override Vector3D FinishVector
		{
			get
			{
				// The finish direction is fixed along the Z axis with length Arc2Rad, whatever the
				// aim's azimuth and zenith.
				return new Vector3D(0, 0, _core.Arc2Rad);
			}
		}

		#endregion
	}

	#endregion

	#region Сплайн (интервал по бурильщицки)

	[XmlRoot("Spline")]
    [LocalizableDisplayNameAttribute(typeof(AttributeValues), "Spline")]
	public class Spline: Section
	{
		#region Переменные

		private readonly SplineCore _core = new SplineCore();

		/// <summary>
		/// Default rate used for the start tangent in Calc; StartRate and FinishRate expose the two
		/// fields.
		/// </summary>
		[XmlAttribute("StartRate")]
		private double _startRate = 0.1;
		[XmlAttribute("FinishRate")]
		private double _finishRate = 0.1;

		#endregion

		#region Методы

		public override Section Clone()
		{
			Spline result = new Spline();
			result.Assign(this);
			return result;
		}

		public override void Assign(EntityBase source)
		{
			base.Assign(source);
			Spline src = source as Spline;
			if (src != null)
			{
				_core.Assign(src._core);
				StartRate = src.StartRate;
				FinishRate = src.FinishRate;
			}
		}

		protected override void Calc()
		{
			Vector3D startDir = new Vector3D(MathEx.ToRadian(_start.Azimuth), MathEx.ToRadian(_start.Zenith));
			Vector3D finishDir = new Vector3D(MathEx.ToRadian(_aim.Azimuth), MathEx.ToRadian(_aim.Zenith));
			// Tangent length is 180 / π / rate: a rate of 0.1 gives about 573 and a rate of 1
			// about 57.3. A rate of zero or below gives a fixed 100000.
			startDir.Multiply(_startRate > 0 ? 180 / Math.PI / _startRate : 100000);
			finishDir.Multiply(_finishRate > 0 ? 180 / Math.PI / _finishRate : 100000);
			_core.Init(_start, _aim, startDir, finishDir);
			// Measured by chord doubling in SplineCore with a tolerance of 0.5.
			_length = _core.SplineLength(0.5);
		}

		public override void GetVector(double t, Vector3D v)
		{
			if (t == 0)
				v.Assign(Start);
			else
				v.Assign(_core.GetPoint(t));
		}

		public override void GetPoint(double t, PathPoint p)
		{
			if (t == 0)
				p.Assign(_start);
			else
			{
				p.Assign(_core.GetPoint(t));
				p.Depth = _start.Depth + t * _length;
				Vector3D d = _core.GetDerivative(t);
				MathEx.AngleCalcInDegree(d, out p._azimuth, out p._zenith);
			}
		}

		public override void GetPointInfo(double t, PointInfo pi)
		{
			GetPoint(t, pi);
			if(_length > 0)
			{
				// Same neighbour choice as Series3D.GetPointInfo: t - 1/_length, or t + 1/_length
				// when that would fall below 0.
				double step = 1 / _length;
				double prev = t - step;

				if (prev < 0)
					prev = t + step;

				PathPoint p0 = GetPoint(prev);
				PolyLine.CalcRates(p0, pi, pi);
			}
			else
			{
				pi.Rate = 0;
				pi.AzimuthRate = 0;
				pi.ZenithRate = 0;
			}
			pi.Displacement = pi.Length2D;
		}

		public override PathIntervalCollection GetIntervals(PathIntervalsCalcParams parameters)
		{
			PathIntervalCollection result = new PathIntervalCollection();
			PathInterval item = new PathInterval();
			result.Add(item);
			PointInfo pi = new PointInfo(Start);
			pi.AzimuthRate = 0;
			pi.ZenithRate = 0;
			pi.Rate = 0;
			item.MinValue.Assign(pi);
			item.MaxValue.Assign(pi);
			item.IncludeValue(Finish, 1);
			item.FinalizeValue(2);
			return result;
		}

		#endregion

		#region Свойства

		public double StartRate
		{
			get {   return _startRate;}
			set { _startRate = value;}
		}

		public double FinishRate
		{
			get { return _finishRate;}
			set { _finishRate = value;}
		}

		#endregion
	}

	#endregion

	#region Ядро сплайна

	/// <summary>
	/// Cubic Hermite curve from p0 to p1 with the end tangents t0 and t1, for t from 0 to 1.
	/// </summary>
	public class SplineCore
	{
		private readonly Vector3D _p0 = new Vector3D();
		private readonly Vector3D _p1 = new Vector3D();
		private readonly Vector3D _t0 = new Vector3D();
		private readonly Vector3D _t1 = new Vector3D();

		public void Init(Vector3D p0, Vector3D p1, Vector3D t0, Vector3D t1)
		{
			_p0.Assign(p0);
			_p1.Assign(p1);
			_t0.Assign(t0);
			_t1.Assign(t1);
		}

		public void Assign(SplineCore src)
		{
			Init(src._p0, src._p1, src._t0, src._t1);
		}

		private Vector3D Combine(double h0, double g0, double h1, double g1)
		{
			return _p0 * h0 + _t0 * g0 + _p1 * h1 + _t1 * g1;
		}

		public Vector3D GetPoint(double t)
		{
			double t2 = t * t, t3 = t2 * t;
			// Hermite basis weights: at t = 0 they are 1, 0, 0, 0, giving p0; at t = 1 they are 0,
			// 0, 1, 0, giving p1.
			return Combine(2 * t3 - 3 * t2 + 1, t3 - 2 * t2 + t, 3 * t2 - 2 * t3, t3 - t2);
		}

		public Vector3D GetDerivative(double t)
		{
			double t2 = t * t;
			// At t = 0 these weights are 0, 1, 0, 0 and at t = 1 they are 0, 0, 0, 1. The curve
			// therefore leaves along t0 and arrives along t1.
			return Combine(6 * t2 - 6 * t, 3 * t2 - 4 * t + 1, 6 * t - 6 * t2, 3 * t2 - 2 * t);
		}

		/// <summary>
		/// The curve's length as a sum of chords, their number doubled until two sums differ by
		/// less than precision.
		/// </summary>
		public double SplineLength(double precision)
		{
			double prev, length = (_p1 - _p0).Length;
			int count = 1;
			do
			{
				prev = length;
				// Pieces go 2, 4, 8 and so on. A chord of 100 and a two-piece sum of 100.4 differ
				// by 0.4, so with precision 0.5 the loop stops and returns 100.4.
				count *= 2;
				length = 0;
				Vector3D p = GetPoint(0);
				for (int i = 1; i <= count; i++)
				{
					Vector3D next = GetPoint((double)i / count);
					length += (next - p).Length;
					p = next;
				}
			} while (Math.Abs(length - prev) >= precision);
			return length;
		}
	}

	#endregion
}
