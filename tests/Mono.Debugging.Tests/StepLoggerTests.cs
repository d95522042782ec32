/*
 * Checks that the step logger keeps one log per thread id, with each line followed by a newline,
 * and that an unlogged thread dumps as empty.
 */
using Mono.Debugging.Client.Steppers;
using Xunit;

namespace Mono.Debugging.Tests
{
    public class StepLoggerTests
    {
        [Fact]
        public void DumpLogReturnsOneThreadsLinesAndClearsOnlyThatThread()
        {
            var logger = new StepLogger();
            logger.Log(1, "step into");
            logger.Log(2, "other thread");
            logger.Log(1, "break");

            var nl = System.Environment.NewLine;
            Assert.Equal("step into" + nl + "break" + nl, logger.DumpLog(1));
            // This second dump is empty, so the first dump cleared thread 1, while thread 2 still
            // keeps its line.
            Assert.Equal(string.Empty, logger.DumpLog(1));
            Assert.Equal("other thread" + nl, logger.DumpLog(2));
            Assert.Equal(string.Empty, logger.DumpLog(3));
        }
    }
}
