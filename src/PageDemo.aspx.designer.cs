namespace WebApplication4
{
    public partial class PageDemo
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Repeater Repeater1;

        protected global::System.Web.UI.WebControls.Literal ltlPageBar;
    }
}
