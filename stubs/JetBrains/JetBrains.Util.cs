// Stands in for the JetBrains.Util library: the logger and dictionary extensions this project uses.
using System;
using System.Collections.Generic;

namespace JetBrains.Util
{
    public interface ILogger
    {
        void Trace(string message);
    }

    public static class DictionaryEx
    {
        public static TValue GetOrCreateValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key,
            Func<TValue> create)
        {
            if (!dictionary.TryGetValue(key, out var value))
                dictionary[key] = value = create();
            return value;
        }

        public static TValue TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default;
        }
    }
}

namespace JetBrains.Util.Logging
{
    public static class Logger
    {
        public static ILogger GetLogger<T>() => new TraceLogger(typeof(T).Name);

        private class TraceLogger : ILogger
        {
            private readonly string myCategory;

            public TraceLogger(string category)
            {
                myCategory = category;
            }

            public void Trace(string message) => System.Diagnostics.Trace.WriteLine(message, myCategory);
        }
    }
}
