/*
 * Drives a WPF overlay widget that shows CPU, GPU, RAM, FPS and network readings as five menu
 * items in SystemPerformanceCollection. The constructor loads the item settings from the model and
 * starts one named pipe server per process. The pipe handler stores FPS, GPU and temperature
 * settings in static fields on the UI thread. StartMonitor must run before any reading appears: it
 * starts the model's trace, builds the items and starts a loop that queues UpdateSystemPerformance
 * on the dispatcher about every 1.1 seconds, which merges model readings with the pipe values.
 * Checkbox clicks, opacity changes and text color changes rewrite the items, and each change is
 * published through SystemPerformanceEvent.
 */
using IXVEVO.Omen.Core.Common.Enums;
using IXVEVO.Omen.Core.Common.Events;
using IXVEVO.Omen.Core.Common.PipeUtility;
using IXVEVO.Omen.Core.Common.Utilities;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using SystemVitals.Models;

namespace SystemVitals.ViewModels
{
    /// <summary>
    /// SystemVitalsWidget
    /// </summary>
    public class SystemVitalsWidgetViewModel : BindableBase
    {
        /// <summary>
        /// Opacity for every item's text. It stays 1 until TextTransparencyChanged pushes a new
        /// value to all items.
        /// </summary>
        private double _textTransparency = 1;
        public double TextTransparency
        {
            get { return _textTransparency; }
            set
            {
                if (_textTransparency != value)
                {
                    SetProperty(ref _textTransparency, value);
                }
            }
        }
        /// <summary>
        /// Opacity for every item's background. It stays 1 until BackgroundTransparencyChanged
        /// pushes a new value to all items.
        /// </summary>
        private double _backgroundTransparency = 1;
        public double BackgroundTransparency
        {
            get { return _backgroundTransparency; }
            set
            {
                if (_backgroundTransparency != value)
                {
                    SetProperty(ref _backgroundTransparency, value);
                }
            }
        }
        /// <summary>
        /// Default text brush, whose color matches the Normal entry of TemperatureColor. The setter
        /// compares brushes by reference, so a new brush with the same color still counts as a
        /// change.
        /// </summary>
        private Brush _textColor = new SolidColorBrush { Color = Color.FromRgb(238, 238, 238) };
        public Brush TextColor
        {
            get { return _textColor; }
            set
            {
                if (_textColor != value)
                {
                    SetProperty(ref _textColor, value);
                }
            }
        }

        /// <summary>
        /// InitSysPerfCollection fills these items once, in the order CPU, GPU, RAM, FPS, NET.
        /// Every method finds items by MenuName, so those names must stay unique.
        /// </summary>
        private ObservableCollection<MenuItem> _systemPerformanceCollection = new ObservableCollection<MenuItem>();
        public ObservableCollection<MenuItem> SystemPerformanceCollection
        {
            get { return _systemPerformanceCollection; }
            set
            {
                SetProperty(ref _systemPerformanceCollection, value);
            }
        }

        /// <summary>
        /// These fields are static, so all instances of the view model share one pipe server and
        /// the values it receives. The values hold "N/A" or -1 until a pipe message sets them.
        /// ReceiveMsg writes them only inside Dispatcher.Invoke, on the UI thread that also runs
        /// UpdateSystemPerformance.
        /// </summary>
        private static PipeServer _pipeServer = null;
        private static string _fps = "N/A";
        private static string _gpu_temperature = "N/A";
        private static int _gpu_temperatureInt = -1;
        private static string _gpu_percentage = "N/A";
        /// <summary>
        /// Passed to the GPU temperature state lookup on each tick. Pipe message 5 replaces it.
        /// </summary>
        private static string _deviceType = "Notebook";
        private static int _cpu_Temperature_Warm_Threshold = 97;
        private static int _cpu_Temperature_Hot_Threshold = 100;

        /// <summary>
        /// Text brush for each temperature state, used as MenuColorEx of the GPU and CPU items.
        /// Normal uses the same light gray as the default text color, so an item without a reading
        /// looks like plain text.
        /// </summary>
        public static readonly Dictionary<TemperatureState, SolidColorBrush> TemperatureColor = new Dictionary<TemperatureState, SolidColorBrush>{
            {TemperatureState.Normal, new SolidColorBrush(Color.FromArgb(255, 238, 238, 238))},
            {TemperatureState.Cool, new SolidColorBrush(Color.FromArgb(255, 15, 250, 132))},
            {TemperatureState.Warm, new SolidColorBrush(Color.FromArgb(255, 255, 163, 56))},
            {TemperatureState.Hot, new SolidColorBrush(Color.FromArgb(255, 249, 53, 15))}
        };

        private FileHandler fh = new FileHandler();
        private System.Threading.Thread utilizationThread;
        /// <summary>
        /// Item settings from the model, of which only the first entry is used.
        /// InitSysPerfCollection and IsLastExtendedStyle read configs[0] without a count check, so
        /// the load must return at least one entry.
        /// </summary>
        private List<FileHandler.Config> configs;
        private SystemVitalsWidgetModel _model = new SystemVitalsWidgetModel();

        /// <summary>
        /// Loads the two button styles that UpdateStyle switches between, then the settings. The
        /// pipe name ends with the session id of the process, so each session gets its own pipe.
        /// The null check keeps a second instance from starting another server, and the existing
        /// server's callback stays bound to the first instance.
        /// </summary>
        public SystemVitalsWidgetViewModel()
        {
            StyleResource = new ResourceDictionary
            {
                Source = new Uri("/SystemVitals;component/Styles/SystemVitalsStyle.xaml", UriKind.RelativeOrAbsolute)
            };
            // The as casts yield null if a key holds something other than a Style, and UpdateStyle
            // would then assign null.
            Style_SysBasic = StyleResource["SystemMenuButtonStyle_Basic"] as Style;
            Style_SysExtended = StyleResource["SystemMenuButtonStyle_Basic_Extended"] as Style;

            configs = _model.LoadConfig();
            if (_pipeServer == null)
            {
                _pipeServer = new PipeServerV3("IXVEVO.Omen.Overlay.SystemVitals" + Process.GetCurrentProcess().SessionId, ReceiveMsg, false, null, PipeSecurityType.Custom);
                _pipeServer.StartServer();
            }
        }

        private ResourceDictionary StyleResource;
        private Style Style_SysBasic;
        private Style Style_SysExtended;
        private DelegateCommand<MenuItem> _featureMenuClickCommand;
        /// <summary>
        /// Created on first use and then reused, so every item shares one command instance.
        /// </summary>
        private DelegateCommand<MenuItem> FeatureMenuClickCommand
        {
            get
            {
                return _featureMenuClickCommand ?? (_featureMenuClickCommand =
                           new DelegateCommand<MenuItem>(FeatureMenuClick));
            }
        }

        /// <summary>
        /// Copies the clicked item's current MenuChecked into the matching flag of configs[0]. An
        /// unknown name changes no flag but still saves and restyles. The save runs on a pool task
        /// that the click does not wait for. UpdateStyles follows because the number of enabled
        /// items decides which item gets the extended style.
        /// </summary>
        private void FeatureMenuClick(MenuItem obj)
        {
            bool enable = obj.MenuChecked;
            if (configs.Count > 0)
            {
                if (obj.MenuName.Equals("CPU"))
                    configs[0].CPU = enable;
                else if (obj.MenuName.Equals("GPU"))
                    configs[0].GPU = enable;
                else if (obj.MenuName.Equals("RAM"))
                    configs[0].RAM = enable;
                else if (obj.MenuName.Equals("FPS"))
                    configs[0].FPS = enable;
                else if (obj.MenuName.Equals("NET"))
                    configs[0].NET = enable;
                Task.Run(async () => { await _model.SaveConfigFile(configs); });

                UpdateStyles();
            }
        }

        /// <summary>
        /// Runs on the UI thread once per monitoring tick. It awaits one reading from the model and
        /// fills each item it finds by name: RAM, CPU and NET from the model, FPS and GPU from the
        /// pipe fields. It restyles the four tiles in the same FPS, RAM, GPU, CPU order as
        /// UpdateStyles, then publishes. Because the method is async void, an exception after the
        /// await is raised on the dispatcher and never reaches the monitor loop's catch.
        /// </summary>
        private async void UpdateSystemPerformance()
        {
            var performanceItem = await _model.GetSystemPerformance();

            // Computed once and passed by ref, so each pass hands the extended style to at most
            // one item.
            var isLastExtendedStyle = IsLastExtendedStyle();
            var fpsItem = SystemPerformanceCollection.FirstOrDefault(x => x.MenuName.Equals("FPS"));
            if (fpsItem != null)
            {
                fpsItem.MenuData = _fps;
                UpdateStyle(ref isLastExtendedStyle, fpsItem);
            }

            var ramItem = SystemPerformanceCollection.FirstOrDefault(x => x.MenuName.Equals("RAM"));
            if (ramItem != null)
            {
                ramItem.MenuData = performanceItem.ram_Percentage;
                UpdateStyle(ref isLastExtendedStyle, ramItem);
            }

            var gpuItem = SystemPerformanceCollection.FirstOrDefault(x => x.MenuName.Equals("GPU"));
            if (gpuItem != null)
            {
                gpuItem.MenuData = _gpu_percentage;
                gpuItem.MenuData2 = _gpu_temperature;
                // The GPU color changes only when the text is not "--", so a "--" reading keeps
                // the last color. Before any message 2 arrives the text is "N/A", so the lookup
                // runs with the number still -1.
                TemperatureState state = TemperatureState.Normal;
                if (!_gpu_temperature.Equals("--"))
                {
                    state = SystemPerformanceHelper.GetGpuTemperatureState(_deviceType, _gpu_temperatureInt);
                    gpuItem.MenuColorEx = TemperatureColor[state];
                }
                UpdateStyle(ref isLastExtendedStyle, gpuItem);
            }

            var cpuItem = SystemPerformanceCollection.FirstOrDefault(x => x.MenuName.Equals("CPU"));
            if (cpuItem != null)
            {
                cpuItem.MenuData = performanceItem.cpu_Percentage;
                cpuItem.MenuData2 = performanceItem.cpu_Temperature;
                // Unlike the GPU color, the CPU color is always assigned. A reading of -1 leaves
                // the state Normal, which is the plain text color.
                TemperatureState state = TemperatureState.Normal;
                if (performanceItem.cpu_TemperatureInt != -1)
                {
                    // Below the Warm threshold is Cool, above the Hot one is Hot, and the range in
                    // between, both ends included, is Warm. With the defaults 97 and 100, a
                    // reading of 96 is Cool, 97 to 100 is Warm and 101 is Hot. Pipe messages 6 and
                    // 7 can replace both thresholds.
                    state = (performanceItem.cpu_TemperatureInt < _cpu_Temperature_Warm_Threshold) ? TemperatureState.Cool :
                                                                                                        (performanceItem.cpu_TemperatureInt > _cpu_Temperature_Hot_Threshold) ? TemperatureState.Hot :
                                                                                                                                             TemperatureState.Warm;
                }
                cpuItem.MenuColorEx = TemperatureColor[state];
                UpdateStyle(ref isLastExtendedStyle, cpuItem);
            }

            // NET is never passed to UpdateStyle, so it keeps its network style and never takes
            // the extended style.
            var netItem = SystemPerformanceCollection.FirstOrDefault(x => x.MenuName.Equals("NET"));
            if (netItem != null)
            {
                netItem.MenuData = performanceItem.net_Upload;
                netItem.MenuData2 = performanceItem.net_Download;
            }

            // Listeners receive the same collection instance that the widget binds to.
            SystemPerformanceEvent.Instance.Publish(SystemPerformanceCollection);
        }

        /// <summary>
        /// Builds the five items with "--" placeholders, checked states from configs[0] and the
        /// current opacities. Items are styled in FPS, RAM, GPU, CPU order but added in reverse,
        /// CPU first, so the extended style lands on the last enabled tile in collection order. A
        /// second call would add duplicate names; StartMonitor's thread check runs this only once.
        /// </summary>
        private void InitSysPerfCollection()
        {
            var isLastExtendedStyle = IsLastExtendedStyle();
            var fpsItem = new MenuItem
            {
                MenuName = "FPS",
                MenuDescription = Properties.Resources.Text_Tooltip_FPS,
                MenuChecked = configs[0].FPS,
                MenuCommand = FeatureMenuClickCommand,
                MenuData = "--",
                MenuTextTransparency = TextTransparency,
                MenuBGTransparency = BackgroundTransparency
            };
            UpdateStyle(ref isLastExtendedStyle, fpsItem);

            var ramItem = new MenuItem
            {
                MenuName = "RAM",
                MenuDescription = Properties.Resources.Text_Tooltip_RAM,
                MenuChecked = configs[0].RAM,
                MenuCommand = FeatureMenuClickCommand,
                MenuData = "--",
                MenuTextTransparency = TextTransparency,
                MenuBGTransparency = BackgroundTransparency
            };
            UpdateStyle(ref isLastExtendedStyle, ramItem);

            var gpuItem = new MenuItem
            {
                MenuName = "GPU",
                MenuDescription = Properties.Resources.Text_Tooltip_GPU,
                MenuChecked = configs[0].GPU,
                MenuCommand = FeatureMenuClickCommand,
                MenuData = "--",
                MenuData2 = "--",
                MenuTextTransparency = TextTransparency,
                MenuBGTransparency = BackgroundTransparency
            };
            UpdateStyle(ref isLastExtendedStyle, gpuItem);

            var cpuItem = new MenuItem
            {
                MenuName = "CPU",
                MenuDescription = Properties.Resources.Text_Tooltip_CPU,
                MenuChecked = configs[0].CPU,
                MenuCommand = FeatureMenuClickCommand,
                MenuData = "--",
                MenuData2 = "--",
                MenuTextTransparency = TextTransparency,
                MenuBGTransparency = BackgroundTransparency
            };
            UpdateStyle(ref isLastExtendedStyle, cpuItem);

            // The network item gets its own style and upload icon here and is never restyled
            // later.
            var netItem = new MenuItem
            {
                MenuName = "NET",
                MenuDescription = Properties.Resources.Text_Tooltip_NETWORK,
                MenuChecked = configs[0].NET,
                MenuCommand = FeatureMenuClickCommand,
                MenuData = "--",
                MenuData2 = "--",
                MenuTextTransparency = TextTransparency,
                MenuBGTransparency = BackgroundTransparency,
                MenuImageSource = "/SystemVitals;component/Resources/Images/Icon_Upload.png",
                MenuStyle = StyleResource["SystemMenuButtonStyle_Network"] as Style
            };

            SystemPerformanceCollection.Add(cpuItem);
            SystemPerformanceCollection.Add(gpuItem);
            SystemPerformanceCollection.Add(ramItem);
            SystemPerformanceCollection.Add(fpsItem);
            SystemPerformanceCollection.Add(netItem);
            UpdateStyles();
        }

        public void Close()
        {
            _model.Close();
        }

        public void BackgroundTransparencyChanged(double transparency)
        {
            this.BackgroundTransparency = transparency;
            UpdateBGOpacity();
        }

        public void TextTransparencyChanged(double transparency)
        {
            this.TextTransparency = transparency;
            UpdateTextOpacity();
        }

        /// <summary>
        /// Convert.ToByte throws OverflowException for any component outside 0 to 255, so callers
        /// must pass valid channel values.
        /// </summary>
        public void TextColorChanged(int r, int g, int b)
        {
            this.TextColor = new SolidColorBrush { Color = Color.FromRgb(Convert.ToByte(r), Convert.ToByte(g), Convert.ToByte(b)) };
            UpdateTextColor();
        }

        /// <summary>
        /// Returns true when an odd number of the CPU, GPU, RAM and FPS items are enabled; NET is
        /// not counted. For example, CPU, GPU and RAM on gives 3, so true, while all four on gives
        /// 4, so false.
        /// </summary>
        private bool IsLastExtendedStyle()
        {
            int enabledItem = 0;
            if (configs[0].CPU)
                ++enabledItem;
            if (configs[0].GPU)
                ++enabledItem;
            if (configs[0].RAM)
                ++enabledItem;
            if (configs[0].FPS)
                ++enabledItem;
            return ((enabledItem % 2) == 1);
        }

        /// <summary>
        /// Gives the extended style to the first checked item seen while the flag is still true,
        /// then clears the flag, so later items get the basic style. Unchecked items always get the
        /// basic style. Example with CPU, GPU and RAM enabled, visited in FPS, RAM, GPU, CPU order:
        /// FPS is unchecked and gets basic, RAM takes the extended style, and GPU and CPU stay
        /// basic.
        /// </summary>
        private void UpdateStyle(ref bool isLastExtendedStyle, MenuItem item)
        {
            if (item.MenuChecked && isLastExtendedStyle)
            {
                isLastExtendedStyle = false;
                if (item.MenuStyle != Style_SysExtended)
                {
                    item.MenuStyle = Style_SysExtended;
                }
            }
            else
            {
                if (item.MenuStyle != Style_SysBasic)
                {
                    item.MenuStyle = Style_SysBasic;
                }
            }
        }

        /// <summary>
        /// Restyles the four tiles from a fresh count, visiting them in FPS, RAM, GPU, CPU order.
        /// That order matches UpdateSystemPerformance and InitSysPerfCollection, so the extended
        /// style stays on the same item between ticks.
        /// </summary>
        private void UpdateStyles()
        {
            bool isLastExtendedStyle = IsLastExtendedStyle();
            var item = _systemPerformanceCollection.FirstOrDefault(x => x.MenuName.Equals("FPS"));
            if (item != null)
            {
                UpdateStyle(ref isLastExtendedStyle, item);
            }
            item = _systemPerformanceCollection.FirstOrDefault(x => x.MenuName.Equals("RAM"));
            if (item != null)
            {
                UpdateStyle(ref isLastExtendedStyle, item);
            }
            item = _systemPerformanceCollection.FirstOrDefault(x => x.MenuName.Equals("GPU"));
            if (item != null)
            {
                UpdateStyle(ref isLastExtendedStyle, item);
            }
            item = _systemPerformanceCollection.FirstOrDefault(x => x.MenuName.Equals("CPU"));
            if (item != null)
            {
                UpdateStyle(ref isLastExtendedStyle, item);
            }
            SystemPerformanceEvent.Instance.Publish(_systemPerformanceCollection);
        }

        /// <summary>
        /// Pushes the current text opacity to every item, NET included, then republishes.
        /// </summary>
        private void UpdateTextOpacity()
        {
            foreach (var item in _systemPerformanceCollection)
            {
                item.MenuTextTransparency = TextTransparency;
            }
            SystemPerformanceEvent.Instance.Publish(_systemPerformanceCollection);
        }

        /// <summary>
        /// Same pattern as UpdateTextOpacity, applied to the background opacity.
        /// </summary>
        private void UpdateBGOpacity()
        {
            foreach (var item in _systemPerformanceCollection)
            {
                item.MenuBGTransparency = BackgroundTransparency;
            }
            SystemPerformanceEvent.Instance.Publish(_systemPerformanceCollection);
        }

        [ExcludeFromCodeCoverage]
        private void UpdateTextColor()
        {
            foreach (var item in _systemPerformanceCollection)
            {
                item.MenuColor = TextColor;
                // GPU and CPU keep their MenuColorEx because it carries the temperature color set
                // on each tick. Every other item uses the text color for both brushes.
                if (!(item.MenuName.Equals("GPU") || item.MenuName.Equals("CPU")))
                {
                    item.MenuColorEx = TextColor;
                }
            }
            SystemPerformanceEvent.Instance.Publish(_systemPerformanceCollection);
        }

        public void InitSystemMonitoring()
        {
            StartMonitor();
        }

        /// <summary>
        /// The null check on utilizationThread makes repeat calls do nothing, so the trace starts
        /// and the items are built once per instance. The items are built before the loop starts
        /// because each tick looks them up by name.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void StartMonitor()
        {
            if (utilizationThread == null)
            {
                _model.StartTrace();

                InitSysPerfCollection();

                // Because the delegate is async, this thread runs only until the first await, and
                // later iterations continue on thread-pool threads. The background and priority
                // settings therefore cover only that start. The loop has no exit.
                utilizationThread = new System.Threading.Thread(async () =>
                {
                    while (true)
                    {
                        // Updates are queued only while the widget is not closed and is either
                        // activated or locked. Otherwise the loop just waits.
                        if (!SystemVitals._closed && (SystemVitals._activated || SystemVitals._locked))
                        {
                            try
                            {
                                // Awaiting the dispatcher operation waits until the queued update
                                // has run up to its own first await, and the 1100 ms delay comes
                                // after that. Ticks are therefore a little over 1.1 seconds apart.
                                // Errors from queuing are swallowed so that one failure does not
                                // end the loop.
                                await Application.Current.Dispatcher.BeginInvoke(new Action(UpdateSystemPerformance));
                            }
                            catch
                            {
                                // ignored
                            }

                        }
                        await Task.Delay(1100);
                    }
                });
                utilizationThread.IsBackground = true;
                utilizationThread.Priority = ThreadPriority.Lowest;
                utilizationThread.Start();
            }
        }

        /// <summary>
        /// Pipe callback, where FuncType picks the value: 1 is FPS text, 2 GPU temperature, 3 GPU
        /// usage, 4 temperature unit, 5 device type, and 6 and 7 the CPU Warm and Hot thresholds.
        /// An empty parameter is ignored in every case, and an unknown FuncType does nothing. Each
        /// write goes through Dispatcher.Invoke so the shared fields change on the UI thread that
        /// reads them.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void ReceiveMsg(object obj)
        {
            PerseusRevMsg message = (PerseusRevMsg)obj;
            if (message.FuncType == 1)
            {
                if (message.SendParameter.ToString() != string.Empty)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Stored as sent, with no unit added, and shown as is on the next tick.
                        _fps = message.SendParameter.ToString();
                    }));
                }
            }
            else if (message.FuncType == 2)
            {
                if (message.SendParameter.ToString() != string.Empty)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _gpu_temperature = message.SendParameter.ToString();
                        // For example, "65" in Celsius becomes 65 followed by the Celsius unit
                        // text. In Fahrenheit, the helper converts 65 before the Fahrenheit unit
                        // text is added. A "--" skips all of this and resets the number to -1, so
                        // the GPU color stays unchanged.
                        if (!_gpu_temperature.Equals("--"))
                        {
                            // If the text is not an integer, the number becomes -1. In Celsius the
                            // text still gets a unit appended below; in Fahrenheit it shows "--".
                            try
                            {
                                _gpu_temperatureInt = Convert.ToInt32(message.SendParameter.ToString());
                            }
                            catch
                            {
                                _gpu_temperatureInt = -1;
                            }

                            if (SystemVitalsWidgetModel._temperatureUnit == TemperatureUnit.Fahrenheit)
                            {
                                _gpu_temperature = _gpu_temperatureInt == -1 ? "--" : string.Concat(SystemPerformanceHelper.ConvertCtoF(_gpu_temperatureInt), Properties.Resources.Text_Temperature_Unit_F);
                            }
                            else
                            {
                                _gpu_temperature += Properties.Resources.Text_Temperature_Unit;
                            }
                        }
                        else
                        {
                            _gpu_temperatureInt = -1;
                        }
                    }));
                }
            }
            else if (message.FuncType == 3)
            {
                if (message.SendParameter.ToString() != string.Empty)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _gpu_percentage = message.SendParameter.ToString();
                        // For example, "42" is stored as 42 followed by the percent sign text,
                        // while "--" stays bare.
                        if (!_gpu_percentage.Equals("--"))
                        {
                            _gpu_percentage += Properties.Resources.Text_Percent_Sign;
                        }
                    }));
                }
            }
            else if (message.FuncType == 4)
            {
                if (message.SendParameter.ToString() != string.Empty)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // "0" selects Fahrenheit and any other non-empty text selects Celsius. GPU
                        // text already stored keeps its old unit until the next message 2 arrives.
                        if (message.SendParameter.ToString().Equals("0"))
                        {
                            SystemVitalsWidgetModel._temperatureUnit = TemperatureUnit.Fahrenheit;
                        }
                        else
                        {
                            SystemVitalsWidgetModel._temperatureUnit = TemperatureUnit.Celsius;
                        }
                    }));
                }
            }
            else if (message.FuncType == 5)
            {
                if (message.SendParameter.ToString() != string.Empty)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Any non-empty text is taken as is and reaches the GPU state lookup on
                        // the next tick.
                        _deviceType = message.SendParameter.ToString();
                    }));
                }
            }
            else if (message.FuncType == 6)
            {
                if (message.SendParameter.ToString() != string.Empty)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Text that is not an integer leaves the previous threshold in place. No
                        // check ties this value to the Hot threshold: with Warm 100 and Hot 90, a
                        // reading of 95 is Cool and 100 is Hot, so no reading is Warm.
                        try
                        {
                            _cpu_Temperature_Warm_Threshold = Convert.ToInt32(message.SendParameter.ToString());
                        }
                        catch
                        {
                        }
                    }));
                }
            }
            else if (message.FuncType == 7)
            {
                if (message.SendParameter.ToString() != string.Empty)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            // Parsed the same way as message 6, and the new value applies from the
                            // next tick.
                            _cpu_Temperature_Hot_Threshold = Convert.ToInt32(message.SendParameter.ToString());
                        }
                        catch
                        {
                        }
                    }));
                }
            }
        }
    }
}
