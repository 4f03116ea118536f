/*
 * Creates and looks up XML elements for the impedance measurement namespace. Constructors put
 * every name into that one namespace and keep only the local part. The lookup extensions match
 * direct children by local name, regardless of their namespace.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NoahData
{
    internal class NoahImpXElement : XElement
    {
        private static readonly XNamespace s_ns = "http://www.himsa.com/Measurement/Impedance";


        public NoahImpXElement(XName xName)
            : base(s_ns + xName.LocalName) { }

        public NoahImpXElement(XName xName, object content)
            : base(s_ns + xName.LocalName, content) { }

        public NoahImpXElement(XName xName, params object[] content)
            : base(s_ns + xName.LocalName, content) { }

        /// <summary>
        /// Keeps just the local name and the Value text, so attributes vanish and nested markup
        /// flattens into text.
        /// </summary>
        public NoahImpXElement(XElement element)
            : base(s_ns + element.Name.LocalName, element.Value) { }
    }


    public static class XElementImpExstensions
    {
        public static XElement NoahImpElement(this XElement xElement, XName xName)
        {
            // Null is returned when no direct child matches the local name.
            return xElement.Elements().FirstOrDefault(n => n.Name.LocalName == xName.LocalName);
        }

        public static IEnumerable<XElement> NoahImpElements(this XElement xElement, XName xName)
        {
            return xElement.Elements().Where(n => n.Name.LocalName == xName.LocalName);
        }
    }
}
