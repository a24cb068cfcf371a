// Stand-ins for the small types of DraleDex.Basis (the maker's base library, not served by any
// registry) that the library in src/ uses: only their called members.
using System;
using System.Collections;
using System.ComponentModel;
using DraleDex.Vectors;

namespace DraleDex.Basis
{
	/// <summary>Names the XML attribute format of a point field; only carried.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class XmlAttributeFormatAttribute : Attribute
	{
		public XmlAttributeFormatAttribute(string format) { }
	}

	/// <summary>The debugger proxy of the collections.</summary>
	public class ListDebugView
	{
		public ListDebugView(IList list) { }
	}

	/// <summary>Hands every description on to the provider that T had before.</summary>
	public class AggregatedTypeDescriptionProvider<T> : TypeDescriptionProvider
	{
		public AggregatedTypeDescriptionProvider() : base(TypeDescriptor.GetProvider(typeof(T))) { }
	}

	public class NamedObjectConverter : ExpandableObjectConverter
	{
	}

	/// <summary>Wraps a property descriptor and reports it read-only when set so.</summary>
	public class CustomPropertyDescriptor : PropertyDescriptor
	{
		private readonly PropertyDescriptor _inner;
		private bool _readOnly;

		public CustomPropertyDescriptor(PropertyDescriptor inner) : base(inner) { _inner = inner; }

		public void SetReadOnly(bool value) { _readOnly = value; }

		public override bool IsReadOnly { get { return _readOnly || _inner.IsReadOnly; } }
		public override Type ComponentType { get { return _inner.ComponentType; } }
		public override Type PropertyType { get { return _inner.PropertyType; } }
		public override bool CanResetValue(object component) { return !IsReadOnly && _inner.CanResetValue(component); }
		public override object GetValue(object component) { return _inner.GetValue(component); }
		public override void ResetValue(object component) { _inner.ResetValue(component); }
		public override void SetValue(object component, object value) { _inner.SetValue(component, value); }
		public override bool ShouldSerializeValue(object component) { return _inner.ShouldSerializeValue(component); }
	}

	/// <summary>
	/// The shift between the frames of two objects. In this library every path is given in one
	/// frame, so this stand-in always returns a new zero vector.
	/// </summary>
	public static class RefObject
	{
		public static Vector3D GetTransformationTo(FDObject from, FDObject to) { return new Vector3D(); }
	}
}
