using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data.Hit.Common;
using Common.Interfaces.Core.Aud;
using Common.Interfaces.Core.Hit.Tests;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using Common.Interfaces.Sessions;
using NoahData;
using Seldavex.MvvmTools.Services;

if (args.Length < 2 || !Enum.TryParse(args[0], out ModuleId module))
{
    Console.Error.WriteLine("usage: NoahData.Example <AEX|REM|HIT|IMM> <file> [format]");
    return 2;
}

SeldavexServiceProvider.Register<IAudCore>(new AudCore(
    new Transducer("TDH39", TransducerType.Insert, TransducerSubType.AC),
    new Transducer("BC71", TransducerType.Bone)));

IEnumerable<IDataSet> dataSets;
try
{
    dataSets = DataSetConverter.LoadFromXML(System.IO.File.ReadAllText(args[1]));
}
catch (Exception e)
{
    Console.Error.WriteLine($"{args[1]}: {e.Message}");
    return 1;
}
if (dataSets == null)
{
    Console.Error.WriteLine($"{args[1]}: not a Noah data standard that NoahData reads");
    return 1;
}

var session = new Session { ModuleId = (int)module };
foreach (var dataSet in dataSets)
{
    Console.WriteLine($"{dataSet.TestId}: {((ICollection)dataSet).Count} curves");
    session.Add(Typed(dataSet));
}

// The HIT writer takes the typed sets that a HIT module measures, while the reader gives HitDataSet<IHitCurveData>.
static IDataSet Typed(IDataSet dataSet)
{
    if (dataSet is not HitDataSet<IHitCurveData> hit || hit.Count == 0)
        return dataSet;
    var typed = (IList)Activator.CreateInstance(typeof(HitDataSet<>).MakeGenericType(hit[0].GetType()), hit.TestId);
    foreach (var curve in hit)
        typed.Add(curve);
    return (IDataSet)typed;
}

var format = args.Length > 2 ? short.Parse(args[2]) : DataSetConverter.GetFormat(module);
using var xml = DataSetConverter.ConvertToXML(session, format);
xml.Position = 0;
xml.CopyTo(Console.OpenStandardOutput());
Console.WriteLine();
return 0;
