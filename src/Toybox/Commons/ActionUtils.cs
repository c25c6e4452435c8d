using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

namespace Toybox.Commons
{
    /// <summary>
    /// Joins background tasks with coroutines.
    /// </summary>
    public static class ActionUtils
    {
        /// <summary>
        /// Yields once per frame until the task has ended, in any way.
        /// </summary>
        public static IEnumerator WaitTask(Task task, string name)
        {
            while (!task.IsCompleted)
            {
                yield return null;
            }
            Debug.Log("==Task ended:" + name + ", status:" + task.Status);
        }

        /// <summary>
        /// True only for a task that ran to completion; a fault or a cancel is logged and gives
        /// false.
        /// </summary>
        public static bool LogTaskCompletion(Task task, string name)
        {
            if (task.IsCanceled)
            {
                Debug.LogWarning("==Task canceled:" + name);
                return false;
            }
            if (task.IsFaulted)
            {
                Debug.LogError("==Task faulted:" + name + ", " + task.Exception);
                return false;
            }
            return task.IsCompleted;
        }
    }
}
