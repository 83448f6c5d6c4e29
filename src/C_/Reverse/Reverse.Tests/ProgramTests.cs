/*
 * End-to-end tests start the built Reverse.dll through the dotnet host inside a temporary
 * directory, pass it command-line switches, and check both its captured standard output and the
 * files it leaves on disk. Each test first writes its input there, so relative names such as
 * notes.txt resolve against that directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Reverse.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts with its own empty
        /// directory.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory("reverse").FullName;

        private string Run(params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { WorkingDirectory = dir, RedirectStandardOutput = true };
            // Reverse.dll is looked up beside the test assembly, so it must be copied into the
            // test output folder.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Reverse.dll"));
            foreach (string arg in args) start.ArgumentList.Add(arg);
            using (Process process = Process.Start(start))
            {
                // Output is read to the end before waiting, so a child that fills the pipe buffer
                // cannot block both processes.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ReversesInPlace()
        {
            string notes = Path.Combine(dir, "notes.txt");
            // Without /r, the middle blank line keeps its place: one, blank, two becomes two,
            // blank, one.
            File.WriteAllLines(notes, new[] { "one", "", "two" });
            Assert.Contains("Complete", Run("/i", "notes.txt"));
            Assert.Equal(new[] { "two", "", "one" }, File.ReadAllLines(notes));
        }

        [Fact]
        public void WritesToOutFileAndLeavesInputAlone()
        {
            string notes = Path.Combine(dir, "notes.txt");
            File.WriteAllLines(notes, new[] { "one", "two" });
            Run("/i", "notes.txt", "/o", "out.txt");
            Assert.Equal(new[] { "two", "one" }, File.ReadAllLines(Path.Combine(dir, "out.txt")));
            Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(notes));
        }

        [Theory]
        [InlineData("/r")]
        [InlineData("/R")]
        public void DropsBlankLines(string remove)
        {
            string notes = Path.Combine(dir, "notes.txt");
            File.WriteAllLines(notes, new[] { "one", "", "two", "" });
            Run("/i", "notes.txt", remove);
            Assert.Equal(new[] { "two", "one" }, File.ReadAllLines(notes));
        }

        [Theory]
        [InlineData("/h")]
        [InlineData("/?")]
        public void PrintsHelp(string help)
        {
            Assert.Contains("Usage: Reverse /i <file> [/o <file>] [/r]", Run(help));
        }

        [Fact]
        public void MissingInputIsReportedAndNothingWritten()
        {
            Assert.Contains("File missing.txt does not exist!", Run("/i", "missing.txt", "/o", "out.txt"));
            // The directory still being empty proves out.txt was never created.
            Assert.Empty(Directory.GetFiles(dir));
        }

        [Fact]
        public void NonTextInputIsWarnedAboutAndStillReversed()
        {
            string data = Path.Combine(dir, "data.csv");
            File.WriteAllLines(data, new[] { "one", "two" });
            // A .csv extension only triggers the warning; the file is still reversed in place.
            Assert.Contains("File is not a valid format for Reverse.exe", Run("/i", "data.csv"));
            Assert.Equal(new[] { "two", "one" }, File.ReadAllLines(data));
        }
    }
}
