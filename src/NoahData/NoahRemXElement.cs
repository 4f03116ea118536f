/*
 * Builds real-ear measurement XML elements in one fixed namespace, and finds direct children by
 * local name regardless of namespace.
 */
using System.Linq;
using System.Xml.Linq;

namespace NoahData
{
	#region Noah extensions classes
	internal class NoahRemXElement : XElement
	{
		private static readonly XNamespace s_ns = "http://www.himsa.com/Measurement/RealEar";
		public NoahRemXElement(XName xName) : base(s_ns + xName.LocalName)
		{
		}

		public NoahRemXElement(XName xName, object content) : base(s_ns + xName.LocalName, content) { }

		public NoahRemXElement(XName xName, params object[] content) : base(s_ns + xName.LocalName, content) { }

		/// <summary>
		/// Copies only the source element's local name and text value; attributes and child
		/// elements are not carried over.
		/// </summary>
		public NoahRemXElement(XElement element) : base(s_ns + element.Name.LocalName, element.Value) { }
	}

	public static class XElementRemExstensions
	{
		/// <summary>
		/// Returns null when no direct child has that local name.
		/// </summary>
		public static XElement NoahRemElement(this XElement xElement, XName xName)
		{
			return xElement.Elements()
							.FirstOrDefault(n => n.Name.LocalName == xName.LocalName);
		}

		public static System.Collections.Generic.IEnumerable<XElement> NoahRemElements(this XElement xElement, XName xName)
		{
			return xElement.Elements()
							.Where(n => n.Name.LocalName == xName.LocalName);
		}
	}
	#endregion
}
