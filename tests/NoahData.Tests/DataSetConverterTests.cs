/*
 * Tests the static DataSetConverter entry points: format choice per module, null results for
 * missing or unknown input, modules with no output, and the byte layout of the XML stream.
 * PreferredDataFormats is static state shared by all tests. The format test resets it to null in a
 * finally block, so the built-in defaults hold again afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using Xunit;

namespace NoahData.Tests
{
    public class DataSetConverterTests
    {
        [Fact]
        public void ChoosesPreferredDefaultAndCompatibleFormats()
        {
            try
            {
                // With no preferences, TryGetFormat gives null, and GetFormat falls back to each
                // module's default: AEX 502, IMM 501, REM 500.
                DataSetConverter.PreferredDataFormats = null;
                Assert.Null(DataSetConverter.TryGetFormat(ModuleId.AEX));
                Assert.Equal(502, DataSetConverter.GetFormat(ModuleId.AEX));
                Assert.Equal(501, DataSetConverter.GetFormat(ModuleId.IMM));
                Assert.Equal(500, DataSetConverter.GetFormat(ModuleId.REM));

                DataSetConverter.PreferredDataFormats = new Dictionary<ModuleId, short>
                {
                    [ModuleId.AEX] = 501,
                    [ModuleId.IMM] = 502,
                    [ModuleId.MCS] = 400
                };
                // A preference is returned as given. A module without one, HIT here, still gets
                // its default.
                Assert.Equal((short)501, DataSetConverter.TryGetFormat(ModuleId.AEX));
                Assert.Equal(500, DataSetConverter.GetFormat(ModuleId.HIT));
                // GetCompatibleFormat keeps a preference the module accepts, AEX 501. It replaces
                // IMM 502 with 501 and MCS 400 with 500.
                Assert.Equal(501, DataSetConverter.GetCompatibleFormat(ModuleId.AEX));
                Assert.Equal(501, DataSetConverter.GetCompatibleFormat(ModuleId.IMM));
                Assert.Equal(500, DataSetConverter.GetCompatibleFormat(ModuleId.MCS));
            }
            finally
            {
                DataSetConverter.PreferredDataFormats = null;
            }
        }

        [Fact]
        public void LoadFromXml_GivesNullForNothingAndForAnUnknownRoot()
        {
            // Each overload gives null for null input, and the string overload also does so for an
            // empty string.
            Assert.Null(DataSetConverter.LoadFromXML((string)null));
            Assert.Null(DataSetConverter.LoadFromXML(string.Empty));
            Assert.Null(DataSetConverter.LoadFromXML((XElement)null));
            Assert.Null(DataSetConverter.LoadFromXML((Stream)null));
            // A well-formed document whose root the converter does not know gives null rather than
            // an exception.
            Assert.Null(DataSetConverter.LoadFromXML("<HIMSATinnitusStandard Version=\"500\" />"));
        }

        [Fact]
        public void ConvertToXElement_GivesNullForTwbAndDaqAndThrowsForAnUnknownModule()
        {
            // TWB and DAQ sessions produce no XML, while NOAH2 throws.
            Assert.Null(DataSetConverter.ConvertToXElement(Samples.SessionOf(ModuleId.TWB, new IDataSet[0]), null));
            Assert.Null(DataSetConverter.ConvertToXML(Samples.SessionOf(ModuleId.DAQ, new IDataSet[0]), null));
            Assert.Throws<ArgumentOutOfRangeException>(() => DataSetConverter.ConvertToXElement(Samples.SessionOf(ModuleId.NOAH2, new IDataSet[0]), null));
        }

        [Fact]
        public void ConvertToXml_GivesIndentedUtf8WithoutByteOrderMark()
        {
            var read = new MemoryStream();
            DataSetConverter.ConvertToXML(Samples.SessionOf(ModuleId.REM, new IDataSet[0]), null).CopyTo(read);
            var bytes = read.ToArray();
            var text = Encoding.UTF8.GetString(bytes);

            // The first byte is '<', so no byte order mark comes before the declaration.
            Assert.Equal((byte)'<', bytes[0]);
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", text);
            // Output is indented by two spaces using the platform's newline. An empty REM session
            // still writes a RealEarData child, under a root at default format 500.
            Assert.Contains(Environment.NewLine + "  <RealEarData", text);
            Assert.Equal("500", XElement.Parse(text).Attribute("Version").Value);
        }
    }
}
