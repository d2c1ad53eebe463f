/*
 * Creates a thread with the given name and background flag, starts it, and returns it; a
 * background thread does not keep the process alive.
 */
using System.Threading;

namespace Interfaces
{
    public static class ThreadUtils
    {
        public static Thread StartBackgroundThread(ThreadStart method, string name, bool isBackground)
        {
            Thread thread = new Thread(method) { Name = name, IsBackground = isBackground };
            thread.Start();
            return thread;
        }
    }
}
