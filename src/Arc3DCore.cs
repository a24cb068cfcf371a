using System;
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
    /// <summary>
    /// Represents a circular arc.
    /// </summary>
    public sealed class Arc3DCore
    {
        private double _angleV;

        private readonly Matrix3D _matrix = new Matrix3D();
        private readonly Vector3D _start = new Vector3D();
        private double _angleU;
        private double _radius;
        private double _length;

        #region static methods

        /// <summary>
        /// Solves a·sin(x) + b·cos(x) = c for an angle in [0, 2pi), taking the plus branch first
        /// and the minus branch only if that gives zero. When a and b are both zero it returns 0.
        /// </summary>
        private static double Angle(double a, double b, double c)
        {
            if (MathEx.IsZero(a) && MathEx.IsZero(b))
                return 0;

            var ret = Angle(a, b, c, 1);
            if (ret == 0)
                ret = Angle(a, b, c, -1);
            return ret;
        }

        private static double Angle(double a, double b, double c, int sign)
        {
            var len = MathEx.ZeroAdjusting(Math.Sqrt(a*a + b*b));
            if (len == 0)
                return 0;

            // c is scaled by the length of (a, b) and clamped to [-1, 1], so Acos never gets a
            // value outside its domain.
            c /= len;

            if (Math.Abs(c) > 1)
                c = (c < 0) ? -1 : 1;

            var
            angle = Math.Acos(b/len);
            // Acos gives only [0, pi]; a negative a puts the base angle in the lower half.
            if (a < 0)
                angle = MathEx.DoublePI - angle;

            angle += sign*Math.Acos(c);
            angle = MathEx.ZeroAdjusting(MathEx.AngleNormInRadian(angle));

            return angle;
        }

        /// <summary>
        /// Point on an arc of radius r bent by u in the local frame whose Z axis is the start
        /// tangent, turned by v about it. At u = 0 it is the origin; at u = pi/2 it lies at height
        /// r and offset r.
        /// </summary>
        private static Vector3D Tor(double u, double v, double r)
        {
            var u0 = 1 - Math.Cos(u);
            var x = new Vector3D(r*u0*Math.Cos(v), r*u0*Math.Sin(v), r*Math.Sin(u));
            return x;
        }

        /// <summary>
        /// Unit tangent of Tor for the same u and v; at u = 0 it is the Z axis.
        /// </summary>
        private static Vector3D DerivativeOfTor(double u, double v)
        {
            var s = Math.Sin(u);
            return new Vector3D(s*Math.Cos(v), s*Math.Sin(v), Math.Cos(u));
        }

        #endregion


        #region Core functions

        /// <summary>
        /// Assigns the properties of the specified <c cref="Arc3DCore">source</c>.
        /// </summary>
        /// <param name="source">The A source from where the properties are read.</param>
        public void Assign(Arc3DCore source)
        {
            _matrix.Assign(source._matrix);
            _start.Assign(source._start);
            _angleV = source._angleV;
            _angleU = source._angleU;
            _radius = source._radius;
            _length = source._length;
        }

        /// <summary>
        /// Initializes this instance using start point, start (tangent to <see cref="Arc3DCore"/>) direction, rotation angle,
        /// radius of curvature and length as parameters.
        /// </summary>
        /// <param name="p0">The starting point of the <see cref="Arc3DCore"/>.</param>
        /// <param name="q0">The initial direction of the <see cref="Arc3DCore"/>.</param>
        /// <param name="roll">The rotation angle of the <see cref="Arc3DCore"/>, in radians.</param>
        /// <param name="r">The radius of the <see cref="Arc3DCore"/>.</param>
        /// <param name="length">The length of the <see cref="Arc3DCore"/>.</param>
        public void Init(Vector3D p0, Vector3D q0, double roll, double r, double length)
        {
            _start.Assign(p0);
            _radius = r;
            _length = length;

            // A zero radius leaves the bending angle at zero, so the arc is treated as a line
            // through IsLine.
            if (MathEx.CompareValue(0, r) != 0)
                _angleU = length/r;
            else
                _angleU = 0;

            _angleV = roll;

            var matrix = Matrix3D.MatrixFromDir(q0);
            // The matrix from the direction maps world to local; its inverse maps local arc points
            // back to world.
            matrix.Revert();
            _matrix.Assign(matrix);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="p0">The starting point of the <see cref="Arc3DCore"/>.</param>
        /// <param name="q0">The intial direction of the <see cref="Arc3DCore"/>.</param>
        /// <param name="p1">The ending point of the <see cref="Arc3DCore"/>.</param>
        /// <remarks>Ищем Arc, который начинается в точке P0 в направлении
        ///	q0 и заканчивается в точке P1 (причем q1 не задан!) оно,
        ///	конечно существует не всегда. Однако можно видеть, что если
        ///	мы производим поворот Arc кругом отрезка PQ параллельного p0,
        ///	то направление в конечной точке Arc "пробегает" линию кривой
        ///	постоянной кривизны, являющейся сечением сферы с центром в
        ///	точке p1. Поэтому нужную точку можно найти следующим образом:
        ///	находим точку p0' = Mp0, такую, что q0'= p0' - p1
        ///	имеет единственную z-координату. Искомая дуга определяется
        ///	как поворот q0' вокруг этой z - оси, поэтому угол поворота,
        ///	равный нулю, определяется из условия
        /// //tgNu = xy(p0' - p1)/z(p0' - p1); Arc->angleU = Arc->scale = length(p0 - p1);	</remarks>
        public void Init(Vector3D p0, Vector3D q0, Vector3D p1)
        {
            _start.Assign(p0);
            _length = 0;
            // Infinite radius is the line marker for IsLine until an arc is found below.
            _radius = double.PositiveInfinity;

            var matrix = Matrix3D.MatrixFromDir(q0);
            Vector3D d = p1 - p0;
            // d in the local frame, where the start tangent is +Z.
            Vector3D tmp = matrix.Multiply(d);

            matrix.Revert();
            _matrix.Assign(matrix);

            Vector3D q1 = Vector3D.Normalize(tmp) ;
            // The target lies straight ahead, so the result is a line with length equal to the
            // distance.
            if (q1.Equals(new Vector3D(0, 0, 1)))
            {
                _length = d.Length;
                _angleV = 0;
                _angleU = 0;
            }
            else
            {
                _angleV = MathEx.ZeroAdjusting(MathEx.AngleCalcInRadian(tmp.X, tmp.Y));
                double sin1 = MathEx.ZeroAdjusting(Math.Sin(_angleV));
                double cos1 = MathEx.ZeroAdjusting(Math.Cos(_angleV));

                _angleU = (sin1 != 0 ? Angle(tmp.Y, sin1 * tmp.Z, sin1 * tmp.Z) : Angle(tmp.X, cos1 * tmp.Z, cos1 * tmp.Z));

                double sin2 = MathEx.ZeroAdjusting(Math.Sin(_angleU));
                double cos2 = MathEx.ZeroAdjusting(Math.Cos(_angleU));

                if (sin2 != 0)
                {
                    // Uses Tor's Z component, r·sin(u) = tmp.Z.
                    _radius = tmp.Z/sin2;
                    _length = _radius*_angleU;
                }
                else if (cos2 != 1)
                {
                    // When sin(u) is zero, the radius comes from the lateral components, r·(1 −
                    // cos u)·sin v or cos v.
                    if (sin1 != 0)
                        _radius = tmp.Y/((1 - cos2)*sin1);
                    else
                        _radius = tmp.X/((1 - cos2)*cos1);
                    _length = _radius*_angleU;
                }
                else
                {
                    //linear
                    _length = d.Length;
                }
            }
        }

        /// <summary>
        /// Initializes this instance using starting point, initial and final directions and radius of curvature
        /// as parameters.
        /// </summary>
        /// <param name="p0">The starting point of the <see cref="Arc3D"/>.</param>
        /// <param name="q0">The intial direction of the <see cref="Arc3D"/>.</param>
        /// <param name="q1">The final direction of the <see cref="Arc3D"/>.</param>
        /// <param name="radius">The radius of the <see cref="Arc3D"/>.</param>
        public void Init(Vector3D p0, Vector3D q0, Vector3D q1, double radius)
        {
            _radius = radius;

            var matrix = Matrix3D.MatrixFromDir(q0);
            // The final direction in the local frame; its angle from +Z is the bending angle and
            // its heading about Z is the roll.
            Vector3D tmp = matrix.Multiply(q1);

            var angleV = MathEx.AngleCalcInRadian(tmp.X, tmp.Y);
            var angleU = MathEx.AngleCalcInRadian(tmp.Z, tmp.Length2D);

            _start.Assign(p0);
            _angleU = angleU;
            _angleV = angleV;
            _matrix.Assign(matrix);
            _matrix.Revert();
        }

        /// <summary>
        /// Initializes this instance using starting point, initial and final directions and length.
        /// </summary>
        /// <param name="p0">The starting point of the <see cref="Arc3D"/>.</param>
        /// <param name="q0">The intial direction of the <see cref="Arc3D"/>.</param>
        /// <param name="q1">The final direction of the <see cref="Arc3D"/>.</param>
        /// <param name="length">The length of the <see cref="Arc3D"/>.</param>
        public void InitByLength(Vector3D p0, Vector3D q0, Vector3D q1, double length)
        {
            var matrix = Matrix3D.MatrixFromDir(q0);
            Vector3D tmp = matrix.Multiply(q1);

            var angleV = MathEx.AngleCalcInRadian(tmp.X, tmp.Y);
            var angleU = MathEx.AngleCalcInRadian(tmp.Z, tmp.Length2D);

            _start.Assign(p0);
            _angleU = angleU;
            _angleV = angleV;
            // A zero bending angle gives radius 0, which IsLine treats as a line of the given
            // length.
            _radius = (angleU != 0 ? length / angleU : 0);
            _length = length;
            _matrix.Assign(matrix);
            _matrix.Revert();
        }

        /// <summary>
        /// Initializes this instance using starting point, difference of Z-coordinates, initial and final directions
        /// as parameters.
        /// </summary>
        /// <param name="p0">The starting point of the <see cref="Arc3DCore"/>.</param>
        /// <param name="q0">The intial direction of the <see cref="Arc3DCore"/>.</param>
        /// <param name="dz">The difference between ending and starting Z-coordinates.</param>
        /// <param name="q1">The final direction of the <see cref="Arc3DCore"/>.</param>
        public void Init(Vector3D p0, Vector3D q0, double dz, Vector3D q1)
        {
            var matrix = Matrix3D.MatrixFromDir(q0);
            Vector3D tmp = matrix.Multiply(q1);

            var angleV = MathEx.AngleCalcInRadian(tmp.X, tmp.Y);
            var angleU = MathEx.AngleCalcInRadian(tmp.Z, tmp.Length2D);

            // Solves for the radius together with two unknowns in the third column; only u.Z is
            // kept as the radius. If Gauss fails, the radius is left unchanged.
            var m = new Matrix3D(new double[] {
            //----------0--------|--------1--------|---------2---------|
            /* 0 */ matrix.A0.X, matrix.A0.Y, -(1 - Math.Cos(angleU)) * Math.Cos(angleV),
            /* 1 */ matrix.A1.X, matrix.A1.Y, -(1 - Math.Cos(angleU)) * Math.Sin(angleV),
            /* 2 */ matrix.A2.X, matrix.A2.Y, -Math.Sin(angleU)});
            var u = new Vector3D();

            if (m.Gauss(new Vector3D(matrix.A0.X * p0.X + matrix.A0.Y * p0.Y - matrix.A0.Z * dz,
                                     matrix.A1.X * p0.X + matrix.A1.Y * p0.Y - matrix.A1.Z * dz,
                                     matrix.A2.X * p0.X + matrix.A2.Y * p0.Y - matrix.A2.Z * dz), u))
                _radius = u.Z;

            _start.Assign(p0);
            _angleU = angleU;
            _angleV = angleV;
            _matrix.Assign(matrix);
            _matrix.Revert();
        }

        /// <summary>
        /// Initializes this instance using starting point, difference of Z-coordinates, initial direction, rotation angle and a given radius of curvature
        /// as parameters.
        /// </summary>
        /// <param name="p0">The starting point of the <see cref="Arc3D"/>.</param>
        /// <param name="q0">The intial direction of the <see cref="Arc3D"/>.</param>
        /// <param name="dz">The difference between ending and starting Z-coordinates.</param>
        /// <param name="roll">The rotation angle of the the <see cref="Arc3D"/>, in radians.</param>
        /// <param name="r">The radius of the <see cref="Arc3D"/>.</param>
        public void InitByZRollRadius(Vector3D p0, Vector3D q0, double dz, double roll, double r)
        {
            _start.Assign(p0);
            _radius = r;
            _angleV = roll;

            var matrix = Matrix3D.MatrixFromDir(q0);
            _matrix.Assign(matrix);
            _matrix.Revert();

            // A radius that is not positive falls through to the straight-line case below.
            if (MathEx.CompareValue(r, 0) > 0)
            {
                var cos1 = Math.Cos(roll);
                var sin1 = Math.Sin(roll);

                double a11, a12, a21, a22, b1, b2, b3, b4, b5;

                // Eliminates one horizontal component using whichever of A2.X and A2.Y is
                // non-zero, to avoid dividing by zero.
                if (!MathEx.IsZero(matrix.A2.X))
                {
                    a11 = matrix.A0.Y - matrix.A0.X * matrix.A2.Y / matrix.A2.X;
                    b1 = (matrix.A0.Z - matrix.A0.X * matrix.A2.Z / matrix.A2.X) * dz - r * cos1;
                    b2 = -r * cos1;
                    a21 = -r * matrix.A0.X / matrix.A2.X;
                    a12 = matrix.A1.Y - matrix.A1.X * matrix.A2.Y / matrix.A2.X;
                    b3 = (matrix.A1.Z - matrix.A1.X * matrix.A2.Z / matrix.A2.X) * dz - r * sin1;
                    b4 = -r * sin1;
                    a22 = -r * matrix.A1.X / matrix.A2.X;
                }
                else if (!MathEx.IsZero(matrix.A2.Y))
                {
                    a11 = matrix.A0.X - matrix.A0.Y * matrix.A2.X / matrix.A2.Y;
                    b1 = (matrix.A0.Z - matrix.A0.Y * matrix.A2.Z / matrix.A2.Y) * dz - r * cos1;
                    b2 = -r * cos1;
                    a21 = -r * matrix.A0.Y / matrix.A2.Y;
                    a12 = matrix.A1.X - matrix.A1.Y * matrix.A2.X / matrix.A2.Y;
                    b3 = (matrix.A1.Z - matrix.A1.Y * matrix.A2.Z / matrix.A2.Y) * dz - r * sin1;
                    b4 = -r * sin1;
                    a22 = -r * matrix.A1.Y / matrix.A2.Y;
                }
                else
                {
                    // When both are zero, the bending angle comes from the vertical rise alone; the
                    // argument is clamped to [-1, 1], as in Angle.
                    b5 = Math.Asin(Math.Max(-1, Math.Min(1, matrix.A2.Z * dz / r)));
                    _angleU = MathEx.AngleNormInRadian(b5);
                    return;
                }

                if (MathEx.IsZero(a11))
                    b5 = Angle(a21, b2, b1);
                else if (MathEx.IsZero(a12))
                    b5 = Angle(a22, b4, b3);
                else
                {
                    double m = a11/a12;
                    b5 = Angle(a21 - m*a22, b2 - m*b4, b1 - m*b3);
                }

                _angleU = MathEx.AngleNormInRadian(b5);
            }
            else
            {
                //abnormal situation
                _angleU = 0;
                _angleV = 0;
                _radius = double.PositiveInfinity;
                // The line length is the vertical rise divided by the vertical direction
                // component; a nearly horizontal start gives 0.
                _length = (q0.Z < 1E-10 ? 0 : (dz/q0.Z));
                if (_length < 0)
                    _length = 0;
            }
        }

        /// <summary>
        /// Gets the point using the specified <c>t</c> parameter of the curve this <see cref="Arc3D"/> instance lies on.
        /// </summary>
        /// <param name="t">The parameter of the curve this <see cref="Arc3D"/> instance lies on.</param>
        public Vector3D GetPoint(double t)
        {
            Vector3D p;

            if (IsLine)
            {
                p = _matrix.Multiply(new Vector3D(0, 0, t*_length));
            }
            else
            {
                p = _matrix.Multiply(Tor(t*_angleU, _angleV, _radius));
            }

            p.ZeroAdjusting();

            p.Add(_start);

            return p;
        }

        /// <summary>
        /// Gets the direction using the specified <c>t</c> parameter of the <see cref="Arc3D"/>.
        /// </summary>
        /// <param name="t">The parameter of the curve this <see cref="Arc3D"/> instance lies on.</param>
        /// <returns>A parameterized curve tangent for this <see cref="Arc3D"/>.</returns>
        public Vector3D GetDerivative(double t)
        {
            Vector3D p;
            if (IsLine)
            {
                p = _matrix.Multiply(new Vector3D(0, 0, 1));
            }
            else
            {
                p = _matrix.Multiply(DerivativeOfTor(t*_angleU, _angleV));
            }

            p.ZeroAdjusting();

            return p;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance degenerates into a straight line.
        /// </summary>
        /// <value><c>true</c> if line; otherwise, <c>false</c>.</value>
        public bool IsLine
        {
            get
            {
                // An infinite radius or one below 1E-10, including 0 and negatives, counts as a
                // line.
                return (double.IsInfinity(_radius) || _radius < 1E-10);
            }
        }

        /// <summary>
        /// Gets or sets the angle of rotation of the <see cref="Arc3D">Arc3D</see> around its tangent line at the initial point,
        /// in radians.
        /// <para>
        /// The angle <c>0</c> corresponds to the circular arc lying in a vertical plane containing the straight section,
        /// while the angle <c>180</c> degrees gives an arc lying in the same plane on the opposite side of the straight section.
        /// All other angles describe a circular arc not lying in that plane.</para>
        /// </summary>
        public double AngleV
        {
            get
            {
                return _angleV;
            }

            set { _angleV = value; }
        }

        /// <summary>
        /// Gets the bending angle of the <see cref="Arc3D">Arc3D</see> in radians.
        /// </summary>
        /// <value><see cref="Arc3D"/> bending angle.</value>
        public double AngleU
        {
            get { return _angleU; }
        }

        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        /// <value>The radius for the <see cref="Arc3DCore"/>.</value>
        public double Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        /// <summary>
        /// Gets or sets the length; for an arc that is not a line, setting it changes the bending angle.
        /// </summary>
        /// <value>The length of Arc3D.</value>
        public double Length
        {
            // For an arc the length is always derived from the angle and radius, and the stored
            // _length is ignored.
            get { return (IsLine ? _length : _angleU*_radius); }
            set
            {
                if (IsLine)
                    _length = value;
                else
                    _angleU = value / _radius;
            }
        }

        #endregion
    }
}
