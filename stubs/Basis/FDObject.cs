// Stand-in for DraleDex.Basis.FDObject (the maker's base library, not served by any registry): the
// parent link, change notification and XML of the fields marked [XmlAttribute]. Fields marked
// otherwise ([XmlElement], [XmlAttributeFormat]) are beyond this stand-in: they are not written.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DraleDex.Basis
{
	public class FDObject : EntityBase, INotifyPropertyChanged, IXmlSerializable
	{
		private int _lockCount;
		private bool _changeHeld;

		public event PropertyChangedEventHandler PropertyChanged;

		public FDObject Parent { get; set; }

		protected void OnPropertyChanged(string name)
		{
			if (_lockCount > 0)
				_changeHeld = true;
			else if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>While locked, PropertyChanged is held back; the last unlock raises it once.</summary>
		protected void LockNotifyChanges() { _lockCount++; }

		protected void UnlockNotifyChanges()
		{
			if (--_lockCount == 0 && _changeHeld)
			{
				_changeHeld = false;
				OnPropertyChanged(string.Empty);
			}
		}

		/// <summary>A field marked [XmlAttribute] and the name of its attribute.</summary>
		public class XmlFieldInfo
		{
			public XmlFieldInfo(FieldInfo field, string name)
			{
				Field = field;
				Name = name;
			}

			public FieldInfo Field { get; private set; }
			public string Name { get; private set; }
		}

		private IEnumerable<XmlFieldInfo> GetXmlFields()
		{
			var fields = new List<XmlFieldInfo>();
			for (Type type = GetType(); type != null; type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var attribute = (XmlAttributeAttribute)Attribute.GetCustomAttribute(field, typeof(XmlAttributeAttribute));
					if (attribute != null)
						fields.Add(new XmlFieldInfo(field, string.IsNullOrEmpty(attribute.AttributeName) ? field.Name : attribute.AttributeName));
				}
			return fields;
		}

		public XmlSchema GetSchema() { return null; }

		public void WriteXml(XmlWriter writer) { WriteXmlAttributes(GetXmlFields(), writer); }

		/// <summary>Writes each field as an attribute.</summary>
		protected virtual void WriteXmlAttributes(IEnumerable<XmlFieldInfo> fields, XmlWriter writer)
		{
			foreach (XmlFieldInfo info in fields)
			{
				object value = info.Field.GetValue(this);
				if (value == null)
					continue;
				if (value is double)
					WriteXmlAttributeValue(info.Name, (double)value, writer);
				else if (value is bool)
					writer.WriteAttributeString(info.Name, XmlConvert.ToString((bool)value));
				else
					writer.WriteAttributeString(info.Name, Convert.ToString(value, CultureInfo.InvariantCulture));
			}
		}

		public static void WriteXmlAttributeValue(string name, double value, XmlWriter writer)
		{
			writer.WriteAttributeString(name, XmlConvert.ToString(value));
		}

		public void ReadXml(XmlReader reader)
		{
			IEnumerable<XmlFieldInfo> fields = GetXmlFields();
			for (int i = 0; i < reader.AttributeCount; i++)
			{
				reader.MoveToAttribute(i);
				ReadXmlAttribute(fields, reader);
			}
			reader.MoveToElement();
			reader.Skip();
		}

		/// <summary>Reads the attribute the reader is on into its field; true where it took it.</summary>
		protected virtual bool ReadXmlAttribute(IEnumerable<XmlFieldInfo> fields, XmlReader reader)
		{
			XmlFieldInfo info = fields.FirstOrDefault(f => f.Name == reader.Name);
			if (info == null)
				return false;
			Type type = info.Field.FieldType;
			object value;
			if (type == typeof(double))
				value = XmlConvert.ToDouble(reader.Value);
			else if (type == typeof(bool))
				value = XmlConvert.ToBoolean(reader.Value);
			else if (type.IsEnum)
				value = Enum.Parse(type, reader.Value);
			else
				value = Convert.ChangeType(reader.Value, type, CultureInfo.InvariantCulture);
			info.Field.SetValue(this, value);
			return true;
		}
	}
}
