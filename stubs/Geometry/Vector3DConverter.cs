// Stand-in for DraleDex.Geometry.Vector3DConverter (the maker's geometry library, not served by any
// registry): the base of PathPointConverter, which calls nothing of its own.
using System.ComponentModel;

namespace DraleDex.Geometry
{
	public class Vector3DConverter : ExpandableObjectConverter
	{
	}
}
