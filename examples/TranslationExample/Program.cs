// Example: does the host's part for the translation manager. It starts the component framework with
// the TranslationManager listed in TranslationExample.exe.config, opens the project folder given, and
// on the first run creates its languages (en-US, then de-DE) and the pool "Main" with one text. A CSV
// file given second is imported; then the project is exported to <folder>/Export.csv and printed.
using System;
using System.IO;
using Syritia.Components;
using Syritia.TranslationManager;

namespace TranslationExample
{
    internal static class Program
    {
        private sealed class ConsoleProgress : Syritia.TranslationManager.IProgress
        {
            public int Value
            {
                set { Console.WriteLine("Imported " + value + " %"); }
            }
        }

        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: TranslationExample <project folder> [<csv file to import>]");
                return 1;
            }

            string folder = Path.GetFullPath(args[0]);
            Directory.CreateDirectory(folder);
            var framework = new SyritiaComponentFramework(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(folder, "User.config"));
            framework.Init();
            var manager = (ITranslationManager)framework.GetService(typeof(ITranslationManager));
            manager.Initialize(folder, string.Empty);

            bool ok = true;
            if (manager.CurrentLanguage == Constants.UndefinedLanguage)
            {
                ITranslationPool pool;
                uint id;
                ok = manager.GetTranslationPool("Main", out pool)
                    && pool.AddItem("Hello", out id, false)
                    && pool.Save()
                    && manager.CloseTranslationPool("Main")
                    && manager.SetInitialProjectLanguage("en-US")
                    && manager.AddProjectLanguage("de-DE", "en-US")
                    && manager.GetTranslationPool("Main", out pool)
                    && pool.SetItemText(id, "Hallo", 1031, false)
                    && pool.Save()
                    && manager.CloseTranslationPool("Main");
            }

            if (ok && args.Length > 1)
            {
                using (var csv = new CsvFile())
                {
                    ok = csv.Open(args[1]) && manager.ImportProjectTranslation(csv, csv.Header, new ConsoleProgress());
                }
            }

            string export = Path.Combine(folder, "Export.csv");
            ok = ok && manager.ExportProjectTranslation(export);
            manager.Save();
            framework.Terminate();

            Console.WriteLine("Languages: " + manager.LanguageCount + ", current: " + manager.CurrentLanguageDisplayName);
            if (ok)
            {
                Console.Write(File.ReadAllText(export));
            }
            Console.WriteLine(ok ? "OK" : "Failed");
            return ok ? 0 : 1;
        }
    }
}
