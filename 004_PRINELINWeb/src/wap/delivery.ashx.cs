/*
 * An empty class named delivery in the wap namespace, with no members.
 */
namespace PRINELIN.Web.wap
{
    public class delivery
    {
    }
}
