/*
 * Builds audiogram XML elements in a namespace set by the Noah format, and finds children by local
 * name across any namespace.
 */
using System.Linq;
using System.Xml.Linq;

namespace NoahData
{
	#region Noah extensions classes
	internal class NoahAudXElement : XElement
	{
		private const string s_ns = "http://www.himsa.com/Measurement/Audiogram";
		/// <summary>
		/// Shared by all instances: only the format constructor sets it, and the others reuse the
		/// last value, so build the root with a format first.
		/// </summary>
		private static XNamespace m_ns;

		internal static XNamespace SetFormat(short? format)
		{
			// 500 uses the bare namespace; other formats get a suffix, so 501 gives
			// .../Audiogram/501, and null gives .../502.
			if (format == 500)
				m_ns = s_ns;
			else
				m_ns = $"{s_ns}/{format ?? 502}";
			return m_ns;
		}

		private static XNamespace NS => m_ns ?? SetFormat(null);

		public NoahAudXElement(XName xName, short? format) : base(SetFormat(format) + xName.LocalName)
		{
		}

		public NoahAudXElement(XName xName) : base(NS + xName.LocalName)
		{
		}

		public NoahAudXElement(XName xName, object content) : base(NS + xName.LocalName, content)
		{
		}

		public NoahAudXElement(XName xName, params object[] content) : base(NS + xName.LocalName, content)
		{
		}

		public NoahAudXElement(XElement element) : base(NS + element.Name.LocalName, element.Value)
		{
		}
	}

	public static class XElementAudExstensions
	{
		public static XElement NoahAudElement(this XElement xElement, XName xName)
		{
			return xElement.Elements()
							.FirstOrDefault(n => n.Name.LocalName == xName.LocalName);
		}

		public static System.Collections.Generic.IEnumerable<XElement> NoahAudElements(this XElement xElement, XName xName)
		{
			return xElement.Elements()
							.Where(n => n.Name.LocalName == xName.LocalName);
		}
	}
	#endregion
}
