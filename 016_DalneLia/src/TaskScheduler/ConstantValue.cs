namespace DalneLia.TaskScheduler
{
    public static class ConstantValue
    {
        public enum TaskState
        {
            /// <summary>
            /// 0: a task that has not started and carries the user's pause flag. Callers compare it,
            /// cast to int, with their own state enum, whose 0 is the waiting (idle) state; C# lets
            /// only a constant 0 stand for an enum value.
            /// </summary>
            USER_PAUSED = 0
        }
    }
}
