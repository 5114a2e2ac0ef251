// Stand-in for the maker's core library (Zentevik.GALNENIA.SpeechExec.Core, .Core.IO,
// .Core.Threading), which can't be had: an object registry, time-limited directory calls, and
// the task time-out contract. Only the members this project calls.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;

namespace Zentevik.GALNENIA.SpeechExec.Core
{
    /// <summary>
    /// Process-wide registry: GetInstance returns the registered instance, else one made with the
    /// parameterless constructor and kept.
    /// </summary>
    public static class ObjectFactory
    {
        private static readonly ConcurrentDictionary<Type, object> _Instances = new ConcurrentDictionary<Type, object>();

        public static void RegisterInstance<T>(T instance)
        {
            _Instances[typeof(T)] = instance;
        }

        public static void UnregisterInstance(Type type)
        {
            _Instances.TryRemove(type, out _);
        }

        public static T GetInstance<T>()
        {
            return (T)_Instances.GetOrAdd(typeof(T), type => Activator.CreateInstance(type));
        }
    }
}

namespace Zentevik.GALNENIA.SpeechExec.Core.IO
{
    /// <summary>
    /// Directory calls that give up after a time-out, since a share may hang.
    /// </summary>
    public class CoreIOOperation
    {
        public bool DirectoryExists(string path, int timeoutInMilliseconds)
        {
            return RunWithTimeout(() => Directory.Exists(path), timeoutInMilliseconds);
        }

        public bool DirectoryCreateWithTimeOut(string path, int timeoutInMilliseconds)
        {
            return RunWithTimeout(() => Directory.CreateDirectory(path).Exists, timeoutInMilliseconds);
        }

        private static bool RunWithTimeout(Func<bool> call, int timeoutInMilliseconds)
        {
            var task = Task.Run(call);
            try
            {
                return task.Wait(timeoutInMilliseconds) && task.Result;
            }
            catch (AggregateException)
            {
                return false;
            }
        }
    }
}

namespace Zentevik.GALNENIA.SpeechExec.Core.Threading
{
    public interface ITaskHelperTaskTimeoutProvider
    {
        int GetTaskTimeoutInMiliseconds();
    }
}
