/*
 * Declares the COM-visible contracts for measuring how close two WellPath trajectories come. They
 * cover a single approach over a First and a Second path, a bundle that holds a PathCollection and
 * an ApproachCollection, the options that steer the calculation, and indexed collections of
 * approaches, distances and ranges. Each Distance pairs a PathPoint on each path with two values,
 * Dist and DistA. Each Range holds Start, Finish and Min distances.
 */
using System;
using System.Runtime.InteropServices;

using DraleDex.Basis;

namespace DraleDex.Well.Path.Approach
{
	#region Сближение двух траекторий

	[ComVisible(true)]
	public interface IApproach
	{
		/// <summary>
		/// Takes both paths and the options in one call. The parameterless overload below takes no
		/// arguments, so the only inputs this interface offers it are First, Second and Options.
		/// </summary>
		void Calc(WellPath p1, WellPath p2, ApproachOptions options);
		void Calc();

		WellPath First { get; set; }
		WellPath Second { get; set; }
		Distance MinDistance { get; }
		Distance MinDistanceA { get; }
		double DistanceBetweenMouths { get; }
		RangeCollection Ranges { get; }
		RangeCollection CriticalRanges { get; }
		DistanceCollection Distances { get; }
		ApproachOptions Options { get; set; }
		bool Canceled { get; }
		bool Done { get; }
	}

	[ComVisible(true)]
	public interface IApproachBundle
	{
		/// <summary>
		/// Both overloads report progress through the same callback; the second one also receives a
		/// single WellPath.
		/// </summary>
		void Calc(ApproachOptions options, OneStepOfCalculations progressHandler);
		void Calc(WellPath path, ApproachOptions options, OneStepOfCalculations progressHandler);

		PathCollection Paths { get; }
		ApproachCollection Approaches { get; }
	}

	#endregion

	#region Параметры расчёта сближения

	[ComVisible(true)]
	public interface IApproachOptions
	{
		void Save(string fileName);
		void Load(string fileName);
		void Assign(EntityBase source);

		double Step { get; set; }
		double MinimalStep { get; set; }
		double MaximalStep { get; set; }
		bool AutoStep { get; set; }
		double StartDepth { get; set; }
		bool UseEllipsoid { get; set; }
		bool SearchRanges { get; set; }
		bool SearchCriticalRanges { get; set; }
		double CriticalDistanceA { get; set; }
		double CriticalDistanceE { get; set; }
		double RangePrecision { get; set; }
		double AutoStepDivisor { get; set; }
	}

	#endregion

	#region Коллекции

	[ComVisible(true)]
	public interface IApproaches
	{
		void Add(Approach item);
		void Clear();
		bool Contains(Approach item);
		int IndexOf(Approach item);
		void Insert(int index, Approach item);
		bool Remove(Approach item);
		void RemoveAt(int index);
		int Count { get; }
		Approach this[int index] { get; set; }
	}

	[ComVisible(true)]
	public interface IDistance
	{
		double Dist { get; }
		double DistA { get; }
		PathPoint First { get; }
		PathPoint Second { get; }
	}

	[ComVisible(true)]
	public interface IDistances
	{
		void Add(Distance item);
		void Clear();
		bool Contains(Distance item);
		int IndexOf(Distance item);
		void Insert(int index, Distance item);
		bool Remove(Distance item);
		void RemoveAt(int index);
		int Count { get; }
		Distance this[int index] { get; set; }
	}

	[ComVisible(true)]
	public interface IRange
	{
		Distance Start { get; set; }
		Distance Finish { get; set; }
		Distance Min { get; set; }
	}

	[ComVisible(true)]
	public interface IRanges
	{
		void Add(Range item);
		void Clear();
		bool Contains(Range item);
		int IndexOf(Range item);
		void Insert(int index, Range item);
		bool Remove(Range item);
		void RemoveAt(int index);
		int Count { get; }
		Range this[int index] { get; set; }
	}

	#endregion

	/// <summary>
	/// Progress callback given the current step i and the step count; what its bool result means is
	/// left to the code that invokes it.
	/// </summary>
	public delegate bool OneStepOfCalculations(int i, int count);
}
