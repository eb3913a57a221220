/*
 * Shows the match table two rows per page in Repeater1, with first, previous, next and last links
 * beneath it. The page number arrives as the Page query-string value. Page_Load loads the whole
 * table, wraps its default view in a PagedDataSource set to that page, and binds it. It then
 * passes the same PagedDataSource to GetPageBar, so the links follow its page count.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

namespace WebApplication4
{
    public partial class PageDemo : System.Web.UI.Page
    {
        private string id = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The paging links are plain GET requests, so each page change arrives here as a first
            // request, not a postback.
            if (!this.Page.IsPostBack)
            {
                //定义分页类型变量
                int pageIndex = 1;
                try
                {
                    //接受地址栏发送过来的页面编号
                    pageIndex = Convert.ToInt32(Request.QueryString["Page"]);
                    //如果是第一页
                    if (pageIndex <= 0)
                    {
                        //定义为第一页                        
                        pageIndex = 1;
                    }
                }
                catch
                {
                    // A missing Page value converts to 0 and is raised to 1 above. A non-numeric
                    // one makes Convert.ToInt32 throw and lands here.
                    pageIndex = 1;
                }
                //调用数据库表名
                DataTable myTable = GetDataTable();
                //定义一个默认值为空的PagedDataSource对象
                PagedDataSource pds = new PagedDataSource();
                //调用数据库表为pds
                pds.DataSource = myTable.DefaultView;
                //指定pds为允许分页状态
                pds.AllowPaging = true;
                //设置每页显示数据条数为2条
                pds.PageSize = 2;
                //设置当前页编号
                pds.CurrentPageIndex = pageIndex - 1;
                //定义页码显示
                Repeater1.DataSource = pds;
                Repeater1.DataBind();

                ltlPageBar.Text = GetPageBar(pds);
            }
        }


        /// <summary>
        /// 获取分页部分的链接
        /// </summary>
        /// <param name="pds">PaeDataSource对象</param>
        /// <returns>返回字符串</returns>
        private string GetPageBar(PagedDataSource pds)
        {
            string pageBar = string.Empty;//定义空字符串用于存储返回的值
            // CurrentPageIndex is zero-based, so index is the one-based number the query string
            // uses. With 5 rows and PageSize 2, PageCount is 3. On page 2, all four links are live
            // (Page=1, Page=1, Page=3, Page=3). On page 3, next is inactive because 4 > 3, and
            // last is inactive because 3 == 3.
            int index = pds.CurrentPageIndex + 1;//存储当前页码

            #region 处理首页链接
            //如果当前页是第一页
            if (index == 1)
            {
                //生成一个不连接的链接首页
                pageBar += "<a href=\"javascript:void(0)\">首页</a>";
            }
            else
            {
                //生成一个首页的链接
                pageBar = pageBar + "<a href=\"" + Request.CurrentExecutionFilePath + "?Page=1\">首页</a>";
            }
            #endregion

            #region 处理上一页链接
            //如果没有上一页
            if (index - 1 < 1)
            {
                //生成不可连接的上一页链接
                pageBar += "<a href=\"javascript:void(0)\">上一页</a>";
            }
            else
            {
                //生成一个上一页链接
                pageBar = pageBar + "<a href=\"" + Request.CurrentExecutionFilePath + "?Page=" + (index - 1) + "\">上一页</a>";
            }
            #endregion

            #region 处理下一页链接
            //如果没有下一页
            if (index + 1 > pds.PageCount)
            {
                //生成不可连接的下一页链接
                pageBar += "<a href=\"javascript:void(0)\">下一页</a>";
            }
            else
            {
                //生成可以连接的下一页链接
                pageBar = pageBar + "<a href=\"" + Request.CurrentExecutionFilePath + "?Page=" + (index + 1) + "\">下一页</a>";
            }
            #endregion

            #region 处理尾页链接
            //如果当前页为尾页
            if (index == pds.PageCount)
            {
                //生成不可连接的尾页地址
                pageBar += "<a href=\"javascript:void(0)\">末页</a>";
            }
            else
            {
                //生成可以连接的尾页链接
                pageBar = pageBar + "<a href=\"" + Request.CurrentExecutionFilePath + "?Page=" + pds.PageCount + "\">末页</a>";
            }
            #endregion

            // Each live link points at Request.CurrentExecutionFilePath, this same page, with only
            // Page in its query string. Inactive links use javascript:void(0), so the bar always
            // renders all four entries.
            return pageBar;//输出返回值
        }
        //连接数据库
        private DataTable GetDataTable()
        {
            // Every row of match is loaded into memory, and PagedDataSource then picks the rows
            // for the current page from this table.
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection("server=.;DataBase=MyBlog;uid=sa;pwd=YOUR_PASSWORD;"))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand();
                StringBuilder sb = new StringBuilder();
                sb.Append("select * from match");
                cmd.CommandText = sb.ToString();
                cmd.Connection = conn;
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                SqlCommandBuilder cb = new SqlCommandBuilder(adapter);
                adapter.Fill(dt);
            }
            return dt;
        }
    }
}
