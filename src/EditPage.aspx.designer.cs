namespace WebApplication4
{
    public partial class EditPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Repeater userRepeat;
    }
}
