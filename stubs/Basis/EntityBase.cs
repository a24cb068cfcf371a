// Stand-in for DraleDex.Basis.EntityBase (the maker's base library, not served by any registry):
// the Assign that the sections' Clone and ApproachOptions.Load rely on.
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace DraleDex.Basis
{
	public class EntityBase
	{
		/// <summary>
		/// Copies every instance field marked [XmlAttribute] that is declared on a type source also
		/// is, walking the type hierarchy.
		/// </summary>
		public virtual void Assign(EntityBase source)
		{
			for (Type type = GetType(); type != null; type = type.BaseType)
			{
				if (!type.IsInstanceOfType(source))
					continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (field.IsDefined(typeof(XmlAttributeAttribute), false))
						field.SetValue(this, field.GetValue(source));
			}
		}
	}
}
