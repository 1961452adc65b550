/*
 * Converts config files that use old type and assembly names to the current ones.
 * TestAndUpdateConfigurartion probes a known section, and only if reading it raises a
 * configuration error and the user confirms does Update run. Update rewrites each matching config
 * file beside the executable, plus a user file in isolated storage, and the probed section is then
 * refreshed. Each file is read line by line, passed through ProcessLine's text substitutions, and
 * written back over the same stream.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Windows.Forms;
using Syritia.Components;

namespace Syritia.Internal.Components
{
    internal class ConfigurationUpdater
    {

        /// <summary>
        /// Holds pairs of search and replacement text: each even index is the text to find, and the
        /// next index is its replacement. Many entries end with a closing quote so only a complete
        /// attribute value matches. Some replacements also append a LoadOnDemand attribute to the
        /// same tag.
        /// </summary>
        private string[] arr = new[]
                            {
                                "Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\"",
                                "Syritia.Internal.ConfigurationSectionHandler, Syritia.ComponentsImpl\"",

                                "Syritia.Internal.ComponentReference",
                                "Syritia.Components.ComponentReferenceConfiguration",

                                "Syritia.ComponentFramework.SyritiaComponentFramework, Syritia.Components\"",
                                "Syritia.ComponentFramework.SyritiaComponentFramework, Syritia.ComponentsImpl\"",

                                "Syritia.Online.OnlineManager, Syritia.Online\"",
                                "Syritia.Online.OnlineManager, Syritia.OnlineImpl\"",

                                "Syritia.OnlineViews.OnlineUI, Syritia.OnlineViews\"",
                                "Syritia.OnlineViews.OnlineUI, Syritia.OnlineViewsImpl\"",

                                "Syritia.Online.IOnlineServiceFactory, Syritia.Online\"",
                                "Syritia.Online.IOnlineServiceFactory, Syritia.OnlineImpl\"",

                                "Syritia.Text.TextEditorFactory, Syritia.Text\"",
                                "Syritia.Text.TextEditorFactory, Syritia.TextImpl\" LoadOnDemand=\"true\"",

                                "Syritia.Text.Iec.STLanguageProviderFactory, Syritia.Text\"",
                                "Syritia.Text.Iec.STLanguageProviderFactory, Syritia.TextImpl\" LoadOnDemand=\"true\"",

                                "Syritia.Text.XmlLanguageProviderFactory, Syritia.Text\"",
                                "Syritia.Text.XmlLanguageProviderFactory, Syritia.TextImpl\" LoadOnDemand=\"true\"",

                                "Syritia.Text.TextEditorSettingsOptionsPage, Syritia.Text\"",
                                "Syritia.Text.TextEditorSettingsOptionsPage, Syritia.TextImpl\"",

                                "Syritia.IecTextCompilers.ILSTCompiler, Syritia.IecTextCompilers\"",
                                "Syritia.IecTextCompilers.ILSTCompiler, Syritia.IecTextCompilersImpl\" LoadOnDemand=\"true\"",

                                "Syritia.Views.PropertyView, Syritia.Views\"",
                                "Syritia.Views.PropertyView, Syritia.ViewsImpl\"",

                                "Syritia.Views.OutputWindow2, Syritia.Views\"",
                                "Syritia.Views.OutputWindow2, Syritia.ViewsImpl\"",

                                "Syritia.Views.Toolbox, Syritia.Views\"",
                                "Syritia.Views.Toolbox, Syritia.ViewsImpl\"",

                                "Syritia.Views.OutputWindowTabConfiguration, Syritia.Views",
                                "Syritia.UIFramework.OutputWindowTabConfiguration, Syritia.UIFramework",

                                "Syritia.Views.PropertyViewConfiguration, Syritia.Views",
                                "Syritia.UIFramework.PropertyViewConfiguration, Syritia.UIFramework",

                                "Syritia.StandardUI.StandardUIFramework, Syritia.StandardUI\"",
                                "Syritia.StandardUI.StandardUIFramework, Syritia.StandardUIImpl\"",

                                "Syritia.StandardUI.StandardUIControlBarConfiguration, Syritia.StandardUI\"",
                                "Syritia.StandardUI.StandardUIControlBarConfiguration, Syritia.StandardUIImpl\"",

                                "Syritia.StandardUI.LayoutConfiguration, Syritia.StandardUI\"",
                                "Syritia.StandardUI.LayoutConfiguration, Syritia.StandardUIImpl\"",

                                "Syritia.StandardUI.SwitchConfiguration, Syritia.StandardUI\"",
                                "Syritia.StandardUI.SwitchConfiguration, Syritia.StandardUIImpl\"",

                                "LanguageName=\"en\"",
                                "LanguageName=\"en-US\"",

                                "LanguageName=\"de\"",
                                "LanguageName=\"de-DE\"",


                            };
        /// <summary>
        /// Version suffixes that are removed from type strings before the name pairs are applied,
        /// so the quoted pair entries can then match.
        /// </summary>
        private string[] versionArr = new[]
                                  {
                                      ", Version=0.1.1651.30497, Culture=neutral, PublicKeyToken=null",
                                      ", Version=0.1.1630.27090, Culture=neutral, PublicKeyToken=null",
                                      ", Version=0.1.1630.27091, Culture=neutral, PublicKeyToken=null",
                                      ", Version=1.9.1.26462, Culture=neutral, PublicKeyToken=null",
                                      ", Version=1.9.1.26463, Culture=neutral, PublicKeyToken=null",
                                  };

        /// <summary>
        /// Reading the section forces the current config to load. Only a
        /// ConfigurationErrorsException starts the conversion; cancelling raises
        /// GeneralSyritiaException, and a successful read leaves the files untouched.
        /// </summary>
        public void TestAndUpdateConfigurartion()
        {
            try
            {
                System.Configuration.ConfigurationManager.GetSection("Syritia.SyritiaComponentFramework.Components");
            }
            catch (System.Configuration.ConfigurationErrorsException)
            {
                if (MessageBox.Show("Old style configuration file. \r\nThe *.config files will be updated automatically. \r\nPlease use the converted config files in future.", "Configuration Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    // Update rewrites files on disk; the probed section is then refreshed so it is
                    // read again from the converted files in this run.
                    Update();
                    System.Configuration.ConfigurationManager.RefreshSection("Syritia.SyritiaComponentFramework.Components");
                }
                else
                {
                    throw new GeneralSyritiaException("Invalid Configuration.");
                }
            }


        }


        /// <summary>
        /// Example: for C:\App\Foo.exe, the pattern Foo*.config matches files such as
        /// Foo.exe.config in that folder, and Foo.MDA.config is skipped by a case-insensitive
        /// compare. Each match is opened read/write and rewritten in place. The isolated storage
        /// file is created if absent and processed the same way.
        /// </summary>
        private void Update()
        {
            string appPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            string appName = System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            string appConfigDefault = appPath + @"\" + appName + ".MDA.config";

            var fileArray = Directory.GetFiles(appPath, appName + "*.config");

            foreach (string file in fileArray)
            {
                if (String.Compare(file, appConfigDefault,StringComparison.OrdinalIgnoreCase) != 0)
                {
                    using (Stream s = new FileStream(file, FileMode.Open, FileAccess.ReadWrite))
                    {
                        ProcessFile(s);
                    }
                }
            }
            
            // The store is scoped to the current user and the application domain identity.
            IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForDomain();
            using (IsolatedStorageFileStream s = new IsolatedStorageFileStream("UserSettings.config", FileMode.OpenOrCreate, FileAccess.ReadWrite, userStore))
            {
                ProcessFile(s);
            }
           

        }

        /// <summary>
        /// Reads the whole stream into memory before rewinding, so the rewrite never overlaps text
        /// still waiting to be read.
        /// </summary>
        private void ProcessFile(Stream stream)
        {
            string data = ProcessFile(new StreamReader(stream));
            stream.Seek(0, SeekOrigin.Begin);
            using (StreamWriter writer = new StreamWriter(stream))
            {
                writer.Write(data);
                stream.SetLength(stream.Position);
            }
        }
        /// <summary>
        /// AppendLine adds a newline after every line, so the output ends with a line break even if
        /// the input did not.
        /// </summary>
        private string ProcessFile(StreamReader sr)
        {
            StringBuilder sb = new StringBuilder();

            string line = sr.ReadLine();
            while (line != null)
            {
                sb.AppendLine(ProcessLine(line));
                line = sr.ReadLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Applies at most one version suffix and one name pair per line, because each loop stops
        /// at its first match in array order. Versions go first so a type string can then match its
        /// pair. Example: type="Syritia.Views.Toolbox, Syritia.Views, Version=..." first loses the
        /// version suffix, becoming Syritia.Views.Toolbox, Syritia.Views", which the pair then
        /// turns into the ViewsImpl assembly name.
        /// </summary>
        private string ProcessLine(string line)
        {
            for (int index = 0; index < versionArr.Length; index++)
            {
                if (line.Contains(versionArr[index]))
                {
                    line = line.Replace(versionArr[index], "");
                    break;
                }
            }
            // Looping while index is below arr.Length - 1, in steps of two, keeps index + 1 in
            // range even when the array has an odd count.
            for (int index = 0; index < (arr.Length - 1); index += 2)
            {
                if (line.Contains(arr[index]))
                {
                    line = line.Replace(arr[index], arr[index + 1]);
                    break;
                }
            }

            return line;
        }
    }
}
