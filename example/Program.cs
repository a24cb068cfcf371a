using System;
using DraleDex.Well.Path;
using DraleDex.Well.Path.Approach;

// A well path of a 300 m vertical line, an arc building angle at 0.15°/m over 400 m and a 500 m
// line, its points every 100 m of depth, and its approach to a vertical path 200 m to the north.
var path = new WellPath();
path.Sections.Add(new Line(300));
path.Sections.Add(new Arc3D { Rate = 0.15, Roll = 0, Length = 400 });
path.Sections.Add(new Line(500));
path.Calc();

Console.WriteLine("Depth     Zenith   Azimuth  X        Y        Z");
for (double depth = 0; depth <= path.Length; depth += 100)
{
	PointInfo p = path.GetPointInfo(path.GetT(depth));
	Console.WriteLine($"{p.Depth,-9:F1} {p.Zenith,-8:F2} {p.Azimuth,-8:F2} {p.X,-8:F1} {p.Y,-8:F1} {p.Z,-8:F1}");
}

var neighbour = new WellPath();
neighbour.Start.X = 200;
neighbour.Sections.Add(new Line(1200));
neighbour.Calc();

var approach = new Approach();
approach.Calc(path, neighbour, new ApproachOptions { UseEllipsoid = false });
Console.WriteLine($"Minimum distance {approach.MinDistance.Dist:F2} m at depth {approach.MinDistance.First.Depth:F1}");
