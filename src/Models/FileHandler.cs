/*
 * Persists the widget's feature switches as a JSON array of Config objects in a fixed file under
 * the current user's local application data folder. The constructor fixes the folder and file path
 * once. CreateDefaultFile makes the folder and, when the file is missing, writes one Config with
 * every flag on. ReadConfigFile waits until the file can be opened, creating the default file if
 * needed, then deserializes it with Json.NET. SaveConfigFile overwrites the whole file with the
 * serialized list, and the list-only overload first makes sure the folder exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

#region For Config Json
using Newtonsoft.Json;
using System.Xml.Serialization;
#endregion


namespace SystemVitals.Models
{
    public class FileHandler
    {
        public string _ShareCache_OverlayRootPath;
        public string _SystemVitalsConfigPath;
        public const string CONFIG_FILE = "Config.json";

        /// <summary>
        /// Both paths are built per instance from the local application data folder, and the config
        /// path is always that folder plus Config.json.
        /// </summary>
        public FileHandler()
        {
            _ShareCache_OverlayRootPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Publishers", "v10z8vjag6ke6", "Overlay", "Plugins", "SystemVitals");

            _SystemVitalsConfigPath = Path.Combine(_ShareCache_OverlayRootPath, CONFIG_FILE);
        }

        #region Config
        /// <summary>
        /// An existing folder or file is left as it is, so calling this before every save never
        /// overwrites the current settings.
        /// </summary>
        private async Task CreateDefaultFile()
        {
            await Task.Delay(1);

            if (!Directory.Exists(_ShareCache_OverlayRootPath))
            {
                Directory.CreateDirectory(_ShareCache_OverlayRootPath);
            }

            if (!File.Exists(_SystemVitalsConfigPath))
            {
                // The handle from File.Create is closed at once so that SaveConfigFile can open
                // the same path for writing.
                File.Create(_SystemVitalsConfigPath).Close();
                await Task.Delay(100);

                Config cfg = new Config() { CPU = true, GPU = true, RAM = true, FPS = true, NET = true };
                await SaveConfigFile(_SystemVitalsConfigPath, new List<Config>() { cfg });
            }
        }

        /// <summary>
        /// Read Config File.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public async Task<List<Config>> ReadConfigFile(string path)
        {
            await Task.Delay(1);
            bool readable = false;

            // Probes the file until it can be opened: any exception is swallowed, and the probe is
            // retried after 100 ms.
            while (!readable)
            {
                try
                {
                    // double check : file exists.
                    if (File.Exists(path))
                    {
                        // This open only tests that the file can be read; the content is read in
                        // the second pass below.
                        using (FileStream fs = File.OpenRead(path))
                        using (TextReader reader = new StreamReader(fs))
                        {
                        }
                        readable = true;
                    }
                    else
                    {
                        // A missing file is replaced by the default one, and the pass counts as
                        // success without reopening it.
                        await CreateDefaultFile();
                        readable = true;

                        await Task.Delay(10);
                    }
                }
                catch
                {
                    await Task.Delay(100);
                }
            }

            if (readable)
            {
                // This second open is outside the try, so an I/O error or a Json.NET parse error
                // here reaches the caller.
                using (FileStream fs = File.OpenRead(path))
                using (TextReader reader = new StreamReader(fs))
                {
                    string ret = reader.ReadToEnd();
                    fs.Close();

                    // An empty file or the text "null" deserializes to null: return an empty list.
                    return JsonConvert.DeserializeObject<List<Config>>(ret) ?? new List<Config>();
                }
            }

            return new List<Config>();
        }

        /// <summary>
        /// Use Default Config.
        /// </summary>
        /// <returns></returns>
        public async Task<List<Config>> ReadConfigFile()
        {
            return await ReadConfigFile(_SystemVitalsConfigPath).ConfigureAwait(false);
        }

        /// <summary>
        /// Save Config File
        /// </summary>
        /// <param name="path"></param>
        /// <param name="newConfig"></param>
        /// <returns></returns>
        public async Task SaveConfigFile(string path, List<Config> newConfig)
        {
            await Task.Delay(1);

            // Passing false truncates the file, so it holds only the new list afterwards.
            using (StreamWriter writer = new StreamWriter(path, false))
            {
                var json = JsonConvert.SerializeObject(newConfig);
                writer.Write(json);
                writer.Close();
            }

            await Task.Delay(100);
        }

        /// <summary>
        /// Runs CreateDefaultFile first so the folder exists; if the file was missing, it briefly
        /// holds the default entry before newConfig overwrites it.
        /// </summary>
        public async Task SaveConfigFile(List<Config> newConfig)
        {
            await CreateDefaultFile();
            await SaveConfigFile(_SystemVitalsConfigPath, newConfig);
        }


        /// <summary>
        /// Json.NET writes each public field under its own name, so renaming a field changes the
        /// JSON key, and an older file would then leave that flag false.
        /// </summary>
        public class Config
        {
            public bool CPU;
            public bool GPU;
            public bool RAM;
            public bool FPS;
            public bool NET;
        }
        #endregion


    }
}
