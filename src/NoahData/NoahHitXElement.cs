/*
 * Builds and reads XML elements for one hearing-instrument-test namespace. The element subclass
 * moves any given name into that fixed namespace and keeps only its local name. The extension
 * methods find children by local name alone, so they match children in any namespace.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NoahData
{
    internal class NoahHitXElement : XElement
    {
        private static readonly XNamespace s_ns = "http://www.himsa.com/Measurement/HearingInstrumentTest";


        public NoahHitXElement(XName xName)
            : base(s_ns + xName.LocalName) { }

        public NoahHitXElement(XName xName, object content)
            : base(s_ns + xName.LocalName, content) { }

        public NoahHitXElement(XName xName, params object[] content)
            : base(s_ns + xName.LocalName, content) { }

        /// <summary>
        /// Only the local name and the Value text are copied, so attributes are dropped and any
        /// child elements collapse into their concatenated text.
        /// </summary>
        public NoahHitXElement(XElement element)
            : base(s_ns + element.Name.LocalName, element.Value) { }
    }


    public static class XElementHitExstensions
    {
        public static XElement NoahHitElement(this XElement xElement, XName xName)
        {
            // Returns null when no child has that local name.
            return xElement.Elements().FirstOrDefault(n => n.Name.LocalName == xName.LocalName);
        }

        public static IEnumerable<XElement> NoahHitElements(this XElement xElement, XName xName)
        {
            return xElement.Elements().Where(n => n.Name.LocalName == xName.LocalName);
        }
    }
}
