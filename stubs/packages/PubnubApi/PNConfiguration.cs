// Stand-in for PubnubApi: PNConfiguration, PNLogVerbosity, PNReconnectionPolicy, IPubnubLog.
namespace PubnubApi
{
    public enum PNLogVerbosity { NONE, BODY }

    /// <summary>
    /// Only NONE and LINEAR here; PubnubApi's own enum also has EXPONENTIAL.
    /// </summary>
    public enum PNReconnectionPolicy { NONE, LINEAR }

    public interface IPubnubLog
    {
        void WriteToLog(string logText);
    }

    public class PNConfiguration
    {
        public string SubscribeKey { get; set; } = "";
        public string PublishKey { get; set; } = "";
        public PNLogVerbosity LogVerbosity { get; set; }
        public string Uuid { get; set; } = "";
        public string Origin { get; set; } = "ps.pndsn.com";
        public bool Secure { get; set; } = true;
        public PNReconnectionPolicy ReconnectionPolicy { get; set; }
    }
}
