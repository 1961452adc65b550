/*
 * Reads and writes semicolon-separated files through CsvFile, each test on its own temporary path
 * made unique by a GUID and deleted afterwards. Reading uses the first line as the header and
 * returns rows keyed by column name. The writing test checks that fields go out exactly as given
 * and only after Create.
 */
namespace Syritia.Tests.Translation
{
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using Syritia.TranslationManager;
    using Xunit;

    public class CsvFileTests : IDisposable
    {
        private readonly string csv = Path.Combine(Path.GetTempPath(), "csv" + Guid.NewGuid().ToString("N") + ".csv");

        public void Dispose()
        {
            File.Delete(this.csv);
        }

        [Fact]
        public void FieldsFollowTheQuotingRules()
        {
            // Quoted fields keep semicolons and line breaks, and a doubled quote becomes one
            // quote: "say ""hi""" reads as say "hi", and "two\r\nlines" spans two physical lines.
            File.WriteAllText(this.csv, "A;\"B\";C\r\n\"x;1\";\"say \"\"hi\"\"\";plain;\r\n\"two\r\nlines\";2;3\r\n7;8\r\n\r\n4;5;6\r\n");
            using (var file = new CsvFile())
            {
                Assert.True(file.Open(this.csv));
                Assert.Equal(new[] { "A", "B", "C" }, new[] { file.Header[0], file.Header[1], file.Header[2] });
                StringDictionary row = file.ReadRow();
                Assert.Equal("x;1", row["A"]);
                Assert.Equal("say \"hi\"", row["B"]);
                Assert.Equal("plain", row["C"]);
                // StringDictionary keys are case-insensitive, so asking for "a" still fills
                // row["A"].
                row = file.ReadRow(new StringCollection { "C", "a" });
                Assert.Equal("3", row["C"]);
                Assert.Equal("two\r\nlines", row["A"]);
                // The test expects one empty row and then null at the end of the file.
                Assert.Empty(file.ReadRow());
                Assert.Null(file.ReadRow());
            }
        }

        [Fact]
        public void RowsAreWrittenAsGivenAndOnlyAfterCreate()
        {
            using (var file = new CsvFile())
            {
                // Open fails because the file does not exist yet, and WriteRow fails before
                // Create.
                Assert.False(file.Open(this.csv));
                Assert.False(file.WriteRow(new StringCollection { "a" }));
                Assert.True(file.Create(this.csv));
                // Fields are written without added quoting, so the already quoted text goes out
                // unchanged; an empty row is refused.
                Assert.True(file.WriteRow(new StringCollection { "\"a;b\"", "c" }));
                Assert.False(file.WriteRow(new StringCollection()));
                file.Close();
            }

            Assert.Equal("\"a;b\";c" + Environment.NewLine, File.ReadAllText(this.csv));
        }

        [Fact]
        public void AColumnPastTheEndOfAShortRowReadsEmpty()
        {
            File.WriteAllText(this.csv, "A;B;C\r\n7;8\r\n");
            using (var file = new CsvFile())
            {
                Assert.True(file.Open(this.csv));
                StringDictionary row = file.ReadRow(new StringCollection { "C" });
                // A column missing from a short row reads as an empty string, not null.
                Assert.Equal(string.Empty, row["C"]);
            }
        }
    }
}
