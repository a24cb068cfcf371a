/*
 * Declares the COM-visible choice, localized through LocalizableEnumConverter, of what a polyline
 * recalculates from its points: its coordinates, its angles or nothing, as the Russian
 * descriptions state.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using DraleDex.LocalizableAttributes;
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
	[ComVisible(true)]
	[TypeConverter(typeof(LocalizableEnumConverter))]
	public enum PolyLineCalcMode
	{
		[LocalizableDescription(typeof(AttributeValues), "Пересчитывать координаты")]
		Coordinates,
		[LocalizableDescription(typeof(AttributeValues), "Пересчитывать углы")]
		Angles,
		[LocalizableDescription(typeof(AttributeValues), "Ничего не пересчитывать")]
		None
	}
}
