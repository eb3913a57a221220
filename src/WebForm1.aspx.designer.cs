namespace WebApplication4
{
    public partial class WebForm1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.TextBox TextBox1;

        protected global::System.Web.UI.WebControls.DropDownList DropDownList1;
    }
}
