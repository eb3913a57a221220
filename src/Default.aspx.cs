/*
 * Shows the names from the match table in ListBox1 and narrows them to those containing the text
 * box value. The first request binds every name. A TextChanged postback queries again with a like
 * pattern and rebinds the list with the filtered rows.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace WebApplication4
{
    public partial class _Default : System.Web.UI.Page
    {
        private DataSet dsMatch;
        protected void Page_Load(object sender, EventArgs e)
        {
            // This is skipped on postback, so the filtered rows bound by TextBox1_TextChanged are
            // not replaced by the full list.
            if (!this.IsPostBack)
            {
                //连接数据库
                using (SqlConnection conn = new SqlConnection("server=.;DataBase=MyBlog;uid=sa;pwd=YOUR_PASSWORD;"))
                {
                    DataTable dt = new DataTable();
                    conn.Open();
                    SqlCommand cmd = new SqlCommand();
                    StringBuilder sb = new StringBuilder();
                    sb.Append("select name from match");
                    cmd.CommandText = sb.ToString();
                    cmd.Connection = conn;
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    SqlCommandBuilder cb = new SqlCommandBuilder(adapter);
                    adapter.Fill(dt);
                    ListBox1.DataSource = dt;
                    ListBox1.DataBind();
                }
            }
        }

        protected void TextBox1_TextChanged(object sender, EventArgs e)
        {
            // Lists the names that contain the text, as Process.ashx matches them with like. An
            // empty text matches every name.
            using (SqlConnection conn = new SqlConnection("server=.;DataBase=MyBlog;uid=sa;pwd=YOUR_PASSWORD;"))
            {
                // A new DataSet is made on each change, so rows from an earlier filter never carry
                // over.
                dsMatch = new DataSet();
                conn.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select name from match where name like @name";
                // The text is wrapped in % before binding, so "ab" becomes "%ab%". Any % or _ that
                // the user types still acts as a like wildcard.
                cmd.Parameters.AddWithValue("@name", "%" + TextBox1.Text + "%");
                cmd.Connection = conn;
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dsMatch);
            }
            ListBox1.DataSource = dsMatch;
            ListBox1.DataBind();
        }
    }
}
