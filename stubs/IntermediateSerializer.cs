// Stand-in for XNA's IntermediateSerializer (Microsoft.Xna.Framework.Content.Pipeline), which reads and
// writes the pipeline's intermediate XML; MonoGame does not ship it for the game at run time. It really
// writes a value to an XmlWriter and reads it back from an XmlReader, as an <XnaContent><Asset Type="..">
// element holding the value's public fields and properties (System.Xml.Serialization).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace Microsoft.Xna.Framework.Content.Pipeline.Serialization.Intermediate
{
	public static class IntermediateSerializer
	{
		private const string ROOT_ELEMENT = "XnaContent";
		private const string ASSET_ELEMENT = "Asset";

		private static readonly Dictionary<Type, XmlSerializer> _serializers = new Dictionary<Type, XmlSerializer>();

		public static void Serialize<T>(XmlWriter output, T value, string referenceRelocationPath)
		{
			var namespaces = new XmlSerializerNamespaces();
			namespaces.Add(string.Empty, string.Empty);

			output.WriteStartElement(ROOT_ELEMENT);
			output.WriteStartElement(ASSET_ELEMENT);
			output.WriteAttributeString("Type", typeof(T).FullName);
			GetSerializer(typeof(T)).Serialize(output, value, namespaces);
			output.WriteEndElement();
			output.WriteEndElement();
		}

		public static T Deserialize<T>(XmlReader input, string referenceRelocationPath)
		{
			input.ReadStartElement(ROOT_ELEMENT);
			input.ReadStartElement(ASSET_ELEMENT);
			input.MoveToContent();
			T value = (T)GetSerializer(typeof(T)).Deserialize(input);
			input.ReadEndElement();
			input.ReadEndElement();
			return value;
		}

		/// <summary>
		/// One serializer per type, kept: a Matrix is written as its sixteen fields, so its vector
		/// properties, which only repeat them, are left out.
		/// </summary>
		private static XmlSerializer GetSerializer(Type type)
		{
			XmlSerializer serializer;
			if (!_serializers.TryGetValue(type, out serializer))
			{
				var overrides = new XmlAttributeOverrides();
				foreach (PropertyInfo property in typeof(Matrix).GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					if (property.GetIndexParameters().Length == 0)
						overrides.Add(typeof(Matrix), property.Name, new XmlAttributes { XmlIgnore = true });
				}
				serializer = new XmlSerializer(type, overrides);
				_serializers.Add(type, serializer);
			}
			return serializer;
		}
	}
}
