/*
 * Lazily created, single shared instance. Analyze writes one line per exception to standard error,
 * holding the local time, the exception's full type name and its message. Neither the stack trace
 * nor any inner exception is written.
 */
using System;

namespace jalvoVan.Core.CustomException
{
    public sealed class AnalyticsSingleton
    {
        private static AnalyticsSingleton instance;

        private AnalyticsSingleton() { }

        public static AnalyticsSingleton GetInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AnalyticsSingleton();
                }
                return instance;
            }
        }

        public void Analyze(Exception exception)
        {
            Console.Error.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [analytics] {exception.GetType().FullName}: {exception.Message}");
        }
    }
}
