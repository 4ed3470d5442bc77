/*
 * Writes a dictionary as JSON to a path under a new random temp folder whose subfolders don't
 * exist yet. It reads the dictionary back and expects null when reading a missing file.
 */
using System.Collections.Generic;
using System.IO;
using DalneLia.IO;
using Xunit;

namespace DriverCommand.Tests
{
    public class JsonFileStreamTests
    {
        [Fact]
        public void WriteFile_CreatesTheFolder_AndReadFileGivesTheObjectBack()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "sub", "settings.json");
            var stream = new JsonFileStream<Dictionary<string, int>>();

            stream.WriteFile(new Dictionary<string, int> { ["frequency"] = 7 }, path, true);

            Assert.Equal(7, stream.ReadFile(path)["frequency"]);
            Assert.Null(stream.ReadFile(path + ".missing"));
        }
    }
}
