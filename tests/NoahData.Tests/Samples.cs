/*
 * Shared helpers that load sample files and write data sets to XML through DataSetConverter,
 * wrapping the sets in a session tagged with the module id. An audiometer core is registered once
 * at module load, before any test runs. Test parallelization is off for the assembly, so tests
 * that change static settings run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Common.Interfaces.Core.Aud;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using Common.Interfaces.Sessions;
using Seldavex.MvvmTools.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NoahData.Tests
{
    internal static class Samples
    {
        [ModuleInitializer]
        internal static void RegisterAudiometer()
        {
            SeldavexServiceProvider.Register<IAudCore>(new AudCore(
                new Transducer("TDH39", TransducerType.Insert, TransducerSubType.AC),
                new Transducer("BC71", TransducerType.Bone)));
        }

        /// <summary>
        /// Sample files are read from a data folder beside the test binaries.
        /// </summary>
        public static string PathOf(string name) => Path.Combine(AppContext.BaseDirectory, "data", name);

        public static List<IDataSet> Load(string name) => DataSetConverter.LoadFromXML(File.ReadAllText(PathOf(name))).ToList();

        public static Session SessionOf(ModuleId module, IEnumerable<IDataSet> dataSets)
        {
            var session = new Session { ModuleId = (int)module };
            session.AddRange(dataSets);
            return session;
        }

        public static XElement Write(ModuleId module, IEnumerable<IDataSet> dataSets, short? format = null) =>
            DataSetConverter.ConvertToXElement(SessionOf(module, dataSets), format);
    }
}
