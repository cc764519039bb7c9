/*
 * Holds one snapshot of readings as display strings, plus the CPU temperature as an integer, where
 * -1 means the reading could not be parsed.
 */
using System.Diagnostics.CodeAnalysis;

using IXVEVO.Omen.Core.Common.Utilities;
using IXVEVO.Omen.Core.Common;

using IXVEVO.Omen.Core.Common.Enums;

namespace SystemVitals.Models
{
    public class SystemPerformanceItem
    {
        #region Public API

        public string cpu_Percentage;
        public string cpu_Temperature;
        public int cpu_TemperatureInt;

        public string ram_Percentage;

        public string fps_Percentage;

        public string net_Download;
        public string net_Upload;
        #endregion
    }
}
