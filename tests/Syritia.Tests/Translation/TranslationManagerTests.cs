/*
 * Drives the translation manager on a fresh temporary folder for each test. Projects get languages
 * and pool texts, which are saved and closed; a second manager opened on the same folder then
 * checks what was persisted. One test obtains the manager as a framework service from a generated
 * configuration. It exports the texts to a semicolon-separated CSV and imports an edited copy. The
 * other tests check language rules, pool text rules, save brackets, and that a malformed import
 * leaves the project files unchanged.
 */
namespace Syritia.Tests.Translation
{
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using Syritia.Components;
    using Syritia.TranslationManager;
    using Xunit;

    public class TranslationManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit constructs the class once per test, so each test gets its own folder, and Dispose
        /// deletes it recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "tm" + Guid.NewGuid().ToString("N"));

        public TranslationManagerTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Each call builds a new manager on the same folder, so a later Open sees only what an
        /// earlier manager wrote to disk.
        /// </summary>
        private ITranslationManager Open()
        {
            var manager = new TranslationManager();
            manager.Initialize(this.folder, "_x");
            return manager;
        }

        /// <summary>
        /// Asserts that the lookup succeeds before returning, so a failed lookup fails the test
        /// instead of yielding null.
        /// </summary>
        private static string Text(ITranslationPool pool, uint id, short language)
        {
            string text;
            Assert.True(pool.GetItemText(id, out text, language));
            return text;
        }

        /// <summary>Gives the project en-US and de-DE and one text in the pool Main.</summary>
        private static uint CreateProject(ITranslationManager manager, string english, string german)
        {
            ITranslationPool pool;
            uint id;
            Assert.True(manager.SetInitialProjectLanguage("en-US"));
            Assert.True(manager.AddProjectLanguage("de-DE", "en-US"));
            Assert.True(manager.GetTranslationPool("Main", out pool));
            Assert.True(pool.AddItem(english, out id, false));
            // 1031 is the Windows language ID of de-DE; AddItem stored the English text as the
            // source, and this sets the German text.
            Assert.True(pool.SetItemText(id, german, 1031, false));
            // Saving and then closing makes later managers read the pool from disk.
            Assert.True(pool.Save());
            Assert.True(manager.CloseTranslationPool("Main"));
            return id;
        }

        private string WriteCsv(params string[] lines)
        {
            string csv = Path.Combine(this.folder, "texts.csv");
            File.WriteAllLines(csv, lines);
            return csv;
        }

        private static bool Import(ITranslationManager manager, string csv)
        {
            using (var file = new CsvFile())
            {
                return file.Open(csv) && manager.ImportProjectTranslation(file, file.Header, null);
            }
        }

        [Fact]
        public void TextsGoThroughCsvAndBackIntoTheProjectFiles()
        {
            // A minimal application configuration registering only the component framework and the
            // translation manager, the latter as the ITranslationManager service.
            string config = Path.Combine(this.folder, "App.exe.config");
            File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.ComponentsImpl\" /></configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Type=\"Syritia.ComponentFramework.SyritiaComponentFramework, Syritia.ComponentsImpl\" />"
                + "<Component Type=\"Syritia.TranslationManager.TranslationManager, Syritia.TranslationManagerImpl\">"
                + "<Service>Syritia.TranslationManager.ITranslationManager, Syritia.TranslationManagerImpl</Service></Component>"
                + "</Syritia.SyritiaComponentFramework.Components></configuration>");
            var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "User.config"));
            framework.Init();
            var manager = (ITranslationManager)framework.GetService(typeof(ITranslationManager));
            // The service still needs Initialize with the test folder before use.
            manager.Initialize(this.folder, "_x");
            // The quotes and the semicolon in the source text exercise CSV quoting in both
            // directions.
            uint id = CreateProject(manager, "Say \"Hi\"; now", "Hallo");

            string csv = Path.Combine(this.folder, "texts.csv");
            Assert.True(manager.ExportProjectTranslation(csv));
            string[] lines = File.ReadAllLines(csv);
            Assert.Equal(2, lines.Length);
            // The header holds Source, ID and one column per project language, with every field
            // quoted.
            Assert.Equal("\"Source\";\"ID\";\"en-US\";\"de-DE\"", lines[0]);
            // Embedded quotes are doubled and the semicolon stays inside the quoted field;
            // EndsWith leaves the first field, the pool name, unchecked.
            Assert.EndsWith(";\"" + id + "\";\"Say \"\"Hi\"\"; now\";\"Hallo\"", lines[1]);
            // The edited copy changes the German text and adds an fr-FR column, which the import
            // is expected to add as a third project language.
            this.WriteCsv(lines[0] + ";\"fr-FR\"", lines[1].Replace("Hallo", "Guten Tag") + ";\"Bonjour\"");
            Assert.True(Import(manager, csv));
            // The framework ends here, and the checks then use a separate manager opened on the
            // folder.
            framework.Terminate();

            ITranslationManager again = this.Open();
            ITranslationPool pool;
            Assert.Equal(3, again.LanguageCount);
            Assert.True(again.GetTranslationPool("Main", out pool));
            // 1033 is en-US, 1031 de-DE and 1036 fr-FR.
            Assert.Equal("Say \"Hi\"; now", Text(pool, id, 1033));
            Assert.Equal("Guten Tag", Text(pool, id, 1031));
            Assert.Equal("Bonjour", Text(pool, id, 1036));
        }

        [Fact]
        public void AMalformedCsvLineStopsTheImportBeforeAnythingChanges()
        {
            uint id = CreateProject(this.Open(), "Hello", "Hallo");
            // The last line has three fields against five header columns, while the line before it
            // is valid.
            string csv = this.WriteCsv("Source;ID;en-US;de-DE;fr-FR", "Main;" + id + ";Hi;Servus;Salut", "Main;" + id + ";Hi");

            Assert.False(Import(this.Open(), csv));
            ITranslationManager again = this.Open();
            ITranslationPool pool;
            // The asserts expect neither the fr-FR column nor the valid line's "Servus" on disk,
            // so the import must reject the whole file.
            Assert.Equal(2, again.LanguageCount);
            Assert.True(again.GetTranslationPool("Main", out pool));
            Assert.Equal("Hallo", Text(pool, id, 1031));
        }

        [Fact]
        public void ProjectLanguagesFollowTheirRules()
        {
            ITranslationManager manager = this.Open();
            // A language cannot be added before an initial language exists, and the current
            // language stays undefined.
            Assert.False(manager.AddProjectLanguage("de-DE", string.Empty));
            Assert.Equal(Constants.UndefinedLanguage, manager.CurrentLanguage);
            uint id = CreateProject(manager, "Hello", "Hallo");

            // fr-FR is not a project language, so switching to it fails; the numeric string "1031"
            // is accepted as a language ID.
            Assert.False(manager.SetProjectLanguage("fr-FR"));
            Assert.True(manager.SetProjectLanguage("1031"));
            Assert.Equal("German (Germany)", manager.CurrentLanguageDisplayName);
            // Removing the current language falls back to en-US, and index 1 of the shortened list
            // gives 0.
            Assert.True(manager.RemoveProjectLanguage("de-DE"));
            Assert.Equal("en-US", manager.CurrentLanguage);
            Assert.Equal(1033, manager.GetLanguageAt(0));
            Assert.Equal(0, manager.GetLanguageAt(1));

            ITranslationManager again = this.Open();
            ITranslationPool pool;
            Assert.Equal("en-US", again.CurrentLanguage);
            Assert.True(again.GetTranslationPool("Main", out pool));
            // Language 0 is expected to give the source text.
            Assert.Equal("Hello", Text(pool, id, 0));
            // The lookup still succeeds for the removed language but returns the not-available
            // marker.
            Assert.Equal(Constants.TextNotAvailable, Text(pool, id, 1031));
        }

        [Fact]
        public void RemovingTheOnlyLanguageLeavesTheProjectUndefined()
        {
            ITranslationManager manager = this.Open();
            Assert.True(manager.SetInitialProjectLanguage("en-US"));
            Assert.True(manager.RemoveProjectLanguage("en-US"));
            Assert.Equal(Constants.UndefinedLanguage, manager.CurrentLanguage);
            Assert.True(manager.SetInitialProjectLanguage("de-DE"));
            // An initial language can be set again after the only one was removed, and a fresh
            // manager finds it at index 0.
            Assert.Equal(1031, this.Open().GetLanguageAt(0));
        }

        [Fact]
        public void PoolTextsFollowTheirRules()
        {
            ITranslationManager manager = this.Open();
            uint id = CreateProject(manager, "Hello", "Hallo");
            ITranslationPool pool;
            uint empty;
            string all;
            Assert.True(manager.GetTranslationPool("Main", out pool));
            // An item with an empty source text also reads as empty in German.
            Assert.True(pool.AddItem(string.Empty, out empty, false));
            Assert.Equal(string.Empty, Text(pool, empty, 1031));
            // Storing the not-available marker reads back as that marker, yet GetAllItemTexts
            // below shows it as an empty German text.
            Assert.True(pool.SetItemText(id, Constants.TextNotAvailable, 1031, false));
            Assert.Equal(Constants.TextNotAvailable, Text(pool, id, 1031));

            Assert.True(pool.GetAllItemTexts(id, out all));
            // Format: culture name, "=", then the text between |@B| and |@E|, with entries joined
            // by ";".
            Assert.Equal("en-US=|@B|Hello|@E|;de-DE=|@B||@E|", all);
            Assert.True(pool.SetAllItemTexts(id, "en-US=|@B|Hi|@E|;de-DE=|@B|Servus|@E|", false));
            Assert.Equal("Servus", Text(pool, id, 1031));
            // An entry without a culture name is rejected, while plain text without the markup is
            // accepted and read back below.
            Assert.False(pool.SetAllItemTexts(id, "=|@B|Hi|@E|", false));
            Assert.True(pool.SetAllItemTexts(id, "OK", false));
            Assert.Equal("OK", Text(pool, id, 1033));

            // Changes made between BeginSave and EndSave are on disk after closing and reopening
            // the pool.
            Assert.True(pool.BeginSave());
            Assert.True(pool.SetItemText(id, "Hallo", 1031, false));
            Assert.True(pool.EndSave());
            Assert.True(manager.CloseTranslationPool("Main"));
            Assert.True(manager.GetTranslationPool("Main", out pool));
            string text;
            // After reopening, the item with the empty source is not found, while the German text
            // set inside the save bracket is.
            Assert.False(pool.GetItemText(empty, out text, 1031));
            Assert.Equal("Hallo", Text(pool, id, 1031));
        }

        [Fact]
        public void PlainTextSetForAllLanguagesWhileSavingIsKept()
        {
            ITranslationManager manager = this.Open();
            uint id = CreateProject(manager, "Hello", "Hallo");
            ITranslationPool pool;
            Assert.True(manager.GetTranslationPool("Main", out pool));
            // As above, but the plain text is set inside the bracket; after reopening, the German
            // text is expected to be "OK".
            Assert.True(pool.BeginSave());
            Assert.True(pool.SetAllItemTexts(id, "OK", false));
            Assert.True(pool.EndSave());
            Assert.True(manager.CloseTranslationPool("Main"));
            Assert.True(manager.GetTranslationPool("Main", out pool));
            Assert.Equal("OK", Text(pool, id, 1031));
        }
    }
}
