/*
 * A plain list of result sets that implements ISession with settable device details; ModuleId is
 * stored as an int, not as a ModuleId value.
 */
using System;
using System.Collections.Generic;
using Common.Interfaces.Data;

namespace Common.Interfaces.Sessions
{
    public class Session : List<IDataSet>, ISession
    {
        public int ModuleId { get; set; }
        public string DeviceName { get; set; }
        public string DeviceSerial { get; set; }
        public DateTime? CalibrationDate { get; set; }
    }
}
