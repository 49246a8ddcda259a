namespace TimeManagerEngine
{
    /// <summary>
    /// A level goal: task_type is the TaskType value, task_amount how many are needed.
    /// </summary>
    public class LDTask
    {
        public int task_type;
        public int task_amount;
    }
}
