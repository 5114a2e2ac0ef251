/*
 * Supplies the task helper's timeout from configuration, falling back to 5000 ms when reading it
 * throws.
 */
using EMS.Impl.Helpers;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Threading;
using NotInCore = Zentevik.GALNENIA.SpeechExec;

namespace EMS.Impl.Data
{
    internal class TaskTimeoutProvider : ITaskHelperTaskTimeoutProvider
    {
        public const int DEFAULT_TASK_TIMEOUT_IN_MILISECONDS = 5000;

        public int GetTaskTimeoutInMiliseconds()
        {
            // -1 is overwritten on both paths and is never returned.
            int result = -1;

            try
            {
                // A configured value is passed through unchecked, including zero or negatives.
                result = ObjectFactory.GetInstance<ConfigurationHelper>().CommunicationTimeoutInMilliseconds;
            }
            catch (System.Exception ex)
            {
                NotInCore.Trace.LogError(ex);
                result = DEFAULT_TASK_TIMEOUT_IN_MILISECONDS;
            }

            return result;
        }
    }
}
