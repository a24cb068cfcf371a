using System;
using System.Xml.Serialization;

using DraleDex.Basis;
using DraleDex.LocalizableAttributes;
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	#region J-образный интервал с радиусом. По бурильщицки.

	/// <summary>
	/// J-shaped section that bends from the start direction toward the aim. It reuses the Series3D
	/// core with the series type set to J, and only the finish direction differs from the base.
	/// </summary>
	[XmlRoot("JSection")]
    [LocalizableDisplayNameAttribute(typeof(AttributeValues), "J section")]
	public class JSection: Series3D
	{
		#region Методы

		public JSection()
			: base()
		{
			// The series type must be set after the base constructor, so that the core is already
			// built.
			_core.SeriesType = Series3DCoreType.J;
		}

		/// <summary>
		/// Clone copies the state through Assign, so any new field must also be copied in Assign.
		/// </summary>
		public override Section Clone()
		{
			JSection result = new JSection();
			result.Assign(this);
			return result;
		}

		#endregion

		#region Свойства

		/// <summary>
		/// The finish direction is projected into the plane spanned by the start direction and the
		/// chord to the aim, then scaled by Arc2Rad.
		/// </summary>
		protected override Vector3D FinishVector
		{
			get
			{
				Vector3D v = new Vector3D();
				v.Assign(_aim);
				v.Subtract(_start);
				v.Normalize();

				// This is the unit start direction, built from azimuth and zenith in radians.
				Vector3D n = new Vector3D(MathEx.ToRadian(_start.Azimuth), MathEx.ToRadian(_start.Zenith));
				Vector3D n1 = new Vector3D(v);
				// n1 is the normal of the plane holding the chord and the start direction. It has
				// zero length when the aim lies along the start direction.
				n1.Cross(n);
				n1.Normalize();
				Vector3D result = base.FinishVector;

				// A zero normal means the plane is undefined, so the base finish vector is
				// returned unchanged.
				if (n1.Length > 0)
				{
					Vector3D na = new Vector3D(result);
					na.Cross(n1);
					na.Normalize();

					if (na.Length > 0)
					{
						// Crossing the plane normal with na gives the in-plane direction nearest
						// the base finish vector.
						n1.Cross(na);
						n1.Normalize();

						// The sign is flipped so the result does not point against the base finish
						// direction.
						if (n1.Dot(result) < 0)
							n1.Multiply(-1);
					}

					// If na had zero length, n1 is still the plane normal here and is scaled as it
					// is.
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

	/// <summary>
	/// S-shaped section, built like the J section but with the series type set to S.
	/// </summary>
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
				// The finish direction is always vertical, scaled by Arc2Rad, whatever the aim
				// azimuth and zenith are.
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

		/// <summary>
		/// The core holds the curve built in Calc. GetPoint and GetVector read from it.
		/// </summary>
		private readonly SplineCore _core = new SplineCore();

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

		/// <summary>
		/// The core and both rates are copied only when the source is also a Spline.
		/// </summary>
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
			// A rate of zero or less gives a fixed large tangent of 100000. For a rate of 1
			// degree, the tangent length is 180/π, about 57.3.
			startDir.Multiply(_startRate > 0 ? 180 / Math.PI / _startRate : 100000);
			finishDir.Multiply(_finishRate > 0 ? 180 / Math.PI / _finishRate : 100000);
			_core.Init(_start, _aim, startDir, finishDir);
			// Length is estimated by SplineLength with the argument 0.5.
			_length = _core.SplineLength(0.5);
		}

		public override void GetVector(double t, Vector3D v)
		{
			// At t of 0 the exact start is returned rather than the curve value.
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
				// Depth is taken as linear in t along the estimated length. At t = 0.5 with a
				// length of 200, depth is start + 100.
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
				// The neighbour point for rates is one length unit away in t. Near the start it is
				// taken after t, so it never goes below 0.
				double step = 1 / _length;
				double prev = t - step;

				if (prev < 0)
					prev = t + step;

				PathPoint p0 = GetPoint(prev);
				PolyLine.CalcRates(p0, pi, pi);
			}
			else
			{
				// With zero length the rates would divide by nothing, so they are set to zero.
				pi.Rate = 0;
				pi.AzimuthRate = 0;
				pi.ZenithRate = 0;
			}
			pi.Displacement = pi.Length2D;
		}

		/// <summary>
		/// A spline always gives a single interval running from the start with zero rates to the
		/// finish.
		/// </summary>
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
}
