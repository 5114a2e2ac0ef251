using System.IO;
using EMS.Impl.Helpers;
using Zentevik.GALNENIA.SpeechExec.BackEnd.BackEndProxy;

namespace EMS.Impl.Controllers.BackEnd
{
    /// <summary>
    /// Keeps the back end proxy's history under the EMS temp root.
    /// </summary>
    public class EMSTempRootHistoryPathStrategy : IHistoryPathStrategy
    {
        public string GetHistoryPath()
        {
            return Path.Combine(new DictationFileNameHelper().GetEMSTempRootPath(), "History");
        }
    }
}
