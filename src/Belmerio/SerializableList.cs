/*
 * A List that serializes itself as XML by writing each entry inside an Item element and using an
 * XmlSerializer for TItem on its content. ReadXml expects that same shape and appends every entry
 * it reads to the list. The serializer is created on first use and then reused.
 */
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
        /// <summary>
        /// Created on first access and then kept.
        /// </summary>
        private XmlSerializer valueSerializer;
        protected XmlSerializer ValueSerializer
        {
            get
            {
                if (this.valueSerializer == null)
                    this.valueSerializer = new XmlSerializer(typeof(TItem));
                return this.valueSerializer;
            }
        }

        private XmlSerializer itemSerializer;
        /// <summary>
        /// Serializes each TItem, just like ValueSerializer; it is the one read and write use.
        /// </summary>
        private XmlSerializer ItemSerializer
        {
            get
            {
                if (this.itemSerializer == null)
                    this.itemSerializer = new XmlSerializer(typeof(TItem));
                return this.itemSerializer;
            }
        }
        #endregion
        #region ctors & Initialization
        public SerializableList()
          : base()
        {
        }
        public SerializableList(IEnumerable<TItem> collection)
          : base(collection)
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
            // The caller writes the element that wraps the whole list; only the Item children are
            // written here.
            foreach (TItem item in this)
            {
                writer.WriteStartElement(_itemNodeName);
                ItemSerializer.Serialize(writer, item);
                writer.WriteEndElement();
            }
        }
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // An empty wrapper element is consumed and the list is left unchanged.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            // Moves past the wrapper's start tag to its first child.
            if (!reader.Read())
                throw new XmlException("Error in Deserialization of Dictionary");

            // Every child must be an Item element, or ReadStartElement throws; the loop ends at
            // the wrapper's end tag.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement(_itemNodeName);
                TItem item = (TItem)ItemSerializer.Deserialize(reader);
                reader.ReadEndElement();
                // Items are appended, so entries already in the list are kept.
                Add(item);
                // Skips whitespace and comments so that the NodeType check sees the next Item or
                // the end tag.
                reader.MoveToContent();
            }
            // Consumes the wrapper's end tag so the caller's reader is positioned after the list.
            reader.ReadEndElement();
        }
        XmlSchema IXmlSerializable.GetSchema()
        {
            return (null);
        }
        #endregion
    }
}
