/*
 * Declares the enums that select interval kinds, the way a path is split into intervals, the rate
 * calculation method, how a section's aim is chosen and the shape of a spatial series. The
 * localized ones use LocalizableEnumConverter to show their Russian descriptions.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

using DraleDex.LocalizableAttributes;

namespace DraleDex.Well.Path
{
	#region Тип интервала

	[TypeConverter(typeof(LocalizableEnumConverter))]
	public enum PathIntervalKind
	{
		[LocalizableDescription(typeof(AttributeValues), "Набор")]
		Raise,
		[LocalizableDescription(typeof(AttributeValues), "Стабилизация")]
		Hold,
		[LocalizableDescription(typeof(AttributeValues), "Падение")]
		Fall
	}

	#endregion

	#region Способ разбиения на интервалы

	[TypeConverter(typeof(LocalizableEnumConverter))]
	public enum PathIntervalsCalcMode
	{
		[LocalizableDescription(typeof(AttributeValues), "По скорости изменения зенитного угла")]
		ByZenithRate,
		[LocalizableDescription(typeof(AttributeValues), "По пространственной интенсивности")]
		ByRate
	}

	#endregion

	#region Способ расчёта интенсивности

	public enum RateCalcMethod
	{
		Standard,
		Arc
	}

	#endregion

	#region Тип цели секции

	[ComVisible(true)]
	public enum SectionAimType
	{
		Calc,
		Face,
		User
	}

	#endregion

	#region Тип пространственного интервала

	/// <summary>
	/// JSection and SSection in Series3D.cs set their core to J and S in their constructors.
	/// </summary>
	public enum Series3DCoreType
	{
		Custom,
		Tang,
		J,
		S
	}

	#endregion
}
