// Stand-in for the office document converter's logger: the log levels its client settings carry.
namespace OfficePdfConverter
{
    public static class Logger
    {
        public enum LogLevel
        {
            None = 0,
            Critical = 1,
            Important = 5,
            Informational = 10,
            Debug = 100,
        }
    }
}
