/*
 * Groups the reflex curves recorded under one set of conditions: stimulus frequency, signal,
 * output side, Pessure, probe frequency and an optional volume. ReflexDataSet holds these lines,
 * and each line holds its curves.
 */
using System.Collections.Generic;
using Common.Interfaces.Enums;

namespace Common.Data.Impedance.Reflex
{
    public class ReflexDataLine : List<ReflexCurveData>
    {
        public int Frequency { get; set; }
        public ImpSignalType SignalType { get; set; }
        public ImpOutputType OutputType { get; set; }
        public int Pessure { get; set; }
        public int ProbeFrequency { get; set; }
        public double? Volume { get; set; }
    }
}
