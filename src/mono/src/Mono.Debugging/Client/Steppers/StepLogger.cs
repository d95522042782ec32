/*
 * Collects step log messages per thread id in separate buffers. DumpLog returns a thread's
 * accumulated text and then discards it, so each message is dumped at most once.
 */
using System.Collections.Generic;
using System.Text;
using JetBrains.Util;

namespace Mono.Debugging.Client.Steppers
{
    public class StepLogger
    {
        private readonly Dictionary<long, StringBuilder> myLogWriters = new Dictionary<long, StringBuilder>();

        public void Log(long threadId, string message)
        {
            StringBuilder sb = myLogWriters.GetOrCreateValue(threadId, () => new StringBuilder());
            sb.AppendLine(message);
        }

        public string DumpLog(long threadId)
        {
            // A thread with no logged messages yields an empty string rather than null.
            string log = myLogWriters.TryGetValue(threadId)?.ToString() ?? string.Empty;

            Clear(threadId);

            return log;
        }

        public void Clear(long threadId)
        {
            myLogWriters.Remove(threadId);
        }
    }
}
