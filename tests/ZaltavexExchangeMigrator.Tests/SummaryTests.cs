/*
 * An end-to-end test of the summary. It selects and migrates one user through MigrationTests,
 * counts that user's source folders and items, and expects the summary page to name the user. It
 * then checks that Statistics.SaveAndReset writes the same counts to four files in a new temp
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages;
using Zaltavex.ExchangeMigratorDefs.Items.Stats;

namespace Zaltavex.ExchangeMigrator.Tests
{
    public class SummaryTests
    {
        [Fact]
        public void EndOfRunShowsTheSummaryAndWritesTheCountsToTheStatsFiles()
        {
            MigrationTests.Select("erin@sample.org");
            MigrationTests.Migrate();
            var source = MigrationTests.Source("erin@sample.org");
            // Folders is the number of source folders and items is the sum of their sizes; for
            // folders holding 2, 5 and 0 items that gives 3 and 7.
            int folders = source.Count, items = source.Sum(folder => folder.Value.Count);

            var summary = TestEnvironment.ShowPage(new PageSummary());
            Assert.Equal(new[] { "erin@sample.org", "See stats.txt for detailed information" },
                TestEnvironment.Find<RichTextBox>(summary, "tbSummary").Lines.Where(line => line.Length > 0));
            // The page's host window is disposed so it does not stay open after the test.
            summary.FindForm().Dispose();

            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "stats-" + Guid.NewGuid().ToString("N"))).FullName;
            Statistics.Instance.SaveAndReset(dir);
            // Files are found by their name suffix; Single fails if zero files or several files
            // match.
            string[] Read(string name) => File.ReadAllLines(Directory.GetFiles(dir, "*-" + name).Single());

            Assert.Equal(new[] { "Migration Summary", "  Objects: Fetched 1 / Migrated 1", $"  Folders: Fetched {folders} / Migrated {folders}",
                $"  Items: Fetched {items} / Migrated {items}" }, Read("stats.txt").Take(4));
            Assert.StartsWith($"1;1;{folders};{folders};{items};{items};", Read("global-stats.csv")[1]);
            // Keeps field 0 and fields 3 to 10 of the first data row, skipping fields 1 and 2.
            Assert.Equal(new[] { "erin@sample.org", $"{folders}", $"{folders}", "0", "0", $"{items}", $"{items}", "0", "0" },
                Read("user-stats.csv")[1].Split(';').Take(11).Where((value, index) => index == 0 || index > 2));
            // Drops field 2 of each folder row and keeps six fields. Both sides are sorted, so the
            // order in which the file lists folders does not matter.
            Assert.Equal(source.Select(folder => $"erin@sample.org;{folder.Key};{folder.Value.Count};{folder.Value.Count};0;0").OrderBy(line => line),
                Read("folder-stats.csv").Skip(1).Select(line => string.Join(";", line.Split(';').Where((value, index) => index != 2).Take(6))).OrderBy(line => line));
        }
    }
}
