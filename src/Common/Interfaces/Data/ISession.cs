/*
 * A session is an enumerable of result sets, plus the module id and device details, with an
 * optional calibration date.
 */
using System;
using System.Collections.Generic;

namespace Common.Interfaces.Data
{
    public interface ISession : IEnumerable<IDataSet>
    {
        int ModuleId { get; }
        string DeviceName { get; }
        string DeviceSerial { get; }
        DateTime? CalibrationDate { get; }
    }
}
