namespace TimeManagerEngine
{
    /// <summary>
    /// The star times of a level, in TimerPanel's units: the third star goes at amount03, the
    /// second at amount02, the last at amount01.
    /// </summary>
    public class LDEndCondition
    {
        public int end_condition_total;
        public int end_condition_amount01;
        public int end_condition_amount02;
        public int end_condition_amount03;
    }
}
