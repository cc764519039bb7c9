/*
 * Gives each test a fresh temporary folder: XDG_DATA_HOME points there for the config file, and
 * the thermal sensor variable points at a "temp" file inside it. New model instances are built
 * within a test, so the only state carried between them is the config file on disk and the static
 * _temperatureUnit. Dispose resets both of those shared settings and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using IXVEVO.Omen.Core.Common.Enums;
using IXVEVO.Omen.Core.Common.Utilities;
using Newtonsoft.Json;
using SystemVitals.Models;
using Xunit;

namespace SystemVitals.Tests
{
    /// <summary>
    /// Drives the model as the view model does: LoadConfig when the widget starts,
    /// SaveConfigFile when a tile is clicked, GetSystemPerformance on each refresh. Local
    /// application data points at a new folder for each test.
    /// </summary>
    public class SystemVitalsWidgetModelTests : IDisposable
    {
        private readonly string _dataFolder = Directory.CreateTempSubdirectory().FullName;

        public SystemVitalsWidgetModelTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataFolder);
        }

        public void Dispose()
        {
            // _temperatureUnit is static, so a Fahrenheit test would otherwise leak into later
            // tests that expect °C.
            SystemVitalsWidgetModel._temperatureUnit = TemperatureUnit.Celsius;
            // Clearing the override sends later readings back to the default thermal zone.
            Environment.SetEnvironmentVariable(SystemPerformanceHelper.THERMAL_SENSOR_VARIABLE, null);
            Directory.Delete(_dataFolder, true);
        }

        #region Config
        [Fact]
        public void LoadConfig_OnFirstRun_CreatesConfigWithEveryReadingOn()
        {
            FileHandler.Config config = Assert.Single(new SystemVitalsWidgetModel().LoadConfig());

            Assert.True(config.CPU && config.GPU && config.RAM && config.FPS && config.NET);
            string saved = File.ReadAllText(new FileHandler()._SystemVitalsConfigPath);
            // The saved file is compared as text with the config serialized as a one-element JSON
            // array.
            Assert.Equal(JsonConvert.SerializeObject(new[] { config }), saved);
        }

        [Fact]
        public async Task SaveConfigFile_TurnedOffReadings_StayOffOnNextStart()
        {
            List<FileHandler.Config> configs = new SystemVitalsWidgetModel().LoadConfig();
            // The loaded entry is changed in place and saved through another model, so the file
            // alone carries the change to the third model.
            configs[0].GPU = false;
            configs[0].NET = false;
            await new SystemVitalsWidgetModel().SaveConfigFile(configs);

            FileHandler.Config config = Assert.Single(new SystemVitalsWidgetModel().LoadConfig());

            Assert.False(config.GPU || config.NET);
            Assert.True(config.CPU && config.RAM && config.FPS);
        }

        /// <summary>
        /// An empty JSON array and an empty file both count as having no entries.
        /// </summary>
        [Theory]
        [InlineData("[]")]
        [InlineData("")]
        public void LoadConfig_NoEntries_GivesOneEntryWithEveryReadingOn(string content)
        {
            string path = new FileHandler()._SystemVitalsConfigPath;
            // The folder may not exist before any LoadConfig, so it is created before writing.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);

            FileHandler.Config config = Assert.Single(new SystemVitalsWidgetModel().LoadConfig());

            Assert.True(config.CPU && config.GPU && config.RAM && config.FPS && config.NET);
        }
        #endregion

        #region Readings
        [Fact]
        public async Task GetSystemPerformance_FormatsEachReading()
        {
            // GetTemperature turns 45000 millidegrees into 45 by integer division.
            UseSensor("45000");

            SystemPerformanceItem item = await new SystemVitalsWidgetModel().GetSystemPerformance();

            // CPU, RAM and network values come from the live machine, so only their shape is
            // checked.
            Assert.Matches(@"^\d+%$", item.cpu_Percentage);
            Assert.Equal("45°C", item.cpu_Temperature);
            Assert.Equal(45, item.cpu_TemperatureInt);
            Assert.Matches(@"^\d+\.\d%$", item.ram_Percentage);
            Assert.Matches(@"^\d+\.\d$", item.net_Upload);
            Assert.Matches(@"^\d+\.\d$", item.net_Download);
        }

        [Theory]
        [InlineData("45000", TemperatureUnit.Fahrenheit, "113°F")]
        [InlineData(null, TemperatureUnit.Celsius, "--")]
        public async Task GetSystemPerformance_CpuTemperature_FollowsUnitAndSensor(string sensor, TemperatureUnit unit, string expected)
        {
            UseSensor(sensor);
            SystemVitalsWidgetModel._temperatureUnit = unit;

            SystemPerformanceItem item = await new SystemVitalsWidgetModel().GetSystemPerformance();

            Assert.Equal(expected, item.cpu_Temperature);
        }
        #endregion

        /// <summary>
        /// Points the sensor at a file holding the given text, or at a missing file for null.
        /// </summary>
        private void UseSensor(string millidegrees)
        {
            string path = Path.Combine(_dataFolder, "temp");
            // For null no file is written, yet the variable still points at the path, so the
            // default sensor is not read.
            if (millidegrees != null)
            {
                File.WriteAllText(path, millidegrees);
            }
            Environment.SetEnvironmentVariable(SystemPerformanceHelper.THERMAL_SENSOR_VARIABLE, path);
        }
    }
}
