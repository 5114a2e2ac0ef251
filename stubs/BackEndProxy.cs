// Stand-in for the maker's back end server proxy (Zentevik.GALNENIA.SpeechExec.BackEnd.BackEndProxy),
// which can't be had. It connects to no server: it keeps what it is initialized with.
namespace Zentevik.GALNENIA.SpeechExec.BackEnd.BackEndProxy
{
    /// <summary>
    /// Tells the proxy where to keep the history of its back end calls.
    /// </summary>
    public interface IHistoryPathStrategy
    {
        string GetHistoryPath();
    }

    public class BackEndHelper
    {
        public static BackEndHelper I { get; } = new BackEndHelper();

        private string _HistoryPath;

        public void Initialize(string serverName, int serverPort, IHistoryPathStrategy historyPathStrategy)
        {
            _HistoryPath = historyPathStrategy.GetHistoryPath();
        }

        public void DeInitialize()
        {
            _HistoryPath = null;
        }
    }
}
