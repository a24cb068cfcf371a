/*
 * Computes position-uncertainty ellipsoids from error tables for zenith, azimuth and depth
 * measurements. Each table maps a key (zenith angle or depth) to an error, and GetErrorValue reads
 * it by interpolating between neighbouring entries. Both CalcEllipsoid overloads walk the points
 * in order and turn each interval's angle and depth errors into east, north and vertical variance
 * increments. They keep running sums and store 1.96 times the square root of each sum as the
 * point's EX, EY and EZ. Every increment is a sum of squares, so the ellipsoid never shrinks along
 * the path.
 */
namespace DraleDex.Well.Path {
	using System;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using DraleDex.Vectors;

	[XmlRoot(ElementName="EllipsoidParametersInclinometry", DataType="EllipsoidParametersInclinometry")]
    [ComVisible(true)]
    public class EllipsoidParametersInclinometry : EllipsoidParameters, IEllipsoidParametersInclinometry {
        /// <summary>
        /// Each default table holds one entry at key 0, so GetErrorValue returns that constant for
        /// any key until more entries are added.
        /// </summary>
        public EllipsoidParametersInclinometry() {
            _zenithErrors.Add(0, 0.12);
            _azimuthErrors.Add(0, 0.7);
            _depthErrors.Add(0, 0.01);
        }

        #region mixed members
		[XmlAttribute("ZenithErrors")]
        private ErrorDictionary _zenithErrors = new ErrorDictionary();
		[XmlAttribute("AzimuthErrors")]
        private ErrorDictionary _azimuthErrors = new ErrorDictionary();
		[XmlAttribute("DepthErrors")]
        private ErrorDictionary _depthErrors = new ErrorDictionary();
		#endregion
        #region EllipsoidParameters
        public override void CalcEllipsoid(Section path, PathPointCollection ellipsoid) {
            if (path == null || path.Length <= 0 || path.EllipsoidStep <= 0) {
                if (ellipsoid != null)
                    ellipsoid.Clear();    
                return;
            }
            // The point count rounds up: length 250 with step 100 gives 3 points, at fractions
            // 0.4, 0.8 and 1.2, with the last clamped to 1. The collection must be non-null here;
            // it is resized in place, so existing PathPoint objects are reused.
            int iCount = (int)Math.Ceiling(path.Length / path.EllipsoidStep);

            while (ellipsoid.Count > iCount)
                ellipsoid.RemoveAt(ellipsoid.Count - 1);
            while (ellipsoid.Count < iCount)
                ellipsoid.Add(new PathPoint());
            double dt = path.EllipsoidStep / path.Length;
            double dz0 = path.Start.Depth;
            // Running variances along the east, north and vertical axes; each pass of the loop
            // adds only the increment for the interval since the previous point.
            double EE = 0;
            double EN = 0;
            double EV = 0;
            double dZ;
            PathPoint p = new PathPoint();
            
            for(int i = 0;i < iCount;i++) {
                double dValue = (i + 1) * dt;
                if (dValue > 1) dValue = 1;
                path.GetPoint(dValue, p);
                                
                // dZ is the depth travelled since the previous point, or since the section start
                // for the first point. It scales the depth error and, once squared, the angle
                // terms.
                dZ = p.Depth - dz0;
                // Angle errors are held in degrees and converted to radians before squaring. Both
                // the azimuth error and the zenith error are looked up by zenith.
                double Ea = MathEx.Square(GetAzimuthError(p.Zenith) * (Math.PI / 180.0));
                double Ez = MathEx.Square(GetZenithError(p.Zenith) * (Math.PI / 180.0));
                double Ezd = MathEx.Square(GetDepthError(p.Depth) * dZ);
                double dZenithRadian = p.Zenith * (Math.PI / 180.0);
                double sz = MathEx.Square(Math.Sin(dZenithRadian));
                double cz = MathEx.Square(Math.Cos(dZenithRadian));
                double dAzimuthRadian = p.Azimuth * (Math.PI / 180.0);
                double sa = MathEx.Square(Math.Sin(dAzimuthRadian));
                double ca = MathEx.Square(Math.Cos(dAzimuthRadian));
                dZ = MathEx.Square(dZ);
                // Each sum combines the depth error weighted by the squared direction components
                // with the squared interval times the zenith and azimuth errors, each weighted by
                // its own squared sine and cosine factors.
                EE += 0.5 * (sz * ca * Ezd + dZ * ca * cz * Ez + dZ * sz * sa * Ea);
                EN += 0.5 * (sz * sa * Ezd + dZ * sa * cz * Ez + dZ * sz * ca * Ea);
                EV += 0.5 * (cz * Ezd + dZ * sz * Ez);
                PathPoint pp = ellipsoid[i];
                pp.LockNotifyChanges();
                // 1.96 is the two-sided 95% normal quantile, applied to the accumulated standard
                // deviation on each axis.
                pp.Set(p.X, p.Y, p.Z, p.Azimuth, p.Zenith, p.Depth,
                    1.96 * Math.Sqrt(EE), 1.96 * Math.Sqrt(EN), 1.96 * Math.Sqrt(EV));
                pp.UnLockNotifyChanges();
                dz0 = p.Depth;
            }
        }
        public override void CalcEllipsoid(PathPointCollection ellipsoid) {
            if (ellipsoid == null || ellipsoid.Count <= 0)
                return;
            PathPoint p;
            double dZenithRadian, dAzimuthRadian;
            double Ea, Ez, Ezd;
            double sz, cz, sa, ca;
            double dZ;

            // Starts from depth 0, so the first point's interval covers its whole depth. Intervals
            // are differences of consecutive depths, taken in collection order.
            double dz0 = 0;
            double EE = 0;
            double EN = 0;
            double EV = 0;
            foreach(PathPoint pAll in ellipsoid) {
                p = pAll;
                dZ = p.Depth - dz0;
                Ea = MathEx.Square(GetAzimuthError(p.Zenith) * (Math.PI / 180.0));
                Ez = MathEx.Square(GetZenithError(p.Zenith) * (Math.PI / 180.0));
                Ezd = MathEx.Square(GetDepthError(p.Depth) * dZ);
                dZenithRadian = p.Zenith * (Math.PI / 180.0);
                sz = MathEx.Square(Math.Sin(dZenithRadian));
                cz = MathEx.Square(Math.Cos(dZenithRadian));
                dAzimuthRadian = p.Azimuth * (Math.PI / 180.0);
                sa = MathEx.Square(Math.Sin(dAzimuthRadian));
                ca = MathEx.Square(Math.Cos(dAzimuthRadian));
                dZ = MathEx.Square(dZ);
                EE += 0.5 * (sz * ca * Ezd + dZ * ca * cz * Ez + dZ * sz * sa * Ea);
                EN += 0.5 * (sz * sa * Ezd + dZ * sa * cz * Ez + dZ * sz * ca * Ea);
                EV += 0.5 * (cz * Ezd + dZ * sz * Ez);
                p.LockNotifyChanges();
                // Only the error axes are written; the coordinates and angles of the existing
                // points are left as they were.
                p.EX = 1.96 * Math.Sqrt(EE);
                p.EY = 1.96 * Math.Sqrt(EN);
                p.EZ = 1.96 * Math.Sqrt(EV); 
                p.UnLockNotifyChanges();
                dz0 = p.Depth;
            }
        }
		#endregion
		#region members
        /// <summary>
        /// An empty table gives 0, and a single entry gives its value for every key. Otherwise the
        /// scan stops at the first index from 1 whose key is at least the requested one, or at the
        /// last index, and interpolates with fraction (Keys[i]-key)/(Keys[i]-Keys[i-1]). Example:
        /// keys 0, 30, 60 with key 45 ends at i=2, fraction 0.5; key 30 stops at i=1, fraction 0.
        /// </summary>
        protected static double GetErrorValue(ErrorDictionary list, double key) {
            int iCount = list.Count;
            if (iCount == 1)
                return list.Values[0];
            else if (iCount == 0)
                return 0;

            int i = 1;
            // Bounds the scan at Count-1, so a key past every entry falls through to the final
            // pair with a negative fraction.
            iCount--;
            for (; i < iCount; i++)
                if (list.Keys[i] >= key) {
                    break;
                }

            return MathEx.Interpolate(list.Values[i - 1], list.Values[i],
                (list.Keys[i] - key) / (list.Keys[i] - list.Keys[i - 1]));
        }
        public double GetZenithError(double zenith) {
            return GetErrorValue(_zenithErrors, zenith);
        }
        public double GetAzimuthError(double zenith) {
            return GetErrorValue(_azimuthErrors, zenith);
        }
        public double GetDepthError(double depth) {
            return GetErrorValue(_depthErrors, depth);
        }
		public ErrorDictionary ZenithErrors { get { return _zenithErrors; } set { _zenithErrors = value; } }
		public ErrorDictionary AzimuthErrors { get { return _azimuthErrors; } set { _azimuthErrors = value; } }
		public ErrorDictionary DepthErrors { get { return _depthErrors; } set { _depthErrors = value; } }
		#endregion
	}
}
