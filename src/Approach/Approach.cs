/*
 * Samples two well paths against each other and records, for each sampled point of the first, the
 * nearest point found on the second, then finds the stretches where that distance dips or stays
 * below a critical value. Calc chooses one of two sampling methods by
 * ApproachOptions.UseEllipsoid. Both fill the shared _distances list and the two minimum records,
 * and FillRanges and FillRangesCritical may then read that list. Positions along each path are
 * parameters from 0 to 1 that scale by the path's _length, and steps given in metres are converted
 * to that scale. The _canceled flag, which ApproachBundle sets from its polling thread, is checked
 * by the outer loops and decides Done.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using DraleDex.Basis;
using DraleDex.LocalizableAttributes;
using DraleDex.Vectors;

namespace DraleDex.Well.Path.Approach
{
    /// <summary>
    /// Интерфейс для перечисления всех опорных точек на обоих стволах и значений расстояний между ними.
    /// Кроме того, <see cref="IApproach"/> выдает информацию о найденных 
    /// диапазонах (<see cref="IRange"/>), в которых расстояния между стволами станоаятся менее заранее заданного <see cref="CriticalDistance"/>.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand)]
    public class Approach : FDObject, IApproach
    {
        #region Fields
        private WellPath _first;
        private WellPath _second;
        private ApproachOptions _options;

        /// <summary>
        /// Set by ApproachBundle to stop a running calculation; Calc never resets it, so whoever
        /// reuses the object must clear it first.
        /// </summary>
        internal bool _canceled;
        internal bool _done;
        /// <summary>
        /// Full 3D length of the vector from the first mouth to the second mouth, after the second
        /// is shifted by the transformation vector.
        /// </summary>
        private double _distanceBetweenMouths;

        /// <summary>
        /// _minDistance keeps the sample with the smallest _distance and _minDistanceA the one with
        /// the smallest _distanceA; in the axis method both always take the same sample.
        /// </summary>
        private readonly Distance _minDistance = new Distance();
        private readonly Distance _minDistanceA = new Distance();
        private readonly DistanceCollection _distances = new DistanceCollection();
        private readonly RangeCollection _ranges = new RangeCollection();
        private readonly RangeCollection _criticalRanges = new RangeCollection();
        #endregion


        /// <summary>
        /// Registers the aggregated type description provider for Approach once, guarded by the
        /// static flag, so later instances skip the registration.
        /// </summary>
        public Approach()
        {
            if (!_isProviderAdded)
            {
                _isProviderAdded = true;
                TypeDescriptionProvider
                    typeProvider = new AggregatedTypeDescriptionProvider<Approach>();
                TypeDescriptor.AddProvider(typeProvider, typeof(Approach));

            }

        }
        private static bool _isProviderAdded;

        private void FillDistancesByAxes(ApproachOptions opt)
        {
            // vec is added to every point of the second path before it is compared with points of
            // the first.
            var vec = RefObject.GetTransformationTo(_second, _first);
            PathPoint pointAbs1=new PathPoint(_first.Start);
            PathPoint pointAbs2 = new PathPoint(_second.Start);
            pointAbs2.Add(vec);
            pointAbs2.Subtract(pointAbs1);
            // The full length gives DistanceBetweenMouths, while only the horizontal length is
            // used for the early-exit test and the single fallback sample.
            _distanceBetweenMouths = pointAbs2.Length;
            double dist = pointAbs2.Length2D;

            // If the mouths are horizontally farther apart than both lengths plus twice the
            // critical distance, no point can come within the critical distance, taking each
            // length as the farthest a point lies from its mouth. One sample is stored and
            // sampling is skipped. Example: lengths 800 and 900 with critical 20 give a limit of
            // 1740.
            if (dist > _first._length + _second._length + 2 * opt.CriticalDistanceA)
            {
                _minDistance.Set(pointAbs1, pointAbs2, dist, dist);
                _minDistanceA.Set(pointAbs1, pointAbs2, dist, dist);
                Distance d= new Distance();
                d.Set(_minDistance);
                _distances.Add(d);
                return;
            }
            // Paths shorter than 1 are not sampled, which also keeps the divisions by _length
            // below away from zero.
            if (_first._length < 1.0 || _second._length < 1.0)
            {
                _minDistance.Set(pointAbs1, pointAbs2, dist, dist);
                _minDistanceA.Set(pointAbs1, pointAbs2, dist, dist);
                Distance d = new Distance();
                d.Set(_minDistance);
                _distances.Add(d);
                return;
            }

            // Sampling starts opt.StartDepth below each mouth, converted by GetT into a path
            // parameter; if either start is at or past the end, nothing is stored and _distances
            // stays empty.
            var t1 = _first.GetT(_first.Start.Depth + opt.StartDepth);
            var t2 = _second.GetT(_second.Start.Depth + opt.StartDepth);
            if (t1 >= 1 || t2 >= 1)
                return;

            double maxStep1, maxStep2, minStep1, minStep2;
            bool autoStep = opt.AutoStep;
            // Steps in metres become parameter steps by dividing by the path length: MaximalStep
            // 10 on a path 2000 long gives 0.005. With AutoStep off, Step serves as both bounds.
            if (autoStep)
            {
                maxStep1 = opt.MaximalStep / _first._length;
                maxStep2 = opt.MaximalStep / _second._length;
                minStep1 = opt.MinimalStep / _first._length;
                minStep2 = opt.MinimalStep / _second._length;
            }
            else
            {
                maxStep1 = opt.Step / _first._length;
                maxStep2 = opt.Step / _second._length;
                minStep1 = maxStep1;
                minStep2 = maxStep2;
            }
            // With AutoStep on, a step is the current distance over AutoStepDivisor, in parameter
            // units: distance 60, divisor 4 and length 1000 give 60/(4·1000) = 0.015, which is
            // then clamped between the minimal and maximal steps.
            var autoStepDivisor1 = 1.0 / (opt.AutoStepDivisor * _first._length);
            var autoStepDivisor2 = 1.0 / (opt.AutoStepDivisor * _second._length);
            // Squared factor for the inner scan, which multiplies a squared distance by it: 3600
            // times (1/4000)² gives 0.000225 before clamping.
            var autoStepDivisor2a = autoStepDivisor2*autoStepDivisor2;

            PathPoint p2b = new PathPoint();
            // Both minima start at Single.MaxValue so the first finite sample replaces them.
            _minDistance._distance = Single.MaxValue;
            _minDistance._distanceA = Single.MaxValue;
            _minDistanceA._distance = Single.MaxValue;
            _minDistanceA._distanceA = Single.MaxValue;
            // Walks the first path from t1 to exactly 1. It ends by return after the sample at 1,
            // or it stops when _canceled is set, which leaves Done false.
            for (double tpoint1 = t1; !_canceled; )
            {
                _first.GetVector(tpoint1, pointAbs1);
                // The depth is overwritten with t·_length, so each sample carries its position
                // along the path.
                pointAbs1._depth = tpoint1 * _first._length;
                Distance d = new Distance();
                d.First.Assign(pointAbs1);

                // Coarse scan of the second path from t2 to 1, keeping the closest sampled point
                // in p2b and its parameter in t2curItem.
                var tmin = t2;
                double d2min = Single.MaxValue;
                var t2curItem = tmin;

                while (true)
                {
                    _second.GetVector(tmin, pointAbs2);
                    pointAbs2._depth = tmin * _second._length;
                    pointAbs2.Add(vec);

                    var dx = pointAbs1.X - pointAbs2.X;
                    var dy = pointAbs1.Y - pointAbs2.Y;
                    var dz = pointAbs1.Z - pointAbs2.Z;
                    var a = dx * dx + dy * dy + dz * dz;
                    if (a < d2min)
                    {
                        d2min = a;
                        t2curItem = tmin;
                        p2b.Assign(pointAbs2);
                    }

                    // The test follows the comparison so that the point at parameter 1 is itself
                    // measured before leaving.
                    if (tmin >= 1)
                    {
                        break;
                    }

                    if (autoStep)
                    {
                        var step = a * autoStepDivisor2a;
                        if (step > maxStep2)
                            step = maxStep2;
                        else if (step < minStep2)
                            step = minStep2;
                        tmin += step;
                    }
                    else
                        tmin += maxStep2;
                    // Clamping makes the last step land exactly on 1, which the check above needs
                    // in order to end the scan.
                    if (tmin > 1)
                        tmin = 1;
                }
                // From here d2min is a plain distance, not squared, because it is compared with
                // the segment distances below.
                d2min = Math.Sqrt(d2min);

                bool isModified = false;

                // The true nearest point may lie between samples, so the segments from one step
                // before the coarse point to it, and from it to one step after, are tested by
                // projecting the first point onto each. Each step is recomputed from the found
                // distance and clamped as before, and the segment ends are kept within 0 and 1.
                if (autoStep)
                {
                    var step = d2min * autoStepDivisor2;
                    if (step > maxStep2)
                        step = maxStep2;
                    else if (step < minStep2)
                        step = minStep2;
                    tmin = t2curItem - step;
                }
                else
                    tmin = t2curItem - maxStep2;
                if (tmin < 0)
                    tmin = 0;

                _second.GetVector(tmin, pointAbs2);
                pointAbs2._depth = tmin * _second._length;
                pointAbs2.Add(vec);
                double t;
                // t is the projection's position along the segment and is used to interpolate the
                // matching point, depth included, into d.Second.
                var d1 = Vector3D.DistancePointToSegment(pointAbs1, pointAbs2, p2b, out t);
                if (d1 < d2min)
                {
                    d2min = d1;
                    PathPoint.Interpolate(pointAbs2, p2b, t, d.Second);
                    d._distance = d1;
                    isModified = true;
                }

                if (autoStep)
                {
                    var step = d2min * autoStepDivisor2;
                    if (step > maxStep2)
                        step = maxStep2;
                    else if (step < minStep2)
                        step = minStep2;
                    tmin = t2curItem + step;
                }
                else
                    tmin = t2curItem + maxStep2;
                if (tmin > 1)
                    tmin = 1;

                _second.GetVector(tmin, pointAbs2);
                pointAbs2._depth = tmin * _second._length;
                pointAbs2.Add(vec);
                // This is compared against d2min, which may already hold the first segment's
                // result, so the later segment wins only if it is strictly closer.
                d1 = Vector3D.DistancePointToSegment(pointAbs1, p2b, pointAbs2, out t);
                if (d1 < d2min)
                {
                    PathPoint.Interpolate(p2b, pointAbs2, t, d.Second);
                    // The interpolated point is then overwritten from coordinates, with the two
                    // middle arguments zero and the depth interpolated linearly, so d.Second keeps
                    // this value.
                    d.Second.Set(p2b.X + t * (pointAbs2.X - p2b.X),
                                        p2b.Y + t * (pointAbs2.Y - p2b.Y),
                                        p2b.Z + t * (pointAbs2.Z - p2b.Z),
                                        0, 0, p2b._depth + t * (pointAbs2._depth - p2b._depth));
                    d._distance = d1;
                    isModified = true;
                }
                // Neither segment beat the sampled point, so the coarse nearest point and its
                // distance stand.
                if (!isModified)
                {
                    d.Second.Assign(p2b);
                    d._distance = d2min;
                }
                
                // The axis method has one distance, so both fields take it and the two minima move
                // together.
                d._distanceA = d._distance;
                
                if (d._distance < _minDistance._distance)
                {
                    _minDistance.Set(d);
                   _minDistanceA.Set(d);
                }

                _distances.Add(d);

                // The sample at parameter 1 has just been stored, so the walk stops here instead
                // of stepping past the end.
                if (tpoint1 >= 1)
                    return;
                // The outer step grows with d.Dist: long steps while the paths are far apart,
                // short ones when close, within the clamped bounds.
                if (autoStep)
                {
                    var step = d.Dist * autoStepDivisor1;
                    if (step > maxStep1)
                        step = maxStep1;
                    else if (step < minStep1)
                        step = minStep1;
                    tpoint1 += step;
                }
                else
                    tpoint1 += maxStep1;
                if (tpoint1 > 1)
                    tpoint1 = 1;
            }
        }
        /// <summary>
        /// Uses the same preamble and step rules as FillDistancesByAxes, but walks the second path
        /// as a chain of chords between successive samples. For each point of the first path it
        /// keeps two minima: the distance to the nearest chord in _distanceA, and the distance to a
        /// point taken on the path itself in _distance, whose point goes to d.Second. Unlike the
        /// axis method, the two minimum records are updated independently.
        /// </summary>
        protected void FillDistancesByEllipsoids(ApproachOptions opt)
        {
            var vec = RefObject.GetTransformationTo(_second, _first);
            PathPoint p1a = new PathPoint(_first.Start);
            PathPoint p2a = new PathPoint(_second.Start);
            p2a.Add(vec);
            p2a.Subtract(p1a);
            _distanceBetweenMouths = p2a.Length;
            double dist = p2a.Length2D;

            if (dist > _first._length + _second._length + 2 * opt.CriticalDistanceE)
            {
                _minDistance.Set(p1a, p2a, dist, dist);
                _minDistanceA.Set(p1a, p2a, dist, dist);
                Distance d = new Distance();
                d.Set(_minDistance);
                _distances.Add(d);
                return;
            }
            if (_first._length < 1.0 || _second._length < 1.0)
            {
                _minDistance.Set(p1a, p2a, dist, dist);
                _minDistanceA.Set(p1a, p2a, dist, dist);
                Distance d = new Distance();
                d.Set(_minDistance);
                _distances.Add(d);
                return;
            }

            var t1 = _first.GetT(_first.Start._depth + opt.StartDepth);
            var t2 = _second.GetT(_second.Start._depth + opt.StartDepth);

            if (t1 >= 1 || t2 >= 1)
                return;

            double maxStep1, maxStep2, minStep1, minStep2;
            bool autoStep = opt.AutoStep;
            if (autoStep)
            {
                maxStep1 = opt.MaximalStep / _first._length;
                maxStep2 = opt.MaximalStep / _second._length;
                minStep1 = opt.MinimalStep / _first._length;
                minStep2 = opt.MinimalStep / _second._length;
            }
            else
            {
                maxStep1 = opt.Step / _first._length;
                maxStep2 = opt.Step / _second._length;
                minStep1 = maxStep1;
                minStep2 = maxStep2;
            }
            var autoStepDivisor1 = 1.0 / (opt.AutoStepDivisor * _first._length);
            var autoStepDivisor2 = 1.0 / (opt.AutoStepDivisor * _second._length);

            PathPoint p2b = new PathPoint();
            // p2c reuses the p2a object, which is not needed after the mouth distance is taken; it
            // holds the far end of the current chord.
            PathPoint p2c = p2a;
            // The point of the bore that d3 is taken to; kept apart so p2c stays the chord end.
            PathPoint p2d = new PathPoint();
            _minDistance._distance = Single.MaxValue;
            _minDistance._distanceA = Single.MaxValue;
            _minDistanceA._distance = Single.MaxValue;
            _minDistanceA._distanceA = Single.MaxValue;
            for (double tpoint1 = t1; !_canceled;)
            {
                _first.GetPoint(tpoint1, p1a);
                Distance d = new Distance();
                d.First.Assign(p1a);

                // The first chord runs from t2 to t2 plus the minimal step, clamped at 1; tprev
                // and tmin are the parameters at each chord's ends.
                var tmin = t2;
                var tprev = tmin;
                double d2min = Single.MaxValue;
                double d3min = Single.MaxValue;
                
                _second.GetPoint(tmin,p2b);
                p2b.Add(vec);
                tmin += minStep2;
                if (tmin > 1)
                    tmin = 1;
                _second.GetPoint(tmin, p2c);
                p2c.Add(vec);

                while (true)
                {
                    double t;
                    var d1 = Vector3D.DistancePointToSegment(p1a, p2b, p2c, out t);
                    double d3;
                    
                    // Near a chord end (within 0.0001) the end point itself is used. Otherwise the
                    // path is evaluated at the parameter matching the projection, so that d3 is
                    // measured to the path and not to the chord: tprev 0.40, tmin 0.42 and t 0.5
                    // give 0.41.
                    if (t < 0.0001)
                    {
                        d3 = PathPoint.CalcDistance(p1a, p2b);
                        p2d.Assign(p2b);
                    }
                    else if(t>0.9999)
                    {
                        d3 = PathPoint.CalcDistance(p1a, p2c);
                        p2d.Assign(p2c);
                    }
                    else
                    {
                        _second.GetPoint(tprev + t * (tmin - tprev), p2d);
                        p2d.Add(vec);
                        d3 = PathPoint.CalcDistance(p1a, p2d);
                    }
                    

                    // The two minima may come from different chords, so d.Second follows d3 only.
                    if (d1 < d2min)
                    {
                        d2min = d1;
                        d._distanceA = d1;
                    }
                    if (d3 < d3min)
                    {
                        d3min = d3;
                        d._distance = d3;
                        d.Second.Assign(p2d);
                    }

                    // The chord ending at parameter 1 has been measured, so the scan of the second
                    // path ends.
                    if (tmin >= 1)
                    {
                        break;
                    }

                    tprev = tmin;
                    if (autoStep)
                    {
                        // The step here uses the plain distance d3, not a squared one as in the
                        // axis scan.
                        var step = d3 * autoStepDivisor2;
                        if (step > maxStep2)
                            step = maxStep2;
                        else if (step < minStep2)
                            step = minStep2;
                        tmin += step;
                    }
                    else
                        tmin += maxStep2;
                    if (tmin > 1)
                        tmin = 1;
                    // The old far end becomes the new near end, so consecutive chords share a
                    // point and only the new end is computed.
                    p2b.Assign(p2c);
                    _second.GetPoint(tmin,p2c);
                    p2c.Add(vec);
                }
                if (d._distance < _minDistance._distance)
                    _minDistance.Set(d);
                if (d._distanceA < _minDistanceA._distanceA)
                    _minDistanceA.Set(d);

                _distances.Add(d);
                if (tpoint1 >= 1)
                    return;
                if (autoStep)
                {
                    var step = d._distance * autoStepDivisor1;
                    if (step > maxStep1)
                        step = maxStep1;
                    else if (step < minStep1)
                        step = minStep1;
                    tpoint1 += step;
                }
                else
                    tpoint1 += maxStep1;
                if (tpoint1 > 1)
                    tpoint1 = 1;
            }
        }
        /// <summary>
        /// Finds dips in the distance sequence. A drop opens a range anchored at the sample before
        /// it, the descent extends it, rises up to rangePrecision are tolerated, and a larger rise
        /// closes it.
        /// </summary>
        protected void FillRanges(double rangePrecision)
        {

            var count = _distances.Count;
            if (count <= 0)
                return;
            Range curRange = null;
            // cur is the reference that rises are measured from; it moves only on a drop or when a
            // range closes.
            var cur = _distances[0];
            for (int i = 1; i < count && !_canceled; i++)
            {
                var d = _distances[i];
                if (curRange != null)
                {

                    if (curRange.Min.Dist > d.Dist)
                        curRange.Min = d;
                    if (d.Dist < cur.Dist)
                    {
                        curRange.Finish = d;
                        cur = d;
                        continue;
                    }
                    
                    // Example with precision 3 and distances 100, 90, 80, 81, 85: the range opens
                    // at 100, 81 rises by 1 and only extends it, and 85 rises by 5 from 80, which
                    // closes it with a depth of 100 − 80 = 20.
                    if (d.Dist - cur.Dist - rangePrecision > 0)
                    {
                        // Only dips deeper than rangePrecision from Start to Min are kept;
                        // shallower ones are dropped.
                        if (curRange.Start.Dist - curRange.Min.Dist - rangePrecision > 0)
                            Ranges.Add(curRange);
                        curRange = null;
                        cur = d;
                    }
                    else
                    {
                        // After a small rise the range is extended but cur stays, so successive
                        // small rises add up against the same reference.
                        curRange.Finish = d;
                    }

                }
                else
                {
                    if (d.Dist < cur.Dist)
                        curRange = new Range() { Start = cur, Finish = cur, Min=cur};
                    cur = d;
                }
            }
            // A range still open after the last sample is added without the depth test.
            if (curRange != null)
                Ranges.Add(curRange);
        }

        /// <summary>
        /// Collects each unbroken run of samples below criticalDistance as a range whose Min is the
        /// smallest sample in it. The first sample at or above the limit closes the run and is not
        /// part of it. With limit 10, the values 15, 8, 6, 9, 12 give one range from 8 to 9 with
        /// Min 6.
        /// </summary>
        protected void FillRangesCritical(double criticalDistance, double rangePrecision)
        {

            var count = _distances.Count;
            if (count <= 0)
                return;
            Range curRange = null;
            for (int i = 0; i < count && !_canceled; i++)
            {
                var d = _distances[i];
                if (curRange != null)
                {

                    if (curRange.Min.Dist > d.Dist)
                        curRange.Min = d;
                    if (d.Dist < criticalDistance)
                    {
                        curRange.Finish = d;
                        continue;
                    }
                    _criticalRanges.Add(curRange);
                    curRange = null;
                }
                else
                {
                    if (d.Dist < criticalDistance)
                        curRange = new Range { Start = d, Finish = d, Min = d };
                }
            }
            if (curRange != null)
                _criticalRanges.Add(curRange);
        }

        /// <summary>
        /// Stores both paths and the options so that the parameterless Calc can repeat the run
        /// later.
        /// </summary>
        public void Calc(WellPath p1, WellPath p2,ApproachOptions options)
        {
            if (p1 == null)
                throw new ArgumentNullException("p1");
            if (p2 == null)
                throw new ArgumentNullException("p2");
            if(options==null)
                throw new ArgumentNullException("options");

            
            _first = p1;
            _second = p2;
            Options = options;
            Calc(options);
        }
        /// <summary>
        /// Reruns with the stored options; if none were ever set, Calc(opt) clears the results and
        /// then throws.
        /// </summary>
        public void Calc()
        {
            Calc(_options);
        }
        public void Calc(ApproachOptions opt)
        {
            // Results are cleared before the null check, so a call with null options still empties
            // the previous results.
            _distances.Clear();
            _ranges.Clear();
            _criticalRanges.Clear();
            if (opt==null)
                throw new ArgumentNullException("opt");
            double criticalDist;
            // The critical distance follows the sampling method, matching the early-exit test
            // inside each: CriticalDistanceE for ellipsoids, CriticalDistanceA for axes.
            if (opt.UseEllipsoid)
            {
                FillDistancesByEllipsoids(opt);
                criticalDist = opt.CriticalDistanceE;
            }
            else
            {
                FillDistancesByAxes(opt);
                criticalDist = opt.CriticalDistanceA;
            }
            // Both range searches read _distances, so they must run after sampling; each runs only
            // when its option flag is set.
            if (opt.SearchRanges)
                FillRanges(opt.RangePrecision);
            if (opt.SearchCriticalRanges)
                FillRangesCritical(criticalDist, opt.RangePrecision);
            // A canceled run leaves _done false, and a run that throws leaves it as it was.
            _done = !_canceled;
        }


        /// <summary>
        /// Setting this does not recompute anything; the next Calc uses the new path.
        /// </summary>
        [LocalizableCategory(typeof(AttributeValues), "GeneralCategory")]
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachFirstDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachFirstDescription")]
        public WellPath First { get { return _first; } set { _first = value; } }

        [LocalizableCategory(typeof(AttributeValues), "GeneralCategory")]
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachSecondDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachSecondDescription")]
        public WellPath Second { get { return _second; } set { _second = value; } }

        /// <summary>
        /// Sample with the smallest _distance; in the axis method it matches MinDistanceA.
        /// </summary>
        [LocalizableCategory(typeof(AttributeValues), "ApproachCategory")]
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachMinDistanceDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachMinDistanceDescription")]
        public Distance MinDistance { get { return _minDistance; } }

        /// <summary>
        /// Sample with the smallest _distanceA, which in the ellipsoid method is the chord distance
        /// and may differ from the MinDistance sample.
        /// </summary>
        [LocalizableCategory(typeof(AttributeValues), "ApproachCategory")]
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachMinDistanceADisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachMinDistanceADescription")]
        public Distance MinDistanceA { get { return _minDistanceA; } }

        [LocalizableCategory(typeof(AttributeValues), "ApproachCategory")]
        [TypeConverter(typeof(FormattedFloatConverter))]
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachDistanceBetweenMouthsDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachDistanceBetweenMouthsDescription")]
        public double DistanceBetweenMouths { get { return _distanceBetweenMouths; } }

        /// <summary>
        /// Filled only when SearchRanges is set.
        /// </summary>
        [TypeConverter(typeof(LocalizableCollectionTypeConverter))]
        [Browsable(false)]
        [LocalizableCategory(typeof(AttributeValues), "ApproachCategory")]
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachRangesDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachRangesDescription")]
        public RangeCollection Ranges { get { return _ranges; } }

        /// <summary>
        /// Filled only when SearchCriticalRanges is set; ApproachBundle.RemoveNonCritical drops
        /// approaches whose collection is empty.
        /// </summary>
        [TypeConverter(typeof(LocalizableCollectionTypeConverter))]
        [Browsable(false)]
        [LocalizableCategory(typeof(AttributeValues), "ApproachCategory")]
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachCriticalRangesDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachCriticalRangesDescription")]
        public RangeCollection CriticalRanges { get { return _criticalRanges; } }

        /// <summary>
        /// One entry per sample of the first path in order of increasing parameter, or one entry
        /// when sampling is skipped; empty when the start lies past either end.
        /// </summary>
        [TypeConverter(typeof(LocalizableCollectionTypeConverter))]
        [ReadOnly(true)]
        [LocalizableCategory(typeof(AttributeValues), "ApproachCategory")]
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachDistancesDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachDistancesDescription")]
        public DistanceCollection Distances { get { return _distances; } }

        /// <summary>
        /// The parameterless Calc runs with these options.
        /// </summary>
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachOptionsDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachOptionsDescription")]
        [LocalizableCategory(typeof(AttributeValues), "GeneralCategory")]
        [ReadOnly(true)]
        public ApproachOptions Options { get { return _options; } set { _options = value; } }

        /// <summary>
        /// Read-only here; ApproachBundle writes the internal field directly.
        /// </summary>
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachCanceledDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachCanceledDescription")]
        [LocalizableCategory(typeof(AttributeValues), "GeneralCategory")]
        public bool Canceled { get { return _canceled; } }

        [LocalizableCategory(typeof(AttributeValues), "GeneralCategory")]
        [LocalizableDisplayName(typeof(AttributeValues), "ApproachDoneDisplayName")]
        [LocalizableDescription(typeof(AttributeValues), "ApproachDoneDescription")]
        public bool Done { get { return _done; } }
    }

}
