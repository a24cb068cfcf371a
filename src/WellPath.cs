using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using DraleDex.Basis;
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	/// <summary>
	/// A whole well path: its sections in order, chained from the mouth. Parameter t runs from 0
	/// at Start to 1 at Finish along Length, as on a section.
	/// </summary>
	[XmlRoot("WellPath")]
	[ComVisible(true)]
	[DebuggerDisplay("WellPath; {Name}; Sections: {Sections.Count}; Length: {Length}; Finish: {Finish}")]
	public class WellPath : FDObject, IPath
	{
		#region internal fields
		private readonly SectionCollection _sections = new SectionCollection();
		private readonly PointInfo _start = new PointInfo();
		private readonly PointInfo _aim = new PointInfo();
		private readonly PointInfo _finish = new PointInfo();
		[XmlIgnore]
		[NonSerialized]
		internal double _length;
		private bool _active;
		private bool _plan;
		[XmlAttribute("Name")]
		private string _name = string.Empty;
		[XmlAttribute("Comments")]
		private string _comments = string.Empty;
		#endregion

		/// <summary>
		/// Inits each section from the previous one's finish, the first from Start, then sets the
		/// fractions of the whole length at which each section starts and ends.
		/// </summary>
		public void Calc()
		{
			_length = 0;
			PointInfo start = _start;
			foreach (Section section in _sections)
			{
				section.Init(start);
				_length += section._length;
				start = section.Finish;
			}

			double depth = 0;
			foreach (Section section in _sections)
			{
				section._startT = depth / _length;
				depth += section._length;
				section._finishT = depth / _length;
			}
			_finish.Assign(start);
		}

		/// <summary>
		/// Get relative path distance for the given depth
		/// </summary>
		public double GetT(double depth)
		{
			return (depth - _start._depth) / _length;
		}

		/// <summary>
		/// The section whose span holds t; before the start the first one, beyond the finish the
		/// last one, and null when the path is empty.
		/// </summary>
		private Section FindSection(double t)
		{
			Section result = null;
			foreach (Section section in _sections)
			{
				result = section;
				if (t <= section._finishT)
					break;
			}
			return result;
		}

		/// <summary>
		/// Converts the path parameter into the parameter of the section that holds it.
		/// </summary>
		private static double GetSectionT(Section section, double t)
		{
			return (t - section._startT) / (section._finishT - section._startT);
		}

		#region IPath Members
		public void GetVector(double t, Vector3D v)
		{
			Section section = FindSection(t);
			if (section == null)
				v.Assign(_start);
			else
				section.GetVector(GetSectionT(section, t), v);
		}

		public void GetPoint(double t, PathPoint p)
		{
			Section section = FindSection(t);
			if (section == null)
				p.Assign(_start);
			else
				section.GetPoint(GetSectionT(section, t), p);
		}

		public void GetPointInfo(double t, PointInfo pi)
		{
			Section section = FindSection(t);
			if (section == null)
				pi.Assign(_start);
			else
				section.GetPointInfo(GetSectionT(section, t), pi);
		}

		public Vector3D GetVector(double t)
		{
			Vector3D v = new Vector3D();
			GetVector(t, v);
			return v;
		}

		public PathPoint GetPoint(double t)
		{
			PathPoint p = new PathPoint();
			GetPoint(t, p);
			return p;
		}

		public PointInfo GetPointInfo(double t)
		{
			PointInfo pi = new PointInfo();
			GetPointInfo(t, pi);
			return pi;
		}

		public SectionCollection Sections
		{
			get { return _sections; }
		}

		/// <summary>
		/// The mouth: position, angles and depth of the path's start
		/// </summary>
		public PointInfo Start
		{
			get { return _start; }
		}

		public PointInfo Aim
		{
			get { return _aim; }
			set { _aim.Assign(value); }
		}

		public PointInfo Finish
		{
			get { return _finish; }
		}

		public bool Active
		{
			get { return _active; }
			set { _active = value; }
		}

		public bool Plan
		{
			get { return _plan; }
			set { _plan = value; }
		}

		public bool Empty
		{
			get { return _sections.Count == 0; }
		}

		/// <summary>
		/// Finish lies at Aim within 1 mm in each coordinate, the accuracy FindPointByZ works to.
		/// </summary>
		public bool HitAim
		{
			get { return Vector3D.Equals(_finish, _aim, 0.001); }
		}

		public double Length
		{
			get { return _length; }
		}

		public string Comments
		{
			get { return _comments; }
			set { _comments = value; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		#endregion
	}
}
