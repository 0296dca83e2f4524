using System;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Zendania.A3.Common
{
    /// <summary>
    /// An XML settings file read and written through dynamic members: file[mainNode] gives a node
    /// whose members are its child elements (value and type kept as text).
    /// </summary>
    public class DynamicXmlFile : DynamicObject
    {
        private readonly string fullPath;
        private XDocument document;

        public DynamicXmlFile(string rootName, string fullPath)
        {
            this.fullPath = fullPath;
            document = File.Exists(fullPath) ? XDocument.Load(fullPath) : new XDocument(new XElement(XmlConvert.EncodeLocalName(rootName)));
        }

        /// <summary>
        /// The main node of this name (created when missing); setting it replaces its content by
        /// the value.
        /// </summary>
        public dynamic this[object mainNodeName]
        {
            get { return new DynamicXmlNode(DynamicXmlNode.Child(document.Root, mainNodeName.ToString())); }
            set { DynamicXmlNode.SetValue(DynamicXmlNode.Child(document.Root, mainNodeName.ToString()), value); }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            document.Save(fullPath);
        }

        /// <summary>
        /// Drops what was not saved; the next access reads the file again.
        /// </summary>
        public void Close()
        {
            document = File.Exists(fullPath) ? XDocument.Load(fullPath) : new XDocument(new XElement(document.Root.Name));
        }
    }

    /// <summary>
    /// One element of a DynamicXmlFile; its dynamic members are its child elements.
    /// </summary>
    public class DynamicXmlNode : DynamicObject
    {
        private readonly XElement element;

        public DynamicXmlNode(XElement element)
        {
            this.element = element;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            SetValue(Child(element, binder.Name), value);
            return true;
        }

        /// <summary>
        /// A missing member reads as null.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var child = element.Element(XmlConvert.EncodeLocalName(binder.Name));
            result = child == null ? null : GetValue(child);
            return true;
        }

        public override string ToString()
        {
            return element.Value;
        }

        internal static XElement Child(XElement parent, string name)
        {
            var encoded = XmlConvert.EncodeLocalName(name);
            var child = parent.Element(encoded);
            if (child == null)
            {
                child = new XElement(encoded);
                parent.Add(child);
            }
            return child;
        }

        internal static void SetValue(XElement target, object value)
        {
            target.RemoveAll();
            if (value != null)
            {
                target.SetAttributeValue("type", Type.GetTypeCode(value.GetType()).ToString());
                target.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static object GetValue(XElement source)
        {
            var type = (string)source.Attribute("type");
            if (type == null)
            {
                return source.HasElements ? new DynamicXmlNode(source) : (object)source.Value;
            }
            var typeCode = (TypeCode)Enum.Parse(typeof(TypeCode), type);
            return typeCode == TypeCode.Object ? source.Value : Convert.ChangeType(source.Value, typeCode, CultureInfo.InvariantCulture);
        }
    }
}
