/*
 * Converts between Noah measurement XML and data sets. Loading dispatches on the root element's
 * local name. Saving dispatches on the session's module and serialises the element to a rewound
 * memory stream. Formats come from PreferredDataFormats when it has an entry, otherwise from the
 * module default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using Common.SuiteTools;

namespace NoahData
{
	public static class DataSetConverter
	{
		/// <summary>
		/// May stay null; every lookup then falls back to the module default.
		/// </summary>
		public static IDictionary<ModuleId, short> PreferredDataFormats { get; set; }

		public static short? TryGetFormat(ModuleId moduleId)
		{
			return PreferredDataFormats != null && PreferredDataFormats.TryGetValue(moduleId, out var format) ? format : (short?)null;
		}

		public static short GetFormat(ModuleId moduleId)
		{
			return TryGetFormat(moduleId) ?? moduleId.ToNoahFormat(false);
		}

		/// <summary>
		/// A listed format is kept; otherwise one at or below ToNoahFormat(true) becomes that
		/// value, and a higher one becomes ToNoahFormat(false).
		/// </summary>
		public static short GetCompatibleFormat(ModuleId moduleId)
		{
			var format = GetFormat(moduleId);
			if (moduleId.SupportedNoahFormats().Contains(format))
				return format;
			if (format <= moduleId.ToNoahFormat(true))
				return moduleId.ToNoahFormat(true);
			return moduleId.ToNoahFormat(false);
		}

		public static IEnumerable<IDataSet> LoadFromXML(XElement xElement)
		{
			if (xElement == null) return null;
			// The namespace is ignored, so any format version matches; an unknown root gives null.
			switch (xElement.Name.LocalName)
			{
				case "HIMSAAudiometricStandard":
					return AudDataSetConverter.GetDataSet(xElement);
				case "HIMSARemStandard":
					return RemDataSetConverter.GetDataSet(xElement);
				case "HIMSAHitStandard":
					return HitDataSetConverter.GetDataSet(xElement);
				case "AcousticImpedanceCompleteMeasurement":
					return ImpDataSetConverter.GetDataSet(xElement);
				case "AcousticImmittanceAssessment":
					return ImmDataSetConverter.GetDataSet(xElement);
			}
			return null;
		}

		public static IEnumerable<IDataSet> LoadFromXML(string xml)
		{
			// Malformed XML makes XElement.Parse throw rather than return null.
			return string.IsNullOrEmpty(xml) ? null : LoadFromXML(XElement.Parse(xml));
		}

		public static IEnumerable<IDataSet> LoadFromXML(Stream stream)
		{
			return stream == null ? null : LoadFromXML(XElement.Load(stream));
		}

		public static XElement ConvertToXElement(ISession session, short? format)
		{
			switch ((ModuleId)session.ModuleId)
			{
				case ModuleId.AEX:
					return AudDataSetConverter.GenerateXml(session, format);
				case ModuleId.IMM:
					// Format 500 picks the impedance writer and any other value the immittance
					// writer; a null format uses the preferred or default one.
					return (format ?? GetFormat(ModuleId.IMM)) == 500
						? ImpDataSetConverter.GenerateXml(session)
						: ImmDataSetConverter.GenerateXml(session);
				case ModuleId.REM:
					return RemDataSetConverter.GenerateXml(session);
				case ModuleId.HIT:
					return HitDataSetConverter.GenerateXml(session);
				case ModuleId.MCS:
					return AudDataSetConverter.GenerateXml(session, format);
				// TWB and DAQ have no XML and give null; unlisted modules throw.
				case ModuleId.TWB:
					return null;
				case ModuleId.DAQ:
					return null;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public static Stream ConvertToXML(ISession session, out XElement xElement, short? format)
		{
			// Exceptions here propagate; only stream-writing failures are logged and become null,
			// with xElement still set.
			xElement = ConvertToXElement(session, format);
			if (xElement == null) return null;
			try
			{
				return SaveStream(xElement);
			}
			catch (Exception e) { ErrorLogger.Log("Noah", e.ToString(), xElement?.ToString()); return null; }
		}

		public static Stream ConvertToXML(ISession session, short? format)
		{
			return ConvertToXML(session, out var _, format);
		}

		private static MemoryStream SaveStream(XElement noahElement)
		{
			MemoryStream memoryStream = null;
			if (noahElement != null)
			{
				memoryStream = new MemoryStream();
				// No byte order mark; CloseOutput false keeps the stream open after the writer is
				// disposed and flushed.
				var xmlWriterSettings = new XmlWriterSettings() { Encoding = new UTF8Encoding(false), CloseOutput = false, Indent = true };
				using (var writer = XmlWriter.Create(memoryStream, xmlWriterSettings))
				{
					noahElement.Save(writer);
				}
				// Rewinds so callers read from the start.
				memoryStream.Position = 0;
			}
			return memoryStream;
		}
	}
}
