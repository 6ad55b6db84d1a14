using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Belmerio
{
    /// <summary>
    /// Just Inherirts List but implement IXmlSerializer
    /// </summary>
    /// <typeparam name="TItem"></typeparam>
    public class SerializableList<TItem> : List<TItem>, IXmlSerializable
    {
        private const string _listNodeName = "List";
        private const string _itemNodeName = "Item";
        private const string _keyNodeName = "Key";
        #region Private members
        private XmlSerializer valueSerializer;
        protected XmlSerializer ValueSerializer
        {
            get
            {
                // The serializer is built on first use and reused, since creating one per call is
                // costly.
                if (this.valueSerializer == null)
                    this.valueSerializer = new XmlSerializer(typeof(TItem));
                return this.valueSerializer;
            }
        }

        private XmlSerializer keySerializer;
        /// <summary>
        /// Serializes TItem just like ValueSerializer, and it is the one read and write actually
        /// use.
        /// </summary>
        private XmlSerializer KeySerializer
        {
            get
            {
                if (this.keySerializer == null)
                    this.keySerializer = new XmlSerializer(typeof(TItem));
                return this.keySerializer;
            }
        }
        #endregion
        #region ctors & Initialization
        public SerializableList()
          : base()
        {
        }
        public SerializableList(IEnumerable<TItem> comparer)
          : base(comparer)
        {
        }
        public SerializableList(int capacity)
          : base(capacity)
        {
        }
        #endregion
        #region IXmlSerializable Members
        /// <summary>
        /// Writes each item of the list wrapped in its own item element.
        /// </summary>
        /// <param name="writer"></param>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            foreach (TItem item in this)
            {
                writer.WriteStartElement(_itemNodeName);
                KeySerializer.Serialize(writer, item);
                writer.WriteEndElement();
            }
        }
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // An empty wrapper element like <Tag/> has no end element to consume, so returning
            // here leaves the list empty.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            if (!reader.Read())
                throw new XmlException("Error in Deserialization of Dictionary");

            // Loops until the wrapper's end tag; MoveToContent skips whitespace between items so
            // NodeType reflects the next element.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement(_itemNodeName);
                TItem key = (TItem)KeySerializer.Deserialize(reader);
                reader.ReadEndElement();
                Add(key);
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
