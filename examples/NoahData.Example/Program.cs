/*
 * Reads a measurement XML file named on the command line into data sets and prints each set's test
 * id and curve count. It then puts the sets into a session for the given module and writes that
 * session back to standard output as XML. The output uses the format given as the third argument,
 * or else the module's format from DataSetConverter.GetFormat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Interfaces.Core.Aud;
using Common.Interfaces.Data;
using Common.Interfaces.Enums;
using Common.Interfaces.Sessions;
using NoahData;
using Seldavex.MvvmTools.Services;

// Exit code 2 means the arguments were wrong: fewer than two, or a module name that ModuleId does
// not parse.
if (args.Length < 2 || !Enum.TryParse(args[0], out ModuleId module))
{
    Console.Error.WriteLine("usage: NoahData.Example <AEX|REM|HIT|IMM> <file> [format]");
    return 2;
}

// The audiometry core is registered before any loading, because reading looks transducers up by id
// through the registered core.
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
// A null result, not an exception, is how the converter reports a root element it does not know.
if (dataSets == null)
{
    Console.Error.WriteLine($"{args[1]}: not a Noah data standard that NoahData reads");
    return 1;
}

var session = new Session { ModuleId = (int)module };
foreach (var dataSet in dataSets)
{
    Console.WriteLine($"{dataSet.TestId}: {((ICollection)dataSet).Count} curves");
    session.Add(dataSet);
}

// An explicit format must parse as a short number.
var format = args.Length > 2 ? short.Parse(args[2]) : DataSetConverter.GetFormat(module);
using var xml = DataSetConverter.ConvertToXML(session, format);
xml.CopyTo(Console.OpenStandardOutput());
Console.WriteLine();
return 0;
