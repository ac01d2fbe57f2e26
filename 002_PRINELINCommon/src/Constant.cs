/*
 * Declares a public class named Constant that has no members.
 */
namespace PRINELIN.Common
{
    public class Constant
    {
    }
}
