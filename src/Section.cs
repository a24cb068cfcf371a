using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Xml.Serialization;
using BLToolkit.EditableObjects;
using DraleDex.Basis;
using DraleDex.LocalizableAttributes;
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	/// <summary>
	/// Base for trajectory sections; parameter t runs from 0 at Start to 1 at Finish along Length.
	/// </summary>
	[ComVisible(true)]
	[DebuggerDisplay("Section; {AimType}; Length: {Length}; Aim: {Aim}; Finish: {Finish}")]
	public abstract class Section : FDObject, ISection
	{
		/// <summary>
		/// Default for each new section's EllipsoidStep; changing it affects only sections created
		/// afterwards.
		/// </summary>
		static double _ellipsoidStepGeneral = 10;
		[XmlAttribute("AimType")]
		SectionAimType _aimType;
		[NonSerialized]
		[XmlIgnore]
		internal double _startT=0;
		[NonSerialized]
		[XmlIgnore]
		internal double _finishT;

		#region internal fields
		[XmlAttributeFormat("Start{0}")]
		internal PointInfo _start = new PointInfo();
		[XmlIgnore]
		[NonSerialized]
		internal PointInfo _finish = new PointInfo();
		[XmlAttributeFormat("Aim{0}")]
		internal PathPoint _aim = new PathPoint();
		[XmlAttribute("Length")]
		internal double _length=300;

		[XmlIgnore]
		[NonSerialized]
		private readonly  PathPointCollection _ellipsoid=new PathPointCollection();
		[XmlAttribute("EllipsoidStep")]
		private double _ellipsoidStep=_ellipsoidStepGeneral;
		[XmlElement ("EllipsoidParameters")]
		private EllipsoidParameters _errors=new EllipsoidParametersInclinometry();
		#endregion

		/// <summary>
		/// Calculates parameters while initializing
		/// </summary>
		abstract protected void Calc();
		/// <summary>
		/// See <see cref="Object.MemberwiseClone"/>
		/// </summary>
		public abstract Section Clone();

#region Constructors
		protected Section()
		{
		}
		/// <summary>
		/// Copy constructor for Clone; the ellipsoid points are copied one by one, but the
		/// EllipsoidParameters reference is not taken from source.
		/// </summary>
		protected Section(Section source)
		{
			this._aimType = source._aimType;
			this._start.Assign(source._start);
			this._finish.Assign(source._finish);
			this._aim.Assign(source._aim);
			this._length = source._length;
			this._startT = source._startT;
			this._finishT = source._finishT;
			foreach (PathPoint p in source._ellipsoid)
				this._ellipsoid.Add(new PathPoint(p));
			this._ellipsoidStep = source._ellipsoidStep;
		}
#endregion

		/// <summary>
		/// The order matters: Calc must fill the section parameters before the ellipsoid and finish
		/// point are computed from them, and the aim is taken from the finish only after that.
		/// </summary>
		public void Init (PointInfo startPoint)
		{
			_start.Assign(startPoint);
			Calc();
			CalcEllipsoid();
			GetPointInfo(1,_finish);
			
			//Get point from section
			if (_aimType==SectionAimType.Calc) _aim.Assign(_finish);
		}

		/// <summary>
		/// Calculates the ellipsoid points and fills the <see cref="_ellipsoid"/> array
		/// </summary>
		/// <remarks>
		/// The calculation is performed by
		/// the <see cref="EllipsoidParameters"/> object.
		/// </remarks>
		protected virtual void CalcEllipsoid()
		{
			// Saves the notification state so it is restored in finally, even when the calculation
			// throws.
			var n=_ellipsoid.NotifyChanges;
			try
			{
				// stop notifying - about 5% efficiency
				_ellipsoid.NotifyChanges=false;
				// A section of zero or negative length, or one with no parameters, gets an empty
				// ellipsoid.
				if (_length<=0 || _errors==null) 
				{
					_ellipsoid.Clear();
					return;
				}
				_errors.CalcEllipsoid(this,_ellipsoid);
			}
			finally
			{
				_ellipsoid.NotifyChanges=n;
			}
		}

#region ISection Members

		/// <summary>
		/// Copies the point fields and then calls the base Assign; the length, ellipsoid and step
		/// are not copied here.
		/// </summary>
		public override void Assign(EntityBase source)
		{
			Section s = source as Section;
			if (s!=null)
			{
				this._start.Assign(s._start);
				this._finish.Assign(s._finish);
				this._aim.Assign(s._aim);
			}
			base.Assign (source);

		}

		/// <summary>
		/// Get relative section distance for the given depth
		/// </summary>
		/// <param name="depth"></param>
		/// <returns></returns>
		public virtual double GetT(double depth)
		{
			// Gives 0 at the start depth and 1 at start depth plus Length; Length of zero gives
			// infinity or NaN.
			return (depth - _start._depth)/_length;
		}

		/// <summary>
		/// Get direction vector in point <paramref name="t"/>
		/// </summary>
		/// <param name="t">Relative distance of the section</param>
		/// <returns></returns>
		/// <remarks>
		/// This method is suitable for scripting
		/// </remarks>
		public virtual Vector3D GetVector(double t)
		{
			Vector3D v=new Vector3D ();
			GetVector(t,v);
			return v;
		}
		/// <summary>
		/// Creates a PathPoint and calculates path point in t
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		public virtual PathPoint GetPoint(double t)
		{
			PathPoint p = new PathPoint ();
			GetPoint(t,p);
			return p;
		}
		/// <summary>
		/// Creates new PointInfo and calculates it for the given position
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		public virtual PointInfo GetPointInfo (double t)
		{
			PointInfo pi=new PointInfo ();
			GetPointInfo(t,pi);
			return pi;
		}

		/// <summary>
		/// Get ellipsoid values 
		/// </summary>
		/// <param name="t"></param>
		/// <param name="ep"></param>
		public virtual void GetEllipsoidValues (double t, PathPoint ep)
		{
			// The start values are always the base; ellipsoid entries are increments added on top
			// of them.
			ep.EX = _start.EX;
			ep.EY = _start.EY;
			ep.EZ = _start.EZ;

			int n = _ellipsoid.Count - 1;

			if (n >= 0 && _length>0 && _ellipsoidStep>0)
			{
				PathPoint e2;
				if (t==1) 
				{
					e2 = _ellipsoid[n];
					ep.EX += e2.EX;
					ep.EY += e2.EY;
					ep.EZ += e2.EZ;
				}
				else
				{
					double cf; // Коэффициент приближения

					// Example: Length 35 and step 10 give n = 3 (points at 10, 20, 30, 35). t =
					// 0.5 gives p = 17.5, j = 1 and cf = 0.75 between points 0 and 1.
					double p = t*_length;
					int j = (int) (p/_ellipsoidStep);
					if (j>n) j = n;

					// Before the first stored point the interpolation starts from zero growth.
					PathPoint e1 = j == 0 ? PathPoint.Zero : _ellipsoid[j-1];
					e2 = _ellipsoid[j];
					// The last interval may be shorter than the step, so it is scaled by its own
					// length.
					if (j == n)
						cf = (p - j*_ellipsoidStep)/(_length - n*_ellipsoidStep);
					else
						cf = (p - j*_ellipsoidStep)/_ellipsoidStep;

					ep.EX += e1.EX + cf*(e2.EX - e1.EX); 
					ep.EY += e1.EY + cf*(e2.EY - e1.EY); 
					ep.EZ += e1.EZ + cf*(e2.EZ - e1.EZ); 
				}
			}
		}

		/// <summary>
		/// Calculate direction vector
		/// </summary>
		/// <param name="t"></param>
		/// <param name="v"></param>
		public abstract void GetVector(double t, Vector3D v);
		
		/// <summary>
		/// Calculate path point object
		/// </summary>
		/// <param name="t"></param>
		/// <param name="p"></param>
		public abstract  void GetPoint(double t, PathPoint p);
		/// <summary>
		/// Calculate point info
		/// </summary>
		/// <param name="t"></param>
		/// <param name="pi"></param>
		public abstract void GetPointInfo (double t, PointInfo pi);

		/// <summary>
		/// Calculate Z values and determine point at the given level.
		/// </summary>
		/// <param name="z">Z value of the point to find</param>
		/// <returns>
		/// Method returns a point where vertical coordinate Z equals <paramref name="z"/>.
		/// </returns>
		/// <remarks>
		/// Algorythm has the following logic: to zero approach in a binary way.
		/// Final accuracy is about one milimeter.
		/// </remarks>
		public virtual PathPoint FindPointByZ(double z)
		{
			double ts;
			// With no change in Z across the section, only a Z within 1 mm of the start is found.
			double zMax=_finish.Z-_start.Z;
			if (!MathEx.IsZero(zMax))
				ts=(z-_start.Z)/zMax;
			else
			{
				if (MathEx.SameValue(_start.Z, z, 0.001)) return new PathPoint(_start);
				else return null;
			}
			// Targets outside the section's Z span return null.
			int c1=MathEx.CompareValue(ts,0);
			if (c1==0) return new PathPoint(_start);
			if (c1<0) return null;

			c1=MathEx.CompareValue(ts,1);
			if (c1==0) return new PathPoint(_finish);
			if (c1>0) return null;

			PathPoint fp1, fp2;
			double z1, z2, tcp, t1, t2;
			fp1=_start;
			fp2=_finish;
			z1=0;z2=1;
			int n=0;

			// The first guess divides by the finish Z itself, not by the span from start.
			tcp=z/fp2.Z;
			PathPoint fp=GetPoint(tcp);
			bool stop;
			// Bisection narrows the bracket until the miss is within 50 m and the bracketing
			// points are within 100 m in Z.
			do
			{
				double zt=fp.Z-z;
				// zMax gives the direction, so a point past z along the section becomes the far
				// end of the bracket, whether Z rises or falls.
				if (zt*zMax>0) 
				{
					fp2=fp; z2=tcp;
				}
				else 
				{
					fp1=fp; z1=tcp;
				}
				tcp=(z1+z2)/2;
				fp=GetPoint(tcp);
				stop=(Math.Abs(zt)>50 || Math.Abs(fp2.Z-fp1.Z)>100);
			} while (stop);
			// Then a secant step refines the result to 1 mm; after 100 steps without converging,
			// null is returned.
			while (Math.Abs(z - fp.Z)>0.001) 
			{
				if ((fp.Z-z)*zMax<0)
				{
					fp1=fp; z1=tcp;
					t1=(z-fp.Z)/(fp2.Z-fp.Z);
					tcp=tcp+t1*(z2-tcp);
				}
				else 
				{
					fp2=fp; z2=tcp;
					t2=(z-fp.Z)/(fp1.Z-fp.Z);
					tcp=tcp+t2*(z1-tcp);
				}
				fp=GetPoint(tcp);
				if (++n>100) return null;
			}
			return fp;
		}

		public abstract PathIntervalCollection  GetIntervals (PathIntervalsCalcParams parameters );
		#endregion
		#region Section properties
		/// <summary>
		/// How aim point will be defined
		/// </summary>
		public SectionAimType AimType 
		{
			get {return _aimType;}
			set {_aimType = value;}
		}

		public  PointInfo Start
		{
			get { return _start; }
		}
		public  PointInfo Finish
		{
			get { return _finish; }
		}

		public PathPoint Aim
		{
			get { return _aim; }
			set { _aim.Assign (value); }
		}

		/// <summary>
		/// Gets or sets section length
		/// </summary>
		/// <remarks>Setting length field changes the calculation type
		/// to <see cref="SectionAimType.Calc"/></remarks>
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		public virtual double Length 
		{
			get {return _length;}
			// Setting the length switches the aim type to Calc, so Init takes the aim from the
			// computed finish.
			set {_length = value; _aimType=SectionAimType.Calc;}
		}

		/// <summary>
		/// Ellipsoid step, m
		/// </summary>
		[TypeConverter(typeof(DraleDex.LocalizableAttributes.FormattedFloatConverter))]
		public double EllipsoidStep 
		{
			get {return _ellipsoidStep;}
			set 
			{
				_ellipsoidStep = value; 
				// The ellipsoid is recomputed on every change; a step of zero or less disables
				// interpolation in GetEllipsoidValues.
				CalcEllipsoid();
			}
		}

		/// <summary>
		/// Gets or sets standard parameters of inclinometry ellipsoid
		/// </summary>
		public EllipsoidParameters EllipsoidParameters
		{
			get { return _errors;} 
			set { _errors = value; CalcEllipsoid(); }
		}

		/// <summary>
		/// Gets the ellipsoid values
		/// </summary>
		public PathPointCollection Ellipsoid
		{ 
			get { return _ellipsoid; }
		}
		#endregion
		// Helper targets
		[Browsable(false)]
		public virtual string SectionName
		{
			get 
			{
				// A DisplayNameAttribute on the class, inherited included, takes precedence over
				// the type name.
				Type t= GetType();
				object[] a=t.GetCustomAttributes(typeof(DisplayNameAttribute),true);
				if (a.Length>0) return ((DisplayNameAttribute)a[0]).DisplayName;
					else return t.Name;
			}
		}
		[Browsable(false)]
		public static double EllipsoidStepGeneral 
		{
			get {return _ellipsoidStepGeneral;}
			set {_ellipsoidStepGeneral = value;}
		}
	}
}
