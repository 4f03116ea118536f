/*
 * Module identifiers, with extensions that map each module to the format numbers it supports and
 * pick the newest or oldest of them.
 */
using System;
using System.Linq;

namespace Common.Interfaces.Enums
{
    public enum ModuleId
    {
        AEX,
        MCS,
        IMM,
        REM,
        HIT,
        TWB,
        DAQ,
        NOAH2,
        /// <summary>
        /// Aud equals AEX and Hit equals HIT, so each alias maps to the same formats as its target.
        /// </summary>
        Aud = AEX,
        Hit = HIT
    }

    public static class ModuleIdExtensions
    {
        public static short[] SupportedNoahFormats(this ModuleId moduleId)
        {
            switch (moduleId)
            {
                // TWB, DAQ and any value outside the enum reach default and throw
                // ArgumentOutOfRangeException.
                default: throw new ArgumentOutOfRangeException(nameof(moduleId), moduleId, null);
                case ModuleId.AEX:
                // Each array is in ascending order and is built anew on each call, so callers may
                // change it.
                case ModuleId.MCS: return new short[] { 500, 501, 502 };
                case ModuleId.IMM: return new short[] { 500, 501 };
                case ModuleId.REM:
                case ModuleId.HIT:
                case ModuleId.NOAH2: return new short[] { 500 };
            }
        }

        public static short ToNoahFormat(this ModuleId moduleId, bool oldest = false)
        {
            var formats = moduleId.SupportedNoahFormats();
            // Picks by position: AEX gives 502 by default and 500 with oldest, IMM gives 501, and
            // REM gives 500 either way.
            return oldest ? formats.First() : formats.Last();
        }
    }
}
