// Stand-in for the overlay host's core library: its system readings, taken from Linux's /proc
// and /sys files and from the network interfaces' byte counters.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using IXVEVO.Omen.Core.Common.Enums;

namespace IXVEVO.Omen.Core.Common.Utilities
{
    public static class SystemPerformanceHelper
    {
        /// <summary>
        /// Names a sensor file to read instead of the first thermal zone.
        /// </summary>
        public const string THERMAL_SENSOR_VARIABLE = "THERMAL_SENSOR_FILE";
        private const string DEFAULT_THERMAL_SENSOR = "/sys/class/thermal/thermal_zone0/temp";

        /// <summary>
        /// The temperature in whole °C as text, read from a sensor file in millidegrees, or "--"
        /// where there is none.
        /// </summary>
        public static Task<string> GetTemperature(OmenHsaConsts.SystemType systemType)
        {
            string path = Environment.GetEnvironmentVariable(THERMAL_SENSOR_VARIABLE) ?? DEFAULT_THERMAL_SENSOR;
            int milliDegrees;
            if (File.Exists(path) && int.TryParse(File.ReadAllText(path).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out milliDegrees))
            {
                return Task.FromResult((milliDegrees / 1000).ToString(CultureInfo.InvariantCulture));
            }

            return Task.FromResult("--");
        }

        /// <summary>
        /// The share of CPU time spent busy between two samples of /proc/stat, in percent, or 0
        /// where the file is missing.
        /// </summary>
        public static async Task<double> GetPercentage(OmenHsaConsts.SystemType systemType)
        {
            long[] first = ReadCpuTimes();
            await Task.Delay(500).ConfigureAwait(false);
            long[] second = ReadCpuTimes();
            if (first == null || second == null || second[0] <= first[0])
            {
                return 0;
            }

            long total = second[0] - first[0];
            long idle = second[1] - first[1];
            return 100.0 * (total - idle) / total;
        }

        /// <summary>
        /// [upload, download] in bytes per second, from the byte counters of every interface but
        /// the loopback, sampled a second apart.
        /// </summary>
        public static async Task<List<double>> SamplingNetworkSpeedAsync()
        {
            long[] first = ReadNetworkBytes();
            Stopwatch watch = Stopwatch.StartNew();
            await Task.Delay(1000).ConfigureAwait(false);
            long[] second = ReadNetworkBytes();
            double seconds = watch.Elapsed.TotalSeconds;

            return new List<double> { (second[0] - first[0]) / seconds, (second[1] - first[1]) / seconds };
        }

        public static int ConvertCtoF(int celsius)
        {
            return (int)Math.Round(celsius * 9 / 5.0 + 32);
        }

        /// <summary>
        /// Cool below the warm threshold, Hot above the hot one, Warm in between. Notebooks run
        /// hotter, so their thresholds are higher.
        /// </summary>
        public static TemperatureState GetGpuTemperatureState(string deviceType, int temperature)
        {
            bool notebook = deviceType == "Notebook";
            int warm = notebook ? 80 : 70;
            int hot = notebook ? 90 : 80;

            return temperature < warm ? TemperatureState.Cool : temperature > hot ? TemperatureState.Hot : TemperatureState.Warm;
        }

        /// <summary>
        /// Total and idle (idle and iowait) time from the "cpu" line of /proc/stat, or null where
        /// the file is missing.
        /// </summary>
        private static long[] ReadCpuTimes()
        {
            if (!File.Exists("/proc/stat"))
            {
                return null;
            }

            // user nice system idle iowait irq softirq steal; the guest times after them are
            // already counted in user and nice.
            long[] times = File.ReadLines("/proc/stat").First()
                .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Skip(1).Take(8).Select(long.Parse).ToArray();

            return new[] { times.Sum(), times[3] + times[4] };
        }

        private static long[] ReadNetworkBytes()
        {
            long sent = 0;
            long received = 0;
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    IPInterfaceStatistics statistics = nic.GetIPStatistics();
                    sent += statistics.BytesSent;
                    received += statistics.BytesReceived;
                }
            }

            return new[] { sent, received };
        }
    }

    /// <summary>
    /// Imported by the model with using static; none of its members are called.
    /// </summary>
    public static class SystemAdvPerformanceHelper
    {
    }

    public static class RAM
    {
        public class Status
        {
            /// <summary>
            /// One entry holding RAM_USED (total less available) and RAM_TOTAL in kB, read from
            /// /proc/meminfo; none where the file or its figures are missing.
            /// </summary>
            public List<Dictionary<string, double>> Update()
            {
                List<Dictionary<string, double>> result = new List<Dictionary<string, double>>();
                if (!File.Exists("/proc/meminfo"))
                {
                    return result;
                }

                Dictionary<string, double> info = new Dictionary<string, double>();
                foreach (string line in File.ReadLines("/proc/meminfo"))
                {
                    string[] parts = line.Split(new[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    info[parts[0]] = double.Parse(parts[1], CultureInfo.InvariantCulture);
                }

                if (info.ContainsKey("MemTotal") && info.ContainsKey("MemAvailable"))
                {
                    result.Add(new Dictionary<string, double>
                    {
                        { "RAM_USED", info["MemTotal"] - info["MemAvailable"] },
                        { "RAM_TOTAL", info["MemTotal"] }
                    });
                }

                return result;
            }
        }
    }

    public static class Network
    {
        /// <summary>
        /// The model keeps one; the speeds come from SystemPerformanceHelper.
        /// </summary>
        public class Status
        {
        }
    }
}
