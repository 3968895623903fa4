/*
 * Checks that iniReader.getResult returns the text after the prefix on the last matching line, and
 * returns "259" otherwise.
 */
using System.IO;
using installZENDADOR;
using Xunit;

namespace MelneVel.Tests
{
    public class iniReaderTests
    {
        [Fact]
        public void GetResultReturnsRestOfLastMatchingLineOr259()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "result=1", "other=2", "result=3" });
            iniReader reader = new iniReader(file);

            Assert.Equal("3", reader.getResult("result="));
            Assert.Equal("259", reader.getResult("missing="));
            File.Delete(file);
            // After the file is deleted the same reader returns "259", so the lookup is not cached
            // from the earlier call.
            Assert.Equal("259", reader.getResult("result="));
        }
    }
}
