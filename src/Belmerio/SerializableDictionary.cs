using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Belmerio
{
    /// <summary>
    /// Just Inherirts Dictionary but implement IXmlSerializer
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        private const string _itemNodeName = "Item";
        private const string _keyNodeName = "Key";
        private const string _valueNodeName = "Value";
        #region Private members
        private XmlSerializer keySerializer;
        private XmlSerializer KeySerializer
        {
            get
            {
                // Built on first use and reused, since creating one per call is costly.
                if (this.keySerializer == null)
                    this.keySerializer = new XmlSerializer(typeof(TKey));
                return this.keySerializer;
            }
        }

        private XmlSerializer valueSerializer;
        private XmlSerializer ValueSerializer
        {
            get
            {
                if (this.valueSerializer == null)
                    this.valueSerializer = new XmlSerializer(typeof(TValue));
                return this.valueSerializer;
            }
        }
        #endregion
        #region ctors & Initialization
        public SerializableDictionary()
          : base()
        {
        }
        public SerializableDictionary(int capacity)
          : base(capacity)
        {
        }
        #endregion
        #region IXmlSerializable Members
        /// <summary>
        /// Writes each pair as an item element holding a key element and a value element.
        /// </summary>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                writer.WriteStartElement(_itemNodeName);
                writer.WriteStartElement(_keyNodeName);
                KeySerializer.Serialize(writer, pair.Key);
                writer.WriteEndElement();
                writer.WriteStartElement(_valueNodeName);
                ValueSerializer.Serialize(writer, pair.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // An empty wrapper element like <Tag/> has no end element to consume.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            if (!reader.Read())
                throw new XmlException("Error in Deserialization of Dictionary");

            reader.MoveToContent();
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement(_itemNodeName);
                reader.ReadStartElement(_keyNodeName);
                TKey key = (TKey)KeySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement(_valueNodeName);
                TValue value = (TValue)ValueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadEndElement();
                // The indexer replaces a pair already present, such as one a constructor added.
                this[key] = value;
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }
        XmlSchema IXmlSerializable.GetSchema()
        {
            return (null);
        }
        #endregion
    }
}
