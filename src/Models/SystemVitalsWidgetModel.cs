/*
 * Gathers the readings shown by the widget and loads and saves its feature settings through a
 * FileHandler. LoadConfig blocks the caller until the config file is read and falls back to an
 * all-enabled entry when the file holds nothing. StartTrace starts a background thread that
 * samples network speed once a second while the widget is activated or locked, storing the result
 * in static fields on the UI thread. GetSystemPerformance reads those fields together with freshly
 * queried CPU and RAM values and formats everything as strings. The temperature unit and the
 * network speeds are static, so every instance shares them.
 */
using IXVEVO.Omen.Core.Common.Utilities;
using IXVEVO.Omen.Core.Common;
using IXVEVO.Omen.Core.Common.Enums;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using static IXVEVO.Omen.Core.Common.Utilities.SystemAdvPerformanceHelper;

using SystemVitals;

namespace SystemVitals.Models
{
    #region Interface
    public interface IMenuItem
    {
        string MenuAutomationId { get; set; }

        string MenuName { get; set; }

        string MenuData { get; set; }
        string MenuData2 { get; set; }

        Prism.Commands.DelegateCommand<MenuItem> MenuCommand { get; set; }

        Style MenuStyle { get; set; }

        bool MenuEnabled { get; set; }

        bool MenuChecked { get; set; }

        string MenuDescription { get; set; }

        double MenuTextTransparency { get; set; }

        double MenuBGTransparency { get; set; }
        string MenuImageSource { get; set; }
        System.Windows.Media.Brush MenuColor { get; set; }
        System.Windows.Media.Brush MenuColorEx { get; set; }
    }

    #endregion

    public class SystemVitalsWidgetModel
    {
        #region  Variables
        /// <summary>
        /// Shared by all instances; GetSystemPerformance checks it on each call, so a change
        /// affects the next reading.
        /// </summary>
        public static TemperatureUnit _temperatureUnit = TemperatureUnit.Celsius;

        public static List<string> FEATURELIST = new List<string> { "CPU", "GPU", "RAM", "FPS", "NET" };
        private FileHandler fh = new FileHandler();
        public RAM.Status _ram = new RAM.Status();
        public Network.Status _net = new Network.Status();

        static public double _networkUploadSpeed = 0;
        static public double _networkDownloadSpeed = 0;
        #endregion

        public List<FileHandler.Config> LoadConfig()
        {
            // Runs the read on a pool thread and waits, so the caller gets a plain list; an
            // exception from the read surfaces here wrapped in an AggregateException.
            var gettingConfigTask = Task.Run(async () => await fh.ReadConfigFile().ConfigureAwait(false));
            gettingConfigTask.Wait();

            // An empty file, the JSON text null, or [] all give an empty list and fall through to
            // the default below.
            if(gettingConfigTask.Result.Count > 0)
            {
                return gettingConfigTask.Result;
            }

            return new List<FileHandler.Config>() {
                new FileHandler.Config () { CPU = true, GPU = true, RAM= true, FPS =true, NET = true }
            };
        }

        public async Task SaveConfigFile(List<FileHandler.Config> newConfig)
        {
            await fh.SaveConfigFile(newConfig);
        }

        #region 【Life Cycle】

        public void Close()
        {

        }

        #endregion


        public void StartTrace()
        {
            // IsBackground lets the process exit without waiting for this loop.
            System.Threading.Thread networkThread = new System.Threading.Thread(NetworkThreadProc);
            networkThread.IsBackground = true;
            networkThread.Start();
        }

        /// <summary>
        /// Influence My Machine Performance.
        /// Should by put Network Monitoring at background.
        /// </summary>
        public void NetworkThreadProc()
        {
            while (!SystemVitals._closed)
            {
                // When neither flag is set nothing is sampled, but the loop keeps polling once a
                // second, so sampling resumes as soon as one flag is set.
                if (SystemVitals._activated || SystemVitals._locked)
                {
                    // Not awaited: each pass starts a new sampling task and then sleeps, however
                    // long that task takes.
                    Task.Run(async () => {
                        var net = await SystemPerformanceHelper.SamplingNetworkSpeedAsync().ConfigureAwait(false);

                        // Only a two-element result is used, index 0 as upload and index 1 as
                        // download; any other result keeps the previous speeds.
                        if (net.Count == 2)
                        {
                            Application.Current.Dispatcher.Invoke(() => {
                                // Each sample is divided by 1024, e.g. 2048 becomes 2, which is
                                // later shown as 2.0.
                                _networkUploadSpeed = net[0] / 1024;
                                _networkDownloadSpeed = net[1] / 1024;
                            });
                        }
                    });
                }

                Thread.Sleep(1000);
            }
        }

        [ExcludeFromCodeCoverage]
        public async Task<SystemPerformanceItem> GetSystemPerformance()
        {
            SystemPerformanceItem sys = new SystemPerformanceItem();

            // Rounds up before appending the percent sign, e.g. 12.3 becomes 13.
            sys.cpu_Percentage = (int)Math.Ceiling(await GetPercentage(OmenHsaConsts.SystemType.CPU).ConfigureAwait(false)) + Properties.Resources.Text_Percent_Sign;

            sys.cpu_Temperature = await GetTemperature(OmenHsaConsts.SystemType.CPU).ConfigureAwait(false);

            try
            {
                // A temperature string that is not a whole number, such as 45.5, throws here and
                // is recorded as -1.
                sys.cpu_TemperatureInt = Convert.ToInt32(sys.cpu_Temperature);
            }
            catch
            {
                sys.cpu_TemperatureInt = -1;
            }

            // A value of -1 marks an unparsed reading and is shown as --; any other value gets a
            // unit suffix.
            if (sys.cpu_TemperatureInt != -1)
            {
                if (_temperatureUnit == TemperatureUnit.Fahrenheit)
                {
                    // The Fahrenheit text is built from the converted integer, while the Celsius
                    // text keeps the original string and only appends the unit.
                    sys.cpu_Temperature = SystemPerformanceHelper.ConvertCtoF(sys.cpu_TemperatureInt).ToString() + Properties.Resources.Text_Temperature_Unit_F;
                }
                else
                {
                    sys.cpu_Temperature += Properties.Resources.Text_Temperature_Unit;
                }
            }
            else
            {
                sys.cpu_Temperature = "--";
            }

            sys.ram_Percentage = GetRamUsage();

            // Network
            sys.net_Upload = _networkUploadSpeed.ToString("F1");
            // Both speeds come from the static fields last written by NetworkThreadProc, with one
            // decimal place; they stay 0.0 until the first sample arrives.
            sys.net_Download = _networkDownloadSpeed.ToString("F1");

            return sys;
        }

        public async Task<string> GetTemperature(OmenHsaConsts.SystemType systemType)
        {
            return await SystemPerformanceHelper.GetTemperature(systemType);
        }

        public async Task<double> GetPercentage(OmenHsaConsts.SystemType systemType)
        {
            return await SystemPerformanceHelper.GetPercentage(systemType);
        }

        public string GetRamUsage()
        {
            double ram_USED = 0;
            double ram_TOTAL = 0;

            // If several entries carry both keys, the last one in the list wins.
            List<Dictionary<string, double>> ramStatusList = _ram.Update();
            foreach (var ramStatus in ramStatusList)
            {
                if (ramStatus.ContainsKey("RAM_USED") && ramStatus.ContainsKey("RAM_TOTAL"))
                {
                    ram_USED = ramStatus["RAM_USED"];
                    ram_TOTAL = ramStatus["RAM_TOTAL"];
                }
            }

            // Guards the division: when no entry matched or the total is zero, the result is --.
            // For example, 8 used out of 16 total gives 50.0%.
            if (ram_TOTAL > 0)
            {
                return ((100 * ram_USED) / ram_TOTAL).ToString("F1") + "%";
            }
            else
            {
                return "--";
            }
        }
    }
}
