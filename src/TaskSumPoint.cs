/*
 * Two task totals numbered 0 and 1: achievements and daily tasks.
 */
using SimpleJson;

public enum TaskSumPoint
{
    Achieve = 0,
    DayTask = 1,
}
