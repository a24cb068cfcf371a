using System;
using System.Runtime.InteropServices;

using DraleDex.Basis;
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	#region Общий интерфейс сегмента траектории

	/// <summary>
	/// Common COM view of any path segment. t is the parameter along the segment.
	/// </summary>
	[ComVisible(true)]
	public interface ISection
	{
		Section Clone();
		void Assign(EntityBase source);
		/// <summary>
		/// The overload that fills v avoids an allocation. The one returning a vector creates a new
		/// object.
		/// </summary>
		void GetVector(double t, Vector3D v);
		Vector3D GetVector(double t);
		void GetPoint(double t, PathPoint p);
		PathPoint GetPoint(double t);
		void GetPointInfo(double t, PointInfo pi);
		PointInfo GetPointInfo(double t);
		/// <summary>
		/// AimType selects whether the aim is calculated, taken from the face, or given by the
		/// user.
		/// </summary>
		SectionAimType AimType { get; set; }
		PointInfo Start { get; }
		PointInfo Finish { get; }
		PathPoint Aim { get; set; }
		double Length { get; set; }
		double EllipsoidStep { get; set; }
		EllipsoidParameters EllipsoidParameters { get; set; }
		PathPointCollection Ellipsoid { get; }
		/// <summary>
		/// Parent is the owning object and is read-only from the section side.
		/// </summary>
		FDObject Parent { get; }
	}

	#endregion

	#region Список секций

	/// <summary>
	/// COM-visible list of sections in path order.
	/// </summary>
	[ComVisible(true)]
	public interface ISections
	{
		/// <summary>
		/// Add new element to the end of collection
		/// </summary>
		/// <param name="item">New element ti add</param>
		void Add(Section item);

		//// <summary>
		/// Clears collection. Count will be 0.
		/// </summary>
		void Clear();

		/// <summary>
		/// Checks if item is in collection.
		/// </summary>
		/// <param name="item">Item to find</param>
		/// <returns>Returns true if item is found, else false</returns>
		bool Contains(Section item);

		/// <summary>
		/// Gets count of items stored in container
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Returns index of item. Returns -1 if not found.
		/// </summary>
		/// <param name="item">Item to find</param>
		/// <returns>Returns -1 if item is not found</returns>
		int IndexOf(Section item);

		/// <summary>
		/// Insert new item to a specified position in collection.
		/// </summary>
		/// <param name="index">Position to insert from</param>
		/// <param name="item">Item to insert</param>
		void Insert(int index, Section item);

		/// <summary>
		/// Remove an object from a collection.
		/// </summary>
		/// <param name="item">Item to remove from collection</param>
		/// <returns>True if item was removed, else false</returns>
		bool Remove(Section item);

		/// <summary>
		/// Removes item at a specified position
		/// </summary>
		/// <param name="index">Index to delete from</param>
		void RemoveAt(int index);

		//// <summary>
		/// Gets Element at a specified positon in collection
		/// </summary>
		/// <param name="index">Position of item</param>
		/// <returns>Item at a specified index</returns>
		Section this[int index] { get; set; }
	}

	#endregion

	#region Коллекция полилиний

	/// <summary>
	/// Provides collection of polylines
	/// </summary>
	[ComVisible(true)]
	public interface IPolyLine
	{
		/// <summary>
		/// COM view of a polyline section built from survey points.
		/// </summary>
		Section Clone();
		void Assign(EntityBase source);
		/// <summary>
		/// Returns the index of the source point for the given depth.
		/// </summary>
		int FindSourcePoint(double depth);
		void GetVector(double t, DraleDex.Vectors.Vector3D v);
		void GetPoint(double t, PathPoint p);
		void GetPointInfo(double t, PointInfo pi);
		DraleDex.Vectors.Vector3D GetVector(double t);
		PathPoint GetPoint(double t);
		PointInfo GetPointInfo(double t);
		/// <summary>
		/// Points are ordered by depth, which the depth lookup and interpolation rely on.
		/// </summary>
		void SortByDepth();
		int Count { get; set; }
		/// <summary>
		/// CalcMode picks whether coordinates or angles are recomputed from the points.
		/// </summary>
		PolyLineCalcMode CalcMode { get; set; }
		PathPointCollection Points { get; }
		SectionAimType AimType { get; set; }
		PointInfo Start { get; }
		PointInfo Finish { get; }
		PathPoint Aim { get; set; }
		double Length { get; set; }
		double EllipsoidStep { get; set; }
		EllipsoidParameters EllipsoidParameters { get; set; }
		PathPointCollection Ellipsoid { get; }
		FDObject Parent { get; }
	}

	#endregion

	#region Коллекция точек

	/// <summary>
	/// Provides collection of path points
	/// </summary>
	[ComVisible(true)]
	public interface IPathPoints
	{
		/// <summary>
		/// Add new element to the end of collection
		/// </summary>
		/// <param name="item">New element ti add</param>
		void Add(PathPoint item);

		//// <summary>
		/// Clears collection. Count will be 0.
		/// </summary>
		void Clear();

		/// <summary>
		/// Checks if item is in collection.
		/// </summary>
		/// <param name="item">Item to find</param>
		/// <returns>Returns true if item is found, else false</returns>
		bool Contains(PathPoint item);

		/// <summary>
		/// Gets count of items stored in container
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Returns index of item. Returns -1 if not found.
		/// </summary>
		/// <param name="item">Item to find</param>
		/// <returns>Returns -1 if item is not found</returns>
		int IndexOf(PathPoint item);

		/// <summary>
		/// Insert new item to a specified position in collection.
		/// </summary>
		/// <param name="index">Position to insert from</param>
		/// <param name="item">Item to insert</param>
		void Insert(int index, PathPoint item);

		/// <summary>
		/// Remove an object from a collection.
		/// </summary>
		/// <param name="item">Item to remove from collection</param>
		/// <returns>True if item was removed, else false</returns>
		bool Remove(PathPoint item);

		/// <summary>
		/// Removes item at a specified position
		/// </summary>
		/// <param name="index">Index to delete from</param>
		void RemoveAt(int index);

		//// <summary>
		/// Gets Element at a specified positon in collection
		/// </summary>
		/// <param name="index">Position of item</param>
		/// <returns>Item at a specified index</returns>
		PathPoint this[int index] { get; set; }
	}

	/// <summary>
	/// COM view of a whole well path made of sections.
	/// </summary>
	[ComVisible(true)]
	public interface IPath
	{
		/// <summary>
		/// Converts a measured depth into the path parameter t.
		/// </summary>
		double GetT(double depth);

		void GetVector(double t, DraleDex.Vectors.Vector3D v);
		Vector3D GetVector(double t);
		void GetPoint(double t, PathPoint p);
		PathPoint GetPoint(double t);
		void GetPointInfo(double t, PointInfo pi);
		PointInfo GetPointInfo(double t);

		/// <summary>
		/// Calc recomputes the path from its sections and must run after they change.
		/// </summary>
		void Calc();

		SectionCollection Sections { get; }
		PointInfo Start { get; }
		PointInfo Aim { get; set; }
		PointInfo Finish { get; }

		bool Active { get; set; }
		bool Plan { get; set; }

		bool Empty { get; }
		/// <summary>
		/// HitAim tells whether the computed finish reaches the aim.
		/// </summary>
		bool HitAim { get; }
		double Length { get; }

		string Comments { get; set; }
		string Name { get; set; }

		FDObject Parent { get; }
	}

	/// <summary>
	/// COM-visible list of well paths.
	/// </summary>
	[ComVisible(true)]
	public interface IPaths
	{
		void Add(WellPath item);
		void Clear();
		bool Contains(WellPath item);
		int Count { get; }

		int IndexOf(WellPath item);
		void Insert(int index, WellPath item);
		bool Remove(WellPath item);
		void RemoveAt(int index);
		WellPath this[int index] { get; set; }
	}

	#endregion

	#region Представление массива параметров эллипсоида

	/// <summary>
	/// COM view of a sorted map from a double key to an error value.
	/// </summary>
	[ComVisible(true)]
	public interface IErrorDictionary
	{
		void Add(double key, double value);
		void Clear();
		bool ContainsKey(double key);
		bool ContainsValue(double value);
		/// <summary>
		/// Keys are doubles, so lookups need the exact value.
		/// </summary>
		int IndexOfKey(double key);
		int IndexOfValue(double value);
		bool TryGetValue(double key, out double value);
		void RemoveAt(int index);
		bool Remove(double key);
		void TrimExcess();
		int Capacity { get; set;}
		int Count { get; }
		double this[double key] { get; set; }
	}

	#endregion

	#region Параметры эллипсоида

	/// <summary>
	/// Builds the uncertainty ellipsoid points for a section, or for points already set.
	/// </summary>
	[ComVisible(true)]
	public interface IEllipsoidParameters
	{
		void CalcEllipsoid(Section path, PathPointCollection ellipsoid);
		void CalcEllipsoid(PathPointCollection ellipsoid);

		string Name { get; set;}
		string Comments { get; set; }
	}

	/// <summary>
	/// Ellipsoid parameters where X, Y and Z are errors as a percent of depth.
	/// </summary>
	[ComVisible(true)]
	public interface IEllipsoidParametersPercentOfDepth
	{
		void CalcEllipsoid(Section path, PathPointCollection ellipsoid);
		void CalcEllipsoid(PathPointCollection ellipsoid);

		double X { get; set;}
		double Y { get; set;}
		double Z { get; set; }
		string Name { get; set; }
		string Comments { get; set; }
	}

	/// <summary>
	/// Ellipsoid parameters where the errors come from tables of inclinometry errors.
	/// </summary>
	[ComVisible(true)]
	public interface IEllipsoidParametersInclinometry
	{
		void CalcEllipsoid(Section path, PathPointCollection ellipsoid);
		void CalcEllipsoid(PathPointCollection ellipsoid);

		double GetZenithError(double zenith);
		/// <summary>
		/// The azimuth error is looked up by zenith, not by azimuth.
		/// </summary>
		double GetAzimuthError(double zenith);
		double GetDepthError(double depth);

		ErrorDictionary ZenithErrors { get; set; }
		ErrorDictionary AzimuthErrors { get; set; }
		ErrorDictionary DepthErrors { get; set; }
		string Name { get; set; }
		string Comments { get; set; }
	}
	#endregion
}
