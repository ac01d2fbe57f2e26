/*
 * Mobile help list page that adds nothing to BasePage beyond an empty public constructor.
 */
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.wap
{
    public class helps : BasePage
    {
        public helps() { }
    }
}
