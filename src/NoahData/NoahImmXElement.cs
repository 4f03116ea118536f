/*
 * Creates and looks up XML elements for the admittance measurement namespace. The subclass
 * replaces the namespace of any supplied name with that fixed namespace. The lookup helpers
 * compare local names only, ignoring whatever namespace the children are in.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NoahData
{
    internal class NoahImmXElement : XElement
    {
        private static readonly XNamespace s_ns = "http://www.himsa.com/Measurement/Admittance";


        public NoahImmXElement(XName xName)
            : base(s_ns + xName.LocalName) { }

        public NoahImmXElement(XName xName, object content)
            : base(s_ns + xName.LocalName, content) { }

        public NoahImmXElement(XName xName, params object[] content)
            : base(s_ns + xName.LocalName, content) { }

        /// <summary>
        /// Copies the local name and the Value text only, so attributes are lost and nested
        /// children become their joined text.
        /// </summary>
        public NoahImmXElement(XElement element)
            : base(s_ns + element.Name.LocalName, element.Value) { }
    }

    public static class XElementImmExstensions
    {
        public static XElement NoahImmElement(this XElement xElement, XName xName)
        {
            // Yields null if no direct child carries the requested local name.
            return xElement.Elements().FirstOrDefault(n => n.Name.LocalName == xName.LocalName);
        }

        public static IEnumerable<XElement> NoahImmElements(this XElement xElement, XName xName)
        {
            return xElement.Elements().Where(n => n.Name.LocalName == xName.LocalName);
        }
    }
}
