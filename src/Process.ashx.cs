/*
 * Answers a request with an HTML table of match names, one row per name, sent with a text/xml
 * content type. The like pattern is written into the SQL text itself, so nothing from the request
 * reaches the query and every call returns the same rows.
 */
using System.Data;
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
    /// <summary>
    /// Process 的摘要说明
    /// </summary>
    public class Process : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/xml";
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection("server=.;DataBase=MyBlog;uid=sa;pwd=YOUR_PASSWORD;"))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand();
                StringBuilder sb = new StringBuilder();
                sb.Append("select name from match where name like '%客户端传递的文本%'");
                cmd.CommandText = sb.ToString();
                cmd.Connection = conn;
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                SqlCommandBuilder cb = new SqlCommandBuilder(adapter);
                adapter.Fill(dt);
            }
            StringBuilder sb1 = new StringBuilder();
            sb1.Append("<table>");
            // With no matching rows, the output is just an empty <table></table>.
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    sb1.Append("<tr>");
                    // HtmlEncode keeps characters such as < or & in a name from breaking the
                    // markup.
                    sb1.AppendFormat("<td>{0}</td>",HttpUtility.HtmlEncode(dr["name"].ToString()));
                    sb1.Append("</tr>");
                }
            }
            sb1.Append("</table>");
            context.Response.Write(sb1.ToString());
        }

        public bool IsReusable
        {
            get
            {
                // false makes ASP.NET create a new handler instance for each request.
                return false;
            }
        }
    }
}
