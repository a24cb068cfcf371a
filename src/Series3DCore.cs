/*
 * Builds a 3D path from a start point and direction to an end point and direction out of up to
 * four pieces: a first and a second arc of radius r0, a straight tangent of length L, and a final
 * arc of radius r1, each arc traced by Tor from a local +Z heading. The Init overloads move the
 * inputs into a local frame (CalcStartPrms). They then get the angles by searching over the first
 * arc's roll, from a given roll, or straight from arc lengths. Next they fill world-space frames
 * and offsets (CalcAssistantPrms) and the parameter split (GetSectionPrms). GetPoint3D and
 * GetDerivative3D then map t, 0 at the start and 1 at the end, onto the pieces in proportion to
 * their lengths. The search keeps the shortest candidate that passes the arc and aim checks.
 */
namespace DraleDex.Well.Path
{
  using System;
  using DraleDex.Vectors;

  /// <summary>
  /// Holds the solved angles and derived frames of one path; every Init overload overwrites them.
  /// </summary>
  public class Series3DCore
  {
    private Vector3D _startPoint = new Vector3D();
    private Vector3D _tuvs = new Vector3D();
    private Vector3D _tuv = new Vector3D();
    private Vector3D _dT = new Vector3D();
    private Vector3D _tdT = new Vector3D();

    private Matrix3D _rM = new Matrix3D();
    private Matrix3D _rMuv = new Matrix3D();
    private Matrix3D _rMuvx = new Matrix3D();

    /// <summary>
    /// _r0 and _r1 are the radii of the arcs before and after the tangent; CalcStartPrms replaces
    /// them with the lengths of the transformed direction vectors.
    /// </summary>
    private double _r0 = 572.9577951308232;
    private double _r1 = 572.9577951308232;
    /// <summary>
    /// _t1 to _t3 are the cumulative breakpoints where the first arc, second arc and tangent end;
    /// _tl1 to _tl4 are each piece's share of the total length.
    /// </summary>
    private double _t1 = 0;
    private double _t2 = 0;
    private double _t3 = 0;
    private double _tl1 = 0;
    private double _tl2 = 0;
    private double _tl3 = 0;
    private double _tl4 = 0;
    private Series3DCoreType _seriesType;
    private double _arc1Len = 0;
    private double _arc2Len = 0;
    private double _length = 0;
    private readonly Angles _fAngles = new Angles();
    /// <summary>
    /// Number of roll samples IterateEnum takes over 360 degrees; 2880 gives 0.125 degree steps.
    /// </summary>
    private int _stepCount = 2880;
    private double _precisionArc = 2;
    private double _precisionZ = .3;
    private double _precisionDir = 15 * Math.PI / 180;
    private double _precisionXY = 10;
    /// <summary>
    /// Largest arc angle in radians that TestArcs accepts; the default equals 3π/2.
    /// </summary>
    private double _maxArcLen = 4.71238898038469;
    /// <summary>
    /// When true, GetAls_U_U1 accepts any candidate with a positive tangent length and skips
    /// TestArcs and TestFlatAimHit.
    /// </summary>
    private bool _criteriesOff = false;
    private double _roll1 = 0;
    private double _roll2 = 0;

    public Series3DCore()
    {
    }

    #region ' Публичные методы '
    /// <summary>
    /// Copies every field from src except _seriesType.
    /// </summary>
    public void Assign(Series3DCore src)
    {
      _startPoint.Assign(src._startPoint);
      _tuvs.Assign(src._tuvs);
      _tuv.Assign(src._tuv);
      _dT.Assign(src._dT);
      _tdT.Assign(src._tdT);

      _rM.Assign(src._rM);
      _rMuv.Assign(src._rMuv);
      _rMuvx.Assign(src._rMuvx);

      _r0 = src._r0;
      _r1 = src._r1;

      _fAngles.Set(src._fAngles);

      _t1 = src._t1;
      _t2 = src._t2;
      _t3 = src._t3;
      _tl1 = src._tl1;
      _tl2 = src._tl2;
      _tl3 = src._tl3;
      _tl4 = src._tl4;

      _arc1Len = src._arc1Len;
      _arc2Len = src._arc2Len;
      _length = src._length;

      _stepCount = src._stepCount;
      _precisionArc = src._precisionArc;
      _precisionZ = src._precisionZ;
      _precisionDir = src._precisionDir;
      _precisionXY = src._precisionXY;
      _criteriesOff = src._criteriesOff;

      _roll1 = src._roll1;
      _roll2 = src._roll2;


      _maxArcLen = src._maxArcLen;
    }

    /// <summary>
    /// Resets the solved geometry but keeps the start point, radii, precisions and series type;
    /// with every share at 1 and every breakpoint at 0, GetPoint3D(0) takes the second-arc branch
    /// with zero angles and returns the start point.
    /// </summary>
    public void Clear()
    {
      _tuvs.Set(0, 0, 0);
      _tuv.Set(0, 0, 0);
      _dT.Set(0, 0, 0);
      _tdT.Set(0, 0, 0);
      _rM.SetIdentity();
      _rMuv.SetIdentity();
      _rMuvx.SetIdentity();
      _fAngles.Clear();

      _t1 = 0;
      _t2 = 0;
      _t3 = 0;
      _tl1 = 1;
      _tl2 = 1;
      _tl3 = 1;
      _tl4 = 1;

      _arc1Len = 0;
      _arc2Len = 0;
      _length = 0;

      _roll1 = 0;
      _roll2 = 0;

    }

    /// <summary>
    /// The inputs are copied because CalcStartPrms overwrites p1, q0 and q1 in place; the lengths
    /// of q0 and q1 become the arc radii, and the core is cleared when no angles are found.
    /// </summary>
    public void Init(Vector3D p0, Vector3D p1, Vector3D q0, Vector3D q1)
    {
      Matrix3D matrix = new Matrix3D();
      Vector3D lp0 = new Vector3D(p0);
      Vector3D lp1 = new Vector3D(p1);
      Vector3D lq0 = new Vector3D(q0);
      Vector3D lq1 = new Vector3D(q1);

      CalcStartPrms(lp0, lp1, lq0, lq1, matrix);
      // Reset here because an Iterate that succeeded in IterateDiv leaves the flag set.
      _criteriesOff = false;
      _fAngles.Set(CalcAngles(lp1, lq0, lq1));
      if (!_fAngles.Defined)
        Clear();
      else
      {
        // CalcAssistantPrms needs the solved angles and GetSectionPrms needs the frames it builds,
        // so this order is required.
        CalcAssistantPrms(lp0, matrix);
        GetSectionPrms();
      }
    }

    /// <summary>
    /// Builds the path with no search and no middle arc (U and V are zero); each arc angle is its
    /// length over its radius, or 0 when the radius is not positive, so arc0Len 50 with r0 100
    /// gives sU 0.5 radians. Only Custom uses roll1; other types reuse roll0.
    /// </summary>
    public void Init(Vector3D p0, Vector3D q0, double roll0, double roll1, double r0, double r1, double arc0Len, double arc1Len, double tangLen)
    {
      _fAngles.Clear();

      _fAngles.sV = MathEx.ToRadian(roll0);
      _fAngles.sU = r0 > 0 ? arc0Len / r0 : 0;
      _fAngles.V = 0;
      _fAngles.U = 0;

      if (_seriesType == Series3DCoreType.Custom)
        _fAngles.V1 = MathEx.ToRadian(roll1);
      else
        _fAngles.V1 = _fAngles.sV;

      _fAngles.U1 = r1 > 0 ? arc1Len / r1 : 0;
      _fAngles.L = tangLen;

      // The end point equals the start, so only the directions shape the local frame; the end
      // direction is the final arc's tangent scaled by r1.
      Vector3D p1 = new Vector3D(p0),
               p1new = new Vector3D(p1),
               q1 = Vector3D.Normalize(q0) * r0,
               q1new = DerivativeOfTor(_fAngles.U1, _fAngles.V1) * r1;
      Matrix3D m = new Matrix3D();

      CalcStartPrms(p1, p1new, q1, q1new, m);
      // Muv must be set before CalcAssistantPrms, which uses its reverted form for the later
      // frames.
      _fAngles.Muv.Assign(Matrix3D.MatrixFromDir(DerivativeOfTor(_fAngles.sU, _fAngles.sV)));
      CalcAssistantPrms(p1, m);

      // For Custom the final arc's frame is rebuilt from the world direction at the end of the
      // first arc instead of from U and V.
      if (_seriesType == Series3DCoreType.Custom)
        _rMuvx = Matrix3D.Revert(Matrix3D.MatrixFromDir(_rM.Multiply(DerivativeOfTor(_fAngles.sU, _fAngles.sV))));

      GetSectionPrms();
    }

    /// <summary>
    /// Like the first overload but takes the first arc's roll in radians as given instead of
    /// searching; unlike it, the core is not cleared when no candidate is found.
    /// </summary>
    public void Init(Vector3D p0, Vector3D p1, Vector3D q0, Vector3D q1, double angle)
    {
      Matrix3D matrix = new Matrix3D();
      Vector3D lp0 = new Vector3D(p0);
      Vector3D lp1 = new Vector3D(p1);
      Vector3D lq0 = new Vector3D(q0);
      Vector3D lq1 = new Vector3D(q1);

      CalcStartPrms(lp0, lp1, lq0, lq1, matrix);
      _criteriesOff = false;
      AnglesByV(lp1, lq0, lq1, angle, _fAngles);
      CalcAssistantPrms(lp0, matrix);
      GetSectionPrms();
    }

    /// <summary>
    /// Rescales t to 0..1 within its piece; with shares 0.15, 0.1, 0.5 and 0.25, t 0.5 lies on the
    /// tangent at (0.5 − 0.25) / 0.5 = 0.5 of its length. Pieces with zero share are skipped, and t
    /// at or below 0 stays in the first branch when the first arc exists.
    /// </summary>
    public Vector3D GetPoint3D(double t)
    {
      Vector3D result;

      result = new Vector3D(_startPoint);
      if (_t1 > 0 && t <= _t1)
      {
        t /= _t1;
        result.Add(_rM.Multiply(Tor(t * _fAngles.sU, _fAngles.sV, _r0)));
      }
      else if (_tl2 > 0 && t <= _t2)
      {
        t = (t - _t1) / _tl2;
        result.Add(_tuvs);
        result.Add(_rMuv.Multiply(Tor(t * _fAngles.U, _fAngles.V, _r0)));
      }
      else if (_tl3 > 0 && t <= _t3)
      {
        t = (t - _t2) / _tl3;
        result.Add(_tuv);
        result.Add(_dT * _fAngles.L * t);
      }
      else if (_tl4 > 0 && t <= 1)
      {
        t = (t - _t3) / _tl4;
        result.Add(_tdT);
        result.Add(_rMuvx.Multiply(Tor(t * _fAngles.U1, _fAngles.V1, _r1)));
      }
      else if (_length > 0)
      {
        result.Add(_tdT);
        result.Add(_rMuvx.Multiply(Tor(_fAngles.U1, _fAngles.V1, _r1)));
        // Past t 1 the path goes straight along the end tangent; t 1.5 with length 200 lands 100
        // units beyond the end.
        t = (t - 1) * _length;
        result.Add(_rMuvx.Multiply(t * DerivativeOfTor(_fAngles.U1, _fAngles.V1)));
      }
      return (result);
    }

    /// <summary>
    /// Uses the same boundaries as GetPoint3D; the straight piece returns _dT, and a default vector
    /// is returned when t is past 1 and the length is not positive.
    /// </summary>
    public Vector3D GetDerivative3D(double t)
    {
      Vector3D result;

      if (_t1 > 0 && t <= _t1)
      {
        t /= _t1;
        result = _rM.Multiply(DerivativeOfTor(t * _fAngles.sU, _fAngles.sV));
      }
      else if (_t2 > 0 && t <= _t2)
      {
        t = (t - _t1) / _tl2;
        result = _rMuv.Multiply(DerivativeOfTor(t * _fAngles.U, _fAngles.V));
      }
      else if (t <= _t3)
        result = new Vector3D(_dT);
      else if (_tl4 > 0 && t <= 1)
      {
        t = (t - _t3) / _tl4;
        result = _rMuvx.Multiply(DerivativeOfTor(t * _fAngles.U1, _fAngles.V1));
      }
      else if (_length > 0)
      {
        // Beyond the finish the path goes straight on in the end direction.
        result = _rMuvx.Multiply(DerivativeOfTor(_fAngles.U1, _fAngles.V1));
      }
      else
        result = new Vector3D();

      result.ZeroAdjusting();
      return (result);
    }

    /// <summary>
    /// True when the first arc turns at most π/2 and the second and final arcs at most π either
    /// way.
    /// </summary>
    public bool IsAnglesCorrect()
    {
      bool result;

      result = !(Math.Abs(_fAngles.sU) > Math.PI / 2);
      result = result && !(Math.Abs(_fAngles.U) > Math.PI);
      result = result && !(Math.Abs(_fAngles.U1) > Math.PI);
      return (result);
    }
    #endregion
    #region ' Внутренние методы '

    /// <summary>
    /// For a fixed first-arc roll, the first arc angle solves a·sin x + b·cos x = c through Angle,
    /// both roots are tried in GetAngles, and the shorter defined result stays in anAngles. Returns
    /// its length, or int.MaxValue when none is defined, so callers can compare lengths across
    /// rolls.
    /// </summary>
    private double AnglesByV(Vector3D p, Vector3D q0, Vector3D q1, double vAngle, Angles anAngles)
    {
      int i;
      double result = int.MaxValue;

      anAngles.Clear();
      double sin = MathEx.ZeroAdjusting(Math.Sin(vAngle)),
             cos = MathEx.ZeroAdjusting(Math.Cos(vAngle)),
             r0 = q0.Length;
      Vector3D qq1 = new Vector3D(q1);
      qq1.Normalize();
      double a = qq1.X * sin * p.Z - qq1.Y * cos * p.Z - p.X * qq1.Z * sin,
             b = qq1.X * sin * r0 - qq1.Y * cos * r0 + qq1.Y * p.X,
             c = r0 * (qq1.X * sin - qq1.Y * cos);
      for (i = 1; i >= -1; i -= 2)
        GetAngles(a, b, c, p, q1, vAngle, r0, anAngles, ref result, i);
      anAngles.sV = vAngle;
      return result;
    }

    /// <summary>
    /// Tries bisection first with the checks in GetAls_U_U1 off, since IterateDiv applies its own
    /// at the end, and falls back to the full roll scan with them on.
    /// </summary>
    private Angles Iterate(Vector3D p, Vector3D q0, Vector3D q1)
    {
      Angles result = new Angles();

      _criteriesOff = true;
      if (!IterateDiv(p, q0, q1, result))
      {
        _criteriesOff = false;
        IterateEnum(p, q0, q1, _stepCount, result);
      }
      return (result);
    }

    private Angles CalcAngles(Vector3D p, Vector3D q0, Vector3D q1)
    {
      Angles result = new Angles();
      Matrix3D matrix = new Matrix3D(p, q0, q1);

      // A zero determinant takes the single roll 0 instead of a search.
      if (matrix.Determinant() == 0)
        AnglesByV(p, q0, q1, 0, result);
      else
        result = Iterate(p, q0, q1);

      return (result);
    }

    /// <summary>
    /// J fixes the final roll to 0 and S to π, matching cv1 of 1 and −1 in GetAls; other types
    /// leave it.
    /// </summary>
    private void SetSeriesType(Series3DCoreType value)
    {
      _seriesType = value;
      switch (_seriesType)
      {
        case Series3DCoreType.J:
          _fAngles.V1 = 0;
          break;
        case Series3DCoreType.S:
          _fAngles.V1 = Math.PI;
          break;
      }
    }

    #region ' Статические методы '
    /// <summary>
    /// Solves a·sin x + b·cos x = c: φ has cos φ = b/len and sin φ = a/len, and x = φ ±
    /// acos(c/len), so a 0, b 1, c 0 with sign 1 gives π/2. When |c| exceeds len the ratio is
    /// clamped to ±1, giving the nearest angle; when a and b are both near zero the result is 0.
    /// </summary>
    private static double Angle(double a, double b, double c, int sign)
    {
      double result = 0,
             len = MathEx.ZeroAdjusting(Math.Sqrt(a * a + b * b));

      if (len == 0)
        result = 0;
      else
      {
        c /= len;
        if (Math.Abs(c) > 1)
          c = c < 0 ? -1 : 1;

        result = Math.Acos(b / len);
        if (a < 0)
          result = 2 * Math.PI - result;
        result = MathEx.AngleNormInRadian(MathEx.ZeroAdjusting(result + sign * Math.Acos(c)));
      }
      return (result);
    }

    /// <summary>
    /// Passes when either arc on radius r is shorter than precision and neither arc angle reaches
    /// maxArcLen.
    /// </summary>
    private static bool TestArcs(Angles alx, double r, double precision, double maxArcLen)
    {
      bool result = (Math.Abs(alx.U * r) < precision || Math.Abs(alx.sU * r) < precision) &&
        (Math.Abs(alx.U) < maxArcLen && Math.Abs(alx.sU) < maxArcLen);

      return (result);
    }

    /// <summary>
    /// Point on an arc of radius r that starts at the origin heading along +Z and turns by u toward
    /// azimuth v; DerivativeOfTor is its unit tangent.
    /// </summary>
    private static Vector3D Tor(double u, double v, double r)
    {
      double un = 1 - Math.Cos(u);
      return new Vector3D(r * un * Math.Cos(v), r * un * Math.Sin(v), r * Math.Sin(u));
    }

    private static Vector3D DerivativeOfTor(double u, double v)
    {
      double sinU = Math.Sin(u);
      return new Vector3D(sinU * Math.Cos(v), sinU * Math.Sin(v), Math.Cos(u));
    }

    /// <summary>
    /// Planar end check in the frame after the first arc: chains second arc, tangent and final arc
    /// and needs the end within precZ along Z, within precXy in XY, and its direction within
    /// precDir of q1.
    /// </summary>
    private static bool TestFlatAimHit(Vector3D p, Vector3D q0, Vector3D q1, Angles alx, double precZ, double precXy, double precDir)
    {
      double r0 = q0.Length,
             r1 = q1.Length;
      Vector3D qq1 = new Vector3D(q1);

      qq1.Normalize();
      Vector3D p0 = Tor(alx.U, alx.V, r0),
               q0n = DerivativeOfTor(alx.U, alx.V),
               p0t = p0 + q0n * alx.L;
      Matrix3D m = Matrix3D.MatrixFromUV(alx.U, alx.V);
      m.Revert();
      Vector3D pp1 = m.Multiply(Tor(alx.U1, alx.V1, r1)) + p0t,
               qq1n = m.Multiply(DerivativeOfTor(alx.U1, alx.V1));

      pp1.Subtract(p);
      bool result = Math.Abs(pp1.Z) < precZ && pp1.Length2D < precXy && qq1n.DirEquals(qq1, precDir);
      return (result);
    }

    /// <summary>
    /// Sums absolute arc angles times radii plus L; sU 0.1, U 0.2, r0 100, L 50, U1 0.3, r1 200
    /// gives 10 + 20 + 50 + 60 = 140.
    /// </summary>
    private static double GetLength(Angles angles, double r0, double r1)
    {
      return ((Math.Abs(angles.sU) + Math.Abs(angles.U)) * r0 + angles.L + Math.Abs(angles.U1) * r1);
    }
    #endregion
    /// <summary>
    /// U comes from one root of Angle, then a and b are reused as coefficients for U1 (left 0 when
    /// r1 is 0) and L from the remaining reach. Returns the length, or int.MaxValue when L is not
    /// positive or the checks fail.
    /// </summary>
    private double GetAls_U_U1(Vector3D p, Vector3D q0, Vector3D q1, double r0, double r1, double a, double b, double c, int cv, int cv1, int sign, Angles angles)
    {
      double result = int.MaxValue;
      angles.U = Angle(a, b, c, sign);
      a = 0;
      b = 0;
      if (r1 != 0)
      {
        a = -((p.X * cv - r0) * Math.Cos(angles.U) - p.Z * Math.Sin(angles.U) + r0 - cv1 * r1) / (cv1 * r1);
        b = (q1.X * cv * Math.Cos(angles.U) - q1.Z * Math.Sin(angles.U)) / (r1 * cv1);
      }
      angles.U1 = MathEx.AngleNormInRadian(MathEx.AngleCalcInRadian(a, b));
      angles.L = p.X * Math.Sin(angles.U) * Math.Cos(angles.V) + p.Z * Math.Cos(angles.U) - (r0 * Math.Sin(angles.U) + r1 * Math.Sin(angles.U1));
      angles.Defined = angles.L > 0 && (_criteriesOff || TestArcs(angles, q0.Length, _precisionArc, _maxArcLen) && TestFlatAimHit(p, q0, q1, angles, _precisionZ, _precisionXY,
        _precisionDir));
      if (angles.Defined)
        result = GetLength(angles, r0, r1);

      return (result);
    }
    /// <summary>
    /// cv and cv1 are ±1, so V and V1 become 0 or π and both turns stay in the XZ plane; the
    /// shorter root wins, ties going to the positive one.
    /// </summary>
    private double GetAls(Vector3D p, Vector3D q0, Vector3D q1, double r0, double r1, int cv, int cv1, Angles angles)
    {
      double result;

      angles.V1 = Math.Acos(cv1);
      angles.V = Math.Acos(cv);
      Angles angles1 = new Angles(angles),
             angles2 = new Angles(angles);
      double a = q1.X * cv * cv1 - p.Z,
             b = p.X * cv + q1.Z * cv1 - r0,
             c = r1 * cv1 - r0;

      double als1 = GetAls_U_U1(p, q0, q1, r0, r1, a, b, c, cv, cv1, 1, angles1),
             als2 = GetAls_U_U1(p, q0, q1, r0, r1, a, b, c, cv, cv1, -1, angles2);
      if (als1 <= als2)
      {
        result = als1;
        angles.Set(angles1);
      }
      else
      {
        result = als2;
        angles.Set(angles2);
      }

      return (result);
    }

    /// <summary>
    /// For J and S only, a plane through the end of the second arc, whose normal comes from
    /// crossing (0,1,0) with its tangent, must put the origin and p on the same side for J and on
    /// opposite sides for S; other types always pass.
    /// </summary>
    private bool Criteria(Vector3D p, double r, Angles angles)
    {
      bool result = true;

      if (_seriesType == Series3DCoreType.J || _seriesType == Series3DCoreType.S)
      {
        Vector3D norm = new Vector3D(0, 1, 0);
        norm.Cross(DerivativeOfTor(angles.U, angles.V));
        norm.Normalize();
        Vector3D orig = Tor(angles.U, angles.V, r);
        double a = norm.Dot(orig * -1),
               b = norm.Dot(p - orig);

        switch (_seriesType)
        {
          case Series3DCoreType.J:
            result = a * b > 0;
            break;
          case Series3DCoreType.S:
            result = a * b < 0;
            break;
        }
      }

      return (result);
    }

    /// <summary>
    /// Replaces value and len only for a defined, shorter candidate that passes Criteria.
    /// </summary>
    private void GetVV(Vector3D p, Vector3D q0, Vector3D q1, double r0, double r1, Angles value, ref double len, int cv, int cv1)
    {
      Angles angles = new Angles(value);
      double tmp = GetAls(p, q0, q1, r0, r1, cv, cv1, angles);

      if (angles.Defined && tmp < len)
        if (Criteria(p, r0, angles))
        {
          value.Set(angles);
          len = tmp;
        }
    }

    /// <summary>
    /// Tries all four turn-direction pairs starting from len int.MaxValue; if none passes, value
    /// keeps what it held.
    /// </summary>
    private void Angles2D(Vector3D p, Vector3D q0, Vector3D q1, Angles value)
    {
      double len = int.MaxValue;
      double r0 = q0.Length,
             r1 = q1.Length;

      GetVV(p, q0, q1, r0, r1, value, ref len, 1, 1);
      GetVV(p, q0, q1, r0, r1, value, ref len, 1, -1);
      GetVV(p, q0, q1, r0, r1, value, ref len, -1, 1);
      GetVV(p, q0, q1, r0, r1, value, ref len, -1, -1);
    }
    
    private void SetArcSLen(double value)
    {
      _arc1Len = value;
    }

    private void SetArcFLen(double value)
    {
      _arc2Len = value;
    }

    /// <summary>
    /// Roll in degrees of the arc from p0 to p1 with start tangent q0, as reported by Arc3DCore.
    /// </summary>
    private static double CalcRoll(Vector3D p0, Vector3D p1, Vector3D q0)
    {
      Arc3DCore arc = new Arc3DCore();
      
      arc.Init(p0, q0, p1);
      return (MathEx.ToDegree(arc.AngleV));
    }
    #endregion

    /// <summary>
    /// Splits t by signed piece lengths: pieces 30, 20, 100 and 50 give length 200, shares 0.15,
    /// 0.1, 0.5 and 0.25 and breakpoints 0.15, 0.25 and 0.75. Breakpoints must be set before the
    /// roll calls, which read them through GetPoint3D and GetDerivative3D.
    /// </summary>
    private void GetSectionPrms()
    {
      _arc1Len = MathEx.ZeroAdjusting(_fAngles.sU * _r0 + _fAngles.U * _r0);
      _arc2Len = MathEx.ZeroAdjusting(_fAngles.U1 * _r1);
      _length = MathEx.ZeroAdjusting(_arc1Len + _fAngles.L + _arc2Len);


      if (_length != 0)
      {
        _tl1 = MathEx.ZeroAdjusting(_fAngles.sU * _r0) / _length;
        _tl2 = MathEx.ZeroAdjusting(_fAngles.U * _r0) / _length;
        _tl3 = MathEx.ZeroAdjusting(_fAngles.L) / _length;
        _tl4 = MathEx.ZeroAdjusting(_fAngles.U1 * _r1) / _length;
        _t1 = _tl1;
        _t2 = _t1 + _tl2;
        _t3 = _t2 + _tl3;

        // _roll1 spans the first two arcs, from t 0 to the end of the second arc; _roll2 spans the
        // final arc, from the end of the tangent to t 1.
        double t1 = _arc1Len / _length;
        _roll1 = CalcRoll(this.GetPoint3D(0), this.GetPoint3D(t1), this.GetDerivative3D(0));
        t1 = (_arc1Len + _fAngles.L) / _length;
        _roll2 = CalcRoll(this.GetPoint3D(t1), this.GetPoint3D(1), this.GetDerivative3D(t1));
      }
      else
      {
        _tl1 = 1;
        _tl2 = 1;
        _tl3 = 1;
        _tl4 = 1;
        _t1 = 0;
        _t2 = 0;
        _t3 = 0;
        _roll1 = 0;
        _roll2 = 0;
      }
    }

    /// <summary>
    /// Expresses p1 relative to p0 in the frame from q0, then turns it by the azimuth of its XY
    /// part; the combined matrix goes into matrix, q0, q1 and p1 are replaced in place, and the
    /// radii come from the transformed direction lengths.
    /// </summary>
    private void CalcStartPrms(Vector3D p0, Vector3D p1, Vector3D q0, Vector3D q1, Matrix3D matrix)
    {
      Matrix3D m = Matrix3D.MatrixFromDir(q0);

      p1.Assign(m.Multiply(p1 - p0));
      Matrix3D uvM = Matrix3D.MatrixFromUV(0, MathEx.AngleCalcInRadian(p1.X, p1.Y));
      matrix.Assign(Matrix3D.Multiply(uvM, m));
      q0.Assign(matrix.Multiply(q0));
      q1.Assign(matrix.Multiply(q1));
      p1.Assign(uvM.Multiply(p1));
      _r0 = q0.Length;
      _r1 = q1.Length;
    }

    /// <summary>
    /// _rM takes the local frame back to world, _tuvs and _tuv are offsets at the ends of the first
    /// and second arcs, _dT the tangent direction, _tdT the offset at the tangent's end and _rMuvx
    /// the final arc's frame.
    /// </summary>
    private void CalcAssistantPrms(Vector3D p0, Matrix3D matrix)
    {
      _startPoint = new Vector3D(p0);
      _rM = new Matrix3D(matrix);
      _rM.Revert();
      _rMuv = Matrix3D.Multiply(_rM, Matrix3D.Revert(_fAngles.Muv));
      _tuvs = _rM * Tor(_fAngles.sU, _fAngles.sV, _r0);
      _tuv = _tuvs + _rMuv.Multiply(Tor(_fAngles.U, _fAngles.V, _r0));
      _dT = _rMuv.Multiply(DerivativeOfTor(_fAngles.U, _fAngles.V));
      _tdT = _dT * _fAngles.L;
      _tdT.Add(_tuv);

      Matrix3D m = Matrix3D.MatrixFromUV(_fAngles.U, _fAngles.V);
      m.Revert();
      _rMuvx = Matrix3D.Multiply(_rMuv, m);
    }
    /// <summary>
    /// Combines the UV matrix with a turn by the azimuth of p in that frame.
    /// </summary>
    private static Matrix3D GetM(Vector3D p, double u, double v)
    {
      Matrix3D m1 = Matrix3D.MatrixFromUV(u, v);
      Vector3D p0 = m1.Multiply(p);
      Matrix3D m2 = Matrix3D.MatrixFromUV(0, MathEx.AngleCalcInRadian(p0.X, p0.Y));

      m2.Multiply(m1);
      return (m2);
    }

    /// <summary>
    /// Solves the remaining pieces in the frame at the end of the first arc, with pp as target and
    /// q as end direction; returns the length or int.MaxValue.
    /// </summary>
    private double AlxByQ(Vector3D pp, Vector3D q, double vAngle, double r0, double r1, Angles angles)
    {
      double result = int.MaxValue;

      angles.Muv = GetM(pp, angles.sU, vAngle);
      Angles2D(angles.Muv.Multiply(pp), angles.Muv.Multiply(DerivativeOfTor(angles.sU, angles.sV) * r0), angles.Muv.Multiply(q), angles);
      if (angles.Defined)
        result = GetLength(angles, r0, r1);
      return (result);
    }

    /// <summary>
    /// Moves the target to the end of the first arc for one root and updates angles and result only
    /// when the best candidate is defined and shorter than result.
    /// </summary>
    private void GetAngles(double a, double b, double c, Vector3D p, Vector3D q1, double vAngle, double r, Angles angles, ref double result, int sg)
    {
      Angles angles1 = new Angles(),
             angles2 = new Angles();
      double als1,
             als2;
      Angles et;

      angles1.sU = Angle(a, b, c, sg);
      angles2.sU = angles1.sU;
      Vector3D p1 = p - Tor(angles1.sU, vAngle, r);
      als1 = AlxByQ(p1, q1, vAngle, r, _r1, angles1);
      als2 = AlxByQ(p1, q1, vAngle, r, _r1, angles2);
      if (als1 <= als2)
      {
        et = angles1;
        als2 = als1;
      }
      else
        et = angles2;

      if (et.Defined && als2 < result)
      {
        angles.Set(et);
        result = als2;
      }
    }

    /// <summary>
    /// Full end check including the first arc and the Muv frame, with the same tolerances as
    /// TestFlatAimHit.
    /// </summary>
    private static bool TestAimHit(Vector3D p, Vector3D q0, Vector3D q1, Angles alx, double precZ, double precXy, double precDir)
    {
      double r0 = q0.Length,
             r1 = q1.Length;
      Vector3D qq1 = Vector3D.Normalize(q1);
      Matrix3D m = Matrix3D.Revert(alx.Muv);
      Vector3D p0 = Tor(alx.sU, alx.sV, r0) + m.Multiply(Tor(alx.U, alx.V, r0)),
               q0n = m.Multiply(DerivativeOfTor(alx.U, alx.V)),
               p0t = p0 + q0n * alx.L;
      Matrix3D uvM = Matrix3D.MatrixFromUV(alx.U, alx.V),
               uvr;
      Vector3D pp1,
               qq1n;

      uvM.Revert();
      uvr = Matrix3D.Multiply(m, uvM);
      pp1 = p0t + uvr.Multiply(Tor(alx.U1, alx.V1, r1));
      qq1n = uvr.Multiply(DerivativeOfTor(alx.U1, alx.V1));
      pp1.Subtract(p);
      bool result = Math.Abs(pp1.Z) < precZ && pp1.Length2D < precXy && qq1n.DirEquals(qq1, precDir);

      return (result);
    }

    /// <summary>
    /// Looks for a length minimum in roll ranges −90° to 0° and 0° to 90°; a range is skipped when
    /// the length rises on both sides of its start. Otherwise bisection keeps the half whose slope
    /// sign matches the start until the interval is under 1e−8 radians, about 28 halvings, and the
    /// shortest minimum passing TestArcs and TestAimHit wins.
    /// </summary>
    private bool IterateDiv(Vector3D p, Vector3D q0, Vector3D q1, Angles angles)
    {
      double minLength = int.MaxValue;
      int a = -90;
      Angles anAngles = new Angles();

      while (a < 90)
      {
        int a1 = a;
        a += 90;
        double from = MathEx.ToRadian(a1),
               to = MathEx.ToRadian(a);
        int sign = Math.Sign(AnglesByV(p, q0, q1, from - .00001, anAngles) - AnglesByV(p, q0, q1, from, anAngles));

        if (sign == -1)
          sign = Math.Sign(AnglesByV(p, q0, q1, from, anAngles) - AnglesByV(p, q0, q1, from + .00001, anAngles));

        if (sign == -1)
          continue;

        while (true)
        {
          double mid = (from + to) / 2;
          int sgn = Math.Sign(AnglesByV(p, q0, q1, mid - .00001, anAngles) - AnglesByV(p, q0, q1, mid, anAngles));

          if (sgn == sign)
            from = mid;
          else
            to = mid;

          if (Math.Abs(from - to) < .00000001)
            break;
        }
        // Re-evaluated at the midpoint so anAngles holds this roll's angles, not the last probe's.
        double len = AnglesByV(p, q0, q1, (from + to) / 2, anAngles);

        if (len < minLength)
          if (TestArcs(anAngles, q0.Length, _precisionArc, _maxArcLen))
            if (TestAimHit(p, q0, q1, anAngles, _precisionZ, _precisionXY, _precisionDir))
            {
              angles.Set(anAngles);
              minLength = len;
            }
      }
      return (angles.Defined);
    }

    /// <summary>
    /// Scans roll from −180° to 180° in steps of 360/stepCount degrees and keeps the shortest
    /// defined result.
    /// </summary>
    private bool IterateEnum(Vector3D p, Vector3D q0, Vector3D q1, double stepCount, Angles angles)
    {
      double step = 360.0 / stepCount,
             i = -180,
             minLength = int.MaxValue,
             anAngle = -180;
      Angles anAngles = new Angles();

      while (i <= 180)
      {
        double len = AnglesByV(p, q0, q1, MathEx.ToRadian(i), anAngles);

        if (anAngles.Defined && minLength > len)
        {
          minLength = len;
          anAngle = i;
        }
        i += step;
      }
        // Re-solved at the best roll because anAngles holds the last sample; with no defined
        // sample this evaluates −180°.
        AnglesByV(p, q0, q1, MathEx.ToRadian(anAngle), anAngles);
        if (anAngles.Defined)
          angles.Set(anAngles);

        return (anAngles.Defined);
    }

    #region ' Свойства '
    public double Length
    {
      get { return (_length); }
    }

    public Vector3D TangDir
    {
      get { return (Vector3D.Normalize(_dT)); }
    }

    /// <summary>
    /// This setter and those of Arc2Rad, TangLen, Arc1Len and Arc2Len only store values; Length and
    /// the breakpoints change only through Init.
    /// </summary>
    public double Arc1Rad
    {
      get { return (_r0); }
      set { _r0 = value; }
    }

    public double Arc2Rad
    {
      get { return (_r1); }
      set { _r1 = value; }
    }

    public double TangLen
    {
      get { return (_fAngles.L); }
      set { _fAngles.L = value; }
    }

    public double Arc1Len
    {
      get { return (_arc1Len); }
      set { SetArcSLen(value); }
    }

    public double Arc2Len
    {
      get { return (_arc2Len); }
      set { SetArcFLen(value); }
    }

    public double Roll1
    {
      get { return (_roll1); }
      set { _roll1 = value; }
    }

    public double Roll2
    {
      get { return (_roll2); }
      set { _roll2 = value; }
    }

    public Series3DCoreType SeriesType
    {
      get { return (_seriesType); }
      set { SetSeriesType(value); }
    }

    /// <summary>
    /// Only IterateEnum reads this.
    /// </summary>
    public int StepCount
    {
      get { return (_stepCount); }
      set { _stepCount = value; }
    }

    public double PrecisionArc
    {
      get { return (_precisionArc); }
      set { _precisionArc = value; }
    }

    public double PrecisionXY
    {
      get { return (_precisionXY); }
      set { _precisionXY = value; }
    }

    public double PrecisionZ
    {
      get { return (_precisionZ); }
      set { _precisionZ = value; }
    }

    /// <summary>
    /// In radians.
    /// </summary>
    public double PrecisionDir
    {
      get { return (_precisionDir); }
      set { _precisionDir = value; }
    }

    public double MaxArcLen
    {
      get { return (_maxArcLen); }
      set { _maxArcLen = value; }
    }
    #endregion
  }
}
