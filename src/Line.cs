/*
 * Models a straight section whose direction comes from the start azimuth and zenith and whose
 * angles stay constant along its length. Calc fills that direction and, unless AimType is Calc,
 * derives the length as the distance from the start to the plane through the aim point
 * perpendicular to the direction. Point queries scale the direction by t times the length, and the
 * interval and design helpers rely on the constant angles.
 */
namespace DraleDex.Well.Path {
	using System;
	using System.Xml.Serialization;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using LocalizableAttributes;
    using DraleDex.Basis;
    using DraleDex.Vectors;

	[DebuggerDisplay("Line; {AimType}; Length: {Length}; Aim: {Aim}; Finish: {Finish}")]
    [XmlRoot("Line")]
    [LocalizableDisplayName(typeof(AttributeValues), "Line")]
    [ComVisible(true)]
    public class Line : Section, ILine {
        public Line() {
            AimType = SectionAimType.Calc;
            // The default length of 200 applies until Calc or DesignTo changes it.
            _length = 200;
        }
        public Line(double length) {
            AimType = SectionAimType.Calc;
            _length = length;
        }
        public Line(Line source) : base(source) {
            // The cached direction is copied too, because it is excluded from serialization and
            // otherwise set only by Calc.
            _dir.Assign(source._dir);
        }

        #region base members
        public override Section Clone() {
            Line o = new Line();
            o.Assign(this);
            return o;
        }
        public override void Assign(EntityBase source) {
            Line local = source as Line;
            if (local != null)
                _dir.Assign(local._dir);
            base.Assign(source);
        }

        /// <summary>
        /// Interpolates between the start and finish coordinates rather than using the direction,
        /// so it needs Finish to be current.
        /// </summary>
        public override void GetVector(double t, Vector3D v) {
            v.Set(_start.X + t * (_finish.X - _start.X),
                _start.Y + t * (_finish.Y - _start.Y),
                _start.Z + t * (_finish.Z - _start.Z));
        }
        /// <summary>
        /// Depth grows one-to-one with distance along the line: t=0.5 on a line of length 200 gives
        /// depth start+100 and a position 100 units along the direction.
        /// </summary>
        public override void GetPoint(double t, PathPoint p) {
            double dLength = t * _length;
            p.Set(_start.X + dLength * _dir.X,
                _start.Y + dLength * _dir.Y,
                _start.Z + dLength * _dir.Z,
                _start.Azimuth, _start.Zenith, _start.Depth + dLength);
            GetEllipsoidValues(t, p);
        }
        public override void GetPointInfo(double t, PointInfo pi) {
            GetPoint(t, pi);
            // A straight section has no change of angle, so all three rates are zero.
            pi.Rate = 0;
            pi.AzimuthRate = 0;
            pi.ZenithRate = 0;
            pi.Displacement = pi.Length2D;
        }
        #endregion
        #region members
        [NonSerialized]
        [XmlIgnore]
        private Vector3D _dir = new Vector3D();

        protected double CalcDistance(Vector3D m) {
            Vector3D v = new Vector3D(
                        MathEx.ToRadian(_start.Azimuth),
                        MathEx.ToRadian(_start.Zenith));

            // d2 is the offset of the plane through m with normal v. With a unit v, the result is
            // the start's distance to that plane; the absolute value keeps it positive when the
            // aim lies behind the start.
            double d2 = -v.X * m.X - v.Y * m.Y - v.Z * m.Z;

            return Math.Abs(v.X * _start.X + v.Y * _start.Y + v.Z * _start.Z + d2);
        }
        protected override void Calc() {
            // When AimType is Calc, the stored length is kept as given.
            if (AimType != SectionAimType.Calc)
                _length = CalcDistance(Aim);
            _dir.Set(MathEx.ToRadian(_start.Azimuth), MathEx.ToRadian(_start.Zenith));
        }
        #endregion
        #region ILine
        public override PathIntervalCollection GetIntervals(PathIntervalsCalcParams parameters) {
            PathIntervalCollection l = new PathIntervalCollection();
            PathInterval pi = new PathInterval();
            // The whole line is one Hold interval: the minimum is the start, the maximum is the
            // finish, and the average is their midpoint with the start angles and zero rates.
            pi.Kind = PathIntervalKind.Hold;

            pi.MinValue.Assign(new PointInfo(Start) { AzimuthRate = 0, ZenithRate = 0, Rate = 0 });
            pi.MaxValue.Assign(new PointInfo(Finish) { AzimuthRate = 0, ZenithRate = 0, Rate = 0 });
            pi.AvgValue.Assign(new PointInfo {
                Azimuth = this.Start.Azimuth,
                Zenith = this.Start.Zenith,
                Depth = (this.Start.Depth + this.Finish.Depth) / 2,
                X = (this.Start.X + this.Finish.X) / 2,
                Y = (this.Start.Y + this.Finish.Y) / 2,
                Z = (this.Start.Z + this.Finish.Z) / 2,
                EX = (this.Start.EX + this.Finish.EX) / 2,
                EY = (this.Start.EY + this.Finish.EY) / 2,
                EZ = (this.Start.EZ + this.Finish.EZ) / 2,
                Displacement = (this.Start.Displacement + this.Finish.Displacement) / 2,
                AzimuthRate = 0, ZenithRate = 0, Rate = 0
            });

            l.Add(pi);
            return l;
        }
        public bool DesignTo(double z) {
            Vector3D v = new Vector3D(
                    MathEx.ToRadian(Start.Azimuth),
                    MathEx.ToRadian(Start.Zenith));

            double d;
            // A horizontal direction never changes Z, so no length can reach the target; the
            // method returns false and leaves the length unchanged.
            if (!MathEx.IsZero(v.Z))
                d = (z - Start.Z) / v.Z;
            else
                return false;

            // A negative d means z lies against the direction of travel, so it is rejected as
            // well. Example: start Z 100, v.Z 0.5 and target z 300 give length 400.
            if (d < 0)
                return false;

            _length = d;
            return true;
        }
        #endregion
    }
}
