using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using DraleDex.Basis;
using DraleDex.LocalizableAttributes;
using Vector3D=DraleDex.Vectors.Vector3D;
using MathEx=DraleDex.Vectors.MathEx;

namespace DraleDex.Well.Path
{
    /// <summary>
    /// Represents a circular arc.
    /// <para>Задает радиус кривизны <see cref="Radius">Radius</see> и угол закручивания <see cref="Roll">Roll</see>,
    /// либо интенсивность кривизны <see cref="Rate">Rate</see> и угол закручивания <see cref="Roll">Roll</see>.
    /// </para>
    /// <para>Задается тремя типами данных:
    /// <para>начальной точкой - <see cref="Start">Start</see>;</para>
    /// <para>длиной дуги - <see cref="Length">Length</see> или конечной точкой - <see cref="Finish">Finish</see>;</para>
    /// <para>длиной и интенсивностью кривизны - <see cref="Rate">Rate</see> или радиусом кривизны - <see cref="Radius">Radius</see>.</para>
    /// <para>Возвращает полный набор параметров.</para>
    /// </summary>
    [XmlRoot("Arc3D")]
    [ComVisible(true)]
    [DebuggerDisplay("Arc3D; {AimType}; Length: {Length}; Rate: {Rate}; Roll: {Roll}; Finish: {Finish}")]
    [LocalizableDisplayName(typeof(AttributeValues), "Arc")]
    public class Arc3D : Section, IArc3D
    {
        /// <summary>
        /// Stored in degrees; converted to radians only when passed to the core, and written back
        /// from the core's AngleV after an aimed or designed calculation.
        /// </summary>
        [XmlAttribute("Roll")]
        private double _roll;

        /// <summary>
        /// Holds the actual geometry; Radius and Rate both read and write the core's radius, so
        /// they are one value seen in two units.
        /// </summary>
        private readonly Arc3DCore _core = new Arc3DCore();

        /// <summary>
        /// Initializes a new instance of the <see cref="Arc3D"/> class.
        /// </summary>
        public Arc3D()
        {
            // A new arc is computed from roll, radius and length rather than aimed at a point,
            // with a default length of 700.
            this.AimType = SectionAimType.Calc;
            _length = 700;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A reference to a clone (copy) of this <see cref="Arc3D"/> instance.</returns>
        public override Section Clone()
        {
            var section = new Arc3D();
            // Assign copies the core as well, so the clone shares no geometry with this instance.
            section.Assign(this);
            return section;
        }

        /// <summary>
        /// Assigns the specified source.
        /// </summary>
        /// <param name="source">The source entity.</param>
        public override void Assign(EntityBase source)
        {
            base.Assign(source);

            var section = source as Arc3D;
            if (section != null)
            {
                // Only another Arc3D carries a core to copy; other section types leave this core
                // unchanged.
                _core.Assign(section._core);
            }
        }


        #region Write Xml

        /// <summary>
        /// Writes the XML attributes.
        /// </summary>
        /// <param name="fields">The fields to be written.</param>
        /// <param name="writer">The xml writer.</param>
        protected override void WriteXmlAttributes(IEnumerable<FDObject.XmlFieldInfo> fields, XmlWriter writer)
        {
            base.WriteXmlAttributes(fields, writer);

            // Radius and Rate are both written although one determines the other; on reading,
            // whichever attribute comes later sets the radius.
            FDObject.WriteXmlAttributeValue("Radius", Radius, writer);
            FDObject.WriteXmlAttributeValue("Rate", Rate, writer);
        }

        #endregion


        #region Read Xml

        /// <summary>
        /// Reads the XML attribute.
        /// </summary>
        /// <param name="fields">The fields to be read.</param>
        /// <param name="reader">The xml reader.</param>
        /// <returns>true if deserialized; false otherwise.</returns>
        protected override bool ReadXmlAttribute(IEnumerable<FDObject.XmlFieldInfo> fields, XmlReader reader)
        {
            // Attribute names are matched ignoring case; any other attribute goes to the base
            // class.
            if (string.Equals(reader.Name, "Radius", StringComparison.OrdinalIgnoreCase))
                this.Radius = reader.ReadContentAsDouble();
            else if (string.Equals(reader.Name, "Rate", StringComparison.OrdinalIgnoreCase))
                this.Rate = reader.ReadContentAsDouble();
            else
                return base.ReadXmlAttribute(fields, reader);

            return true;
        }

        #endregion


        /// <summary>
        /// Calcs this section.
        /// </summary>
        protected override void Calc()
        {
            // Start azimuth and zenith are in degrees; the vector is built from radians, azimuth
            // first.
            var dir0 = new Vector3D(
                        MathEx.ToRadian(this._start.Azimuth),
                        MathEx.ToRadian(this._start.Zenith));

            // With an aim the roll and length are outputs of the core; without one they are
            // inputs.
            if (this.AimType != SectionAimType.Calc)
            {
                var finish = (Vector3D)this.Aim;
                
                _core.Init(this._start, dir0, finish);
                _roll = MathEx.ToDegree(_core.AngleV);
                _length = _core.Length;
                // A negative length from the core is clamped to zero so depth along the arc never
                // runs backwards.
                if (_length < 0)
                    _length = 0;
            }
            else
            {
                // Radius may be zero here; the core then sets the bending angle to zero.
                _core.Init(this._start, dir0,
                        MathEx.ToRadian(_roll), Radius, _length);
            }
        }

        /// <summary>
        /// Designs the current <see cref="Path.Arc3D">Arc3D</see> between its start point and a specified direction <c>(zenith, azimuth)</c>,
        /// using the rate <see cref="Path.Arc3D.Rate">Rate</see> of the current <see cref="Path.Arc3D">Arc3D</see>.
        /// <para>Sets the type of designing to <see cref="Path.SectionAimType.Calc">SectionAimType.Calc</see>.</para>
        /// </summary>
        /// <param name="zenith">The zenith angle (in degrees) of the specified direction.</param>
        /// <param name="azimuth">The azimuth angle (in degrees) of the specified direction.</param>
        /// <returns>true if the designing is done; false otherwise.</returns>
        public bool DesignTo(double zenith, double azimuth)
        {
            return DesignTo(zenith, azimuth, Rate);
        }

        /// <summary>
        /// Designs the current <see cref="Path.Arc3D">Arc3D</see> between its start point and a specified direction <c>(zenith, azimuth)</c>,
        /// using the rate <paramref name="rate">rate</paramref>.
        /// <para>Sets the type of designing to <see cref="Path.SectionAimType.Calc">SectionAimType.Calc</see>.</para>
        /// </summary>
        /// <param name="zenith">The zenith angle (in degrees) of the specified direction.</param>
        /// <param name="azimuth">The azimuth angle (in degrees) of the specified direction.</param>
        /// <param name="rate">The rate <see cref="Arc3D.Rate"/>.</param>
        /// <returns>true if the designing is done; false otherwise.</returns>
        public bool DesignTo(double zenith, double azimuth, double rate)
        {
            var core = new Arc3DCore();

            // A rate in degrees per unit length becomes a radius: rate 3 gives 180/pi/3, about
            // 19.1. A zero rate gives radius 0, which the core treats as a straight line.
            var radius = MathEx.IsZero(rate) ? 0 : (180.0 / MathEx.PI) / rate;

            var dir0 = new Vector3D(
                        MathEx.ToRadian(this._start.Azimuth),
                        MathEx.ToRadian(this._start.Zenith));
            var dir1 = new Vector3D(
                        MathEx.ToRadian(azimuth),
                        MathEx.ToRadian(zenith));

            // The work is done on a temporary core, so on failure the section keeps its previous
            // geometry and aim type.
            core.Init(this._start, dir0, dir1, radius);
            // A bending angle of zero or less means the final direction cannot be reached by a
            // turn, and nothing is changed.
            if (core.AngleU <= 0)
                return false;

            AimType = SectionAimType.Calc;

            _roll = MathEx.ToDegree(core.AngleV);
            _length = core.Length;
            _core.Assign(core);

            return true;
        }


        /// <summary>
        /// Designs the current <see cref="Path.Arc3D">Arc3D</see> between its start point and a specified direction <c>(zenith, azimuth)</c>,
        /// using the length <c>length</c> of the arc.
        /// <para>Sets the type of designing to <see cref="Path.SectionAimType.Calc">SectionAimType.Calc</see>.</para>
        /// </summary>
        /// <param name="zenith">The zenith angle (in degrees) of the specified direction.</param>
        /// <param name="azimuth">The azimuth angle (in degrees) of the specified direction.</param>
        /// <param name="length">The length of the designed <see cref="Arc3D">Arc3D</see>.</param>
        /// <returns>true if the designing is done; false otherwise.</returns>
        public bool DesignToLength(double zenith, double azimuth, double length)
        {
            var core = new Arc3DCore();

            var dir0 = new Vector3D(
                        MathEx.ToRadian(this._start.Azimuth),
                        MathEx.ToRadian(this._start.Zenith));
            var dir1 = new Vector3D(
                        MathEx.ToRadian(azimuth),
                        MathEx.ToRadian(zenith));

            // The length is kept as given; the core derives the radius as length divided by the
            // bending angle.
            core.InitByLength(this._start, dir0, dir1, length);
            if (core.AngleU <= 0)
                return false;

            AimType = SectionAimType.Calc;

            _roll = MathEx.ToDegree(core.AngleV);
            _length = length;
            _core.Assign(core);

            return true;
        }

        /// <summary>
        /// Designs the current <see cref="Path.Arc3D">Arc3D</see> between its start point and a specified direction <c>(zenith, azimuth)</c>,
        /// ending at the Z coordinate <c>z</c>.
        /// <para>Sets the type of designing to <see cref="Path.SectionAimType.Calc">SectionAimType.Calc</see>.</para>
        /// </summary>
        /// <param name="zenith">The zenith angle (in degrees) of the specified direction.</param>
        /// <param name="azimuth">The azimuth angle (in degrees) of the specified direction.</param>
        /// <param name="z">The Z coordinate of the specified point.</param>
        /// <returns>true if the designing is done; false otherwise.</returns>
        public bool DesignToZ(double zenith, double azimuth, double z)
        {
            var core = new Arc3DCore();

            var dir0 = new Vector3D(
                        MathEx.ToRadian(this._start.Azimuth),
                        MathEx.ToRadian(this._start.Zenith));
            var dir1 = new Vector3D(
                        MathEx.ToRadian(azimuth),
                        MathEx.ToRadian(zenith));

            // The core takes the vertical rise relative to the start, not the absolute Z.
            core.Init(this._start, dir0, z - this._start.Z, dir1);
            if (core.AngleU <= 0)
                return false;

            AimType = SectionAimType.Calc;

            _roll = MathEx.ToDegree(core.AngleV);
            _length = core.Length;
            _core.Assign(core);

            return true;
        }

        /// <summary>
        /// Designs the current <see cref="Path.Arc3D">Arc3D</see> to a final Z coordinate,
        /// using the specified rotation angle and rate.
        /// <para>Sets the type of designing to <see cref="Path.SectionAimType.Calc">SectionAimType.Calc</see>.</para>
        /// </summary>
        /// <param name="roll">The rotation angle (in degrees) of the current <see cref="Path.Arc3D">Arc3D</see>.</param>
        /// <param name="rate">The rate <see cref="Arc3D.Rate"/>.</param>
        /// <param name="z">The Z coordinate of the specified point.</param>
        /// <returns>true if the designing is done; false otherwise.</returns>
        public bool DesignToZByRollAndRate(double roll, double rate, double z)
        {
            var core = new Arc3DCore();

            var radius = MathEx.IsZero(rate) ? 0 : (180.0 / MathEx.PI) / rate;

            var dir0 = new Vector3D(
                        MathEx.ToRadian(this._start.Azimuth),
                        MathEx.ToRadian(this._start.Zenith));


            // Roll is given in degrees here and converted with DegreeToRad before going to the
            // core.
            core.InitByZRollRadius(this._start, dir0, z - this._start.Z,
                                   roll * MathEx.DegreeToRad, radius);
            if (core.AngleU <= 0)
                return false;

            AimType = SectionAimType.Calc;

            _roll = MathEx.ToDegree(core.AngleV);
            _length = core.Length;
            _core.Assign(core);

            return true;
        }

        /// <summary>
        /// Gets a <see cref="Vectors.Vector3D">Vector3D</see> using the
        /// specified <paramref name="t">parameter</paramref> of the curve the points of which
        /// belong to this <see cref="Path.Arc3D">Arc3D</see>.
        /// </summary>
        /// <param name="t">The parameter of the curve the point of which is to be obtained.</param>
        /// <param name="v">The resultant vector.</param>
        public override void GetVector(double t, Vector3D v)
        {
            v.Assign(this._core.GetPoint(t));
        }

        /// <summary>
        /// Gets a point using the specified <paramref name="t">parameter</paramref> of the curve
        /// the points of which belong to this <see cref="Path.Arc3D">Arc3D</see>.
        /// </summary>
        /// <param name="t">Parameter of the curve the point of which is to be obtained.</param>
        /// <param name="p">The resultant point.</param>
        public override void GetPoint(double t, PathPoint p)
        {
            // At t = 0 the start point is copied whole, which keeps its depth and direction
            // exactly instead of recomputing them.
            if (t == 0)
            {
                p.Assign(_start);
                return;
            }

            ((Vector3D)p).Assign(this._core.GetPoint(t));

            // Depth grows linearly with t because t is the fraction of the arc length.
            p.Depth = _start.Depth + t * _length;
            var dir = _core.GetDerivative(t);
            MathEx.AngleCalcInDegree(dir, out p._azimuth, out p._zenith);
            GetEllipsoidValues(t, p);
        }

        /// <summary>
        /// Gets a point with extended information using the specified <paramref name="t">parameter</paramref> of the curve
        /// the points of which belong to this <see cref="Path.Arc3D">Arc3D</see>.
        /// </summary>
        /// <param name="t">The parameter of the curve the point info of which is to be obtained.</param>
        /// <param name="pi">The resultant point info.</param>
        public override void GetPointInfo(double t, PointInfo pi)
        {
            // The point is filled first, so pi.Azimuth and pi.Zenith used below are the values at
            // t.
            GetPoint(t, (PathPoint) pi);
            pi.Rate = Rate;
            if (_length > 0)
            {
                var depth1 = t * _length;
                // The step back is one unit of length in parameter terms; near the start, where it
                // would fall below zero, it steps forward instead. Example: length 200 gives a
                // step of 0.005.
                var T1 = 1.0 / _length;
                var t2 = t - T1;
                if (t2 < 0)
                {
                    t2 = t + T1;
                }
                var depth2 = t2 * _length;
                var dir = _core.GetDerivative(t2);

                double azimuth2, zenith2;
                MathEx.AngleCalcInDegree(dir, out azimuth2, out zenith2);

                // t2 now holds the depth difference, so a forward step gives a negative difference
                // and the rates keep their sign.
                t2 = depth1 - depth2;
                if (DraleDex.Vectors.MathEx.IsZero(t2))
                {
                    pi.AzimuthRate = 0;
                    pi.ZenithRate = 0;
                }
                else
                {
                    // Near vertical the azimuth is ill defined, so the azimuth rate is reported as
                    // zero.
                    if (zenith2 < PolyLine.MinZenith || pi.Zenith < PolyLine.MinZenith)
                        pi.AzimuthRate = 0;
                    else
                        pi.AzimuthRate = MathEx.AngleSubInDegree(pi.Azimuth, azimuth2)/t2;
                    pi.ZenithRate = (pi.Zenith - zenith2)/t2;
                }
            }

            pi.Displacement = pi.Length2D;
        }

        /// <summary>
        /// Gets the intervals using the specified <paramref name="parameters"/>.
        /// </summary>
        /// <param name="parameters">The parameters of calculation of the intervals.</param>
        /// <returns>A collection of intervals.</returns>
        public override PathIntervalCollection GetIntervals(PathIntervalsCalcParams parameters)
        {
            var pic = new PathIntervalCollection();

            var it = new PathInterval();
            // Zenith rising from start to finish counts as a raise interval; otherwise it counts as
            // a fall.
            it.Kind = this.Start._zenith < this.Finish._zenith ? PathIntervalKind.Raise : PathIntervalKind.Fall;

            double azimuthRate, zenithRate;

            if (Length > 0)
            {
                // The rates are averages over the whole arc, from the angle differences between
                // the ends.
                azimuthRate = MathEx.AngleSubInDegree(Finish.Azimuth, Start.Azimuth)/Length;
                zenithRate = MathEx.AngleSubInDegree(Finish.Zenith, Start.Zenith)/Length;
            }
            else
            {
                azimuthRate = 0;
                zenithRate = 0;
            }

            it.MinValue.Assign(new PointInfo(Start)
                                {
                                    AzimuthRate = azimuthRate,
                                    ZenithRate = zenithRate,
                                    Rate = Rate,
                                });

            it.MaxValue.Assign(new PointInfo(Finish)
                                {
                                    AzimuthRate = azimuthRate,
                                    ZenithRate = zenithRate,
                                    Rate = Rate,
                                });

            // The average point takes its direction from the start, while positions and depth are
            // midpoints of the two ends.
            it.AvgValue.Assign(new PointInfo()
                               {
                                   Azimuth = Start.Azimuth,
                                   Zenith = Start.Zenith,
                                   Depth = (Start.Depth + Finish.Depth)*0.5,
                                   X = (Start.X + Finish.X)*0.5,
                                   Y = (Start.Y + Finish.Y)*0.5,
                                   Z = (Start.Z + Finish.Z)*0.5,
                                   EX = (Start.EX + Finish.EX)*0.5,
                                   EY = (Start.EY + Finish.EY)*0.5,
                                   EZ = (Start.EZ + Finish.EZ)*0.5,
                                   Displacement = (Start.Displacement + Finish.Displacement)*0.5,
                                   AzimuthRate = azimuthRate,
                                   ZenithRate = zenithRate,
                                   Rate = Rate,
                               });

            pic.Add(it);

            return pic;
        }


        /// <summary>
        /// Gets or sets the radius of curvature of the <see cref="Path.Arc3D">Arc3D</see>.
        /// </summary>
        [TypeConverter(typeof(FormattedFloatConverter))]
        public double Radius
        {
            get
            {
                return _core.Radius;
            }
            set
            {
                // The change event fires only for Radius, even though Rate changes with it.
                if (_core.Radius != value)
                {
                    _core.Radius = value;
                    this.OnPropertyChanged("Radius");
                }
            }
        }

        /// <summary>
        /// Gets or sets the angle of rotation of the <see cref="DraleDex.Well.Path.Arc3D">Arc3D</see> around its tangent line at the initial point,
        /// in degrees.
        /// <para>
        /// The angle <c>0</c> corresponds to the circular arc lying in the vertical plane containing the straight section, while the angle
        /// <c>180</c> gives an arc lying in the same plane on the opposite side of the straight section. All other angles
        /// describe a circular arc not lying in that plane.
        /// </para>
        /// </summary>
        [TypeConverter(typeof(FormattedFloatConverter))]
        public double Roll
        {
            get
            {
                return _roll;
            }
            set
            {
                if (_roll != value)
                {
                    _roll = value;
                    this.OnPropertyChanged("Roll");
                }
            }
        }

        /// <summary>
        /// Gets or sets the intensity of curvature of the <see cref="Path.Arc3D">Arc3D</see> in degrees per unit of length.
        /// </summary>
        [TypeConverter(typeof(FormattedFloatConverter))]
        public double Rate
        {
            get
            {
                // Radius 0 reports rate 0 instead of dividing by zero.
                return MathEx.IsZero(this._core.Radius) ? 0 : (180/MathEx.PI)/this._core.Radius;
            }
            set
            {
                var radius = MathEx.IsZero(value) ? 0 : (180.0 / MathEx.PI) / value;
                // Setting Rate fires only the Rate change event; Radius changes too.
                if (_core.Radius != radius)
                {
                    _core.Radius = radius;
                    this.OnPropertyChanged("Rate");
                }
            }
        }
    }
}
