/*
 * Sizes error ellipsoids as fixed percentages of a distance, using the X, Y and Z percent factors
 * (defaults 1.5, 1.5 and 1). The Section overload measures that distance along the section from
 * its start, while the collection overload uses each point's absolute depth.
 */
namespace DraleDex.Well.Path {
	using System;
    using System.ComponentModel;
    using LocalizableAttributes;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;

    [XmlRoot(ElementName="EllipsoidParametersPercentOfDepth", DataType="EllipsoidParametersPercentOfDepth")]
    [ComVisible(true)]
    public class EllipsoidParametersPercentOfDepth : EllipsoidParameters, IEllipsoidParametersPercentOfDepth {
        public EllipsoidParametersPercentOfDepth() {
        }

        #region mixed members
        [XmlAttribute("X")]
        private double _x = 1.5;
        [XmlAttribute("Y")]
        private double _y = 1.5;
        [XmlAttribute("Z")]
        private double _z = 1;
        #endregion
        #region EllipsoidParameters
        public override void CalcEllipsoid(Section path, PathPointCollection ellipsoid) {
            if (path == null || path.Length <= 0 || path.EllipsoidStep <= 0) {
                if (ellipsoid != null)
                    ellipsoid.Clear();    
                return;
            }
            // Same sizing as the inclinometry calculator: ceil(Length/EllipsoidStep) points,
            // reused in place, and the collection must be non-null.
            int iCount = (int)Math.Ceiling(path.Length / path.EllipsoidStep);

            while (ellipsoid.Count > iCount)
                ellipsoid.RemoveAt(ellipsoid.Count - 1);
            while (ellipsoid.Count < iCount)
                ellipsoid.Add(new PathPoint());
            double dDelta;
            double dt = path.EllipsoidStep / path.Length;
            PathPoint p = new PathPoint();
            // The last slot is filled separately from the section finish, so the loop covers only
            // the first Count-1 points. Example: length 250 and step 100 give points at 100 and
            // 200 with X errors 1.5 and 3, then the finish with 3.75.
            iCount--;
            for(int i = 0;i < iCount;i++) {
                double dValue = (i + 1) * dt;                
                path.GetPoint(dValue, p);

                // 0.01 turns the percent factor into a fraction of the distance travelled from the
                // section start.
                dDelta = path.EllipsoidStep * (i + 1) * 0.01;
                ellipsoid[i].Set(p.X, p.Y, p.Z, p.Azimuth, p.Zenith, p.Depth,
                    _x * dDelta, _y * dDelta, _z * dDelta);
            }

            dDelta = path.Length * 0.01;
            // The end point is copied from the section's _finish rather than sampled, so the last
            // entry sits exactly at the section end.
            p = path._finish;
            ellipsoid[iCount].Set(p.X, p.Y, p.Z, p.Azimuth, p.Zenith, p.Depth,
                _x * dDelta, _y * dDelta, _z * dDelta);
        }
        public override void CalcEllipsoid(PathPointCollection ellipsoid) {
            if (ellipsoid == null || ellipsoid.Count <= 0)
                return;
            PathPoint p;
            double dDepthFactor;
            foreach(PathPoint pAll in ellipsoid) {
                p = pAll;
                // Here the base is measured depth, so a point at depth 2000 gets an X error of 30
                // with the default 1.5.
                dDepthFactor = p.Depth * 0.01;
                p.EX = _x * dDepthFactor;
                p.EY = _y * dDepthFactor;
                p.EZ = _z * dDepthFactor;
            };
        }
        #endregion

		#region members
        [TypeConverter(typeof(FormattedFloatConverter))]
		public double X { get { return _x; } set { _x = value; } }
        [TypeConverter(typeof(FormattedFloatConverter))]
		public double Y { get { return _y; } set { _y = value; } }
        [TypeConverter(typeof(FormattedFloatConverter))]
		public double Z { get { return _z; } set { _z = value; } }
		#endregion
	}
}
