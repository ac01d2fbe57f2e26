/*
 * Defines three numbered action codes, Fail, Success and Param, valued 1 to 3.
 */
namespace PRINELIN.Common.Enum
{
    /// <summary>
    /// Utils.ShowInfo的动作
    /// </summary>
    public enum InfoType
    {
        Fail = 1,
        Success = 2,
        Param = 3
    }
}
