/*
 * Lists the match table in a Repeater and lets each row be edited in place, updated or deleted.
 * Row buttons post back to userRepeat_ItemCommand, which sets the id field, runs an update or
 * delete, then rebinds. During that rebind, userRepeat_ItemDataBound shows the edit panel only for
 * the row whose id equals the field. The field is not kept between requests, so each postback
 * starts from its initial value of 0.
 */
using System.Web;
using System.Web.UI;
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace WebApplication4
{
    public partial class EditPage : System.Web.UI.Page
    {

        //添加一个变量id用来存储当前选择的在编辑状态的Table第几列的id。
        private int id = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks are rebound by userRepeat_ItemCommand after the command has run, so only
            // the first request binds here.
            if (!this.Page.IsPostBack)
            {
                DataBindToRepeater();
            }
        }
        private void DataBindToRepeater()
        {
            //连接数据库
            using (SqlConnection con = new SqlConnection("server=.;database=MyBlog;uid=sa;pwd=YOUR_PASSWORD"))
            {
                //打开数据库
                con.Open();
                //创建Command
                SqlCommand cmd = new SqlCommand();
                //设置sql语句，得到数据集（表）
                cmd.CommandText = "select * from match";
                //传递连接对象
                cmd.Connection = con;
                //userRepeat为要绑定的Repeater控件ID,match为操作的表名.
                userRepeat.DataSource = cmd.ExecuteReader();
                // Binding happens inside the using block because the repeater reads the open data
                // reader during DataBind. Each data item it yields is a DbDataRecord, and
                // userRepeat_ItemDataBound relies on that type.
                userRepeat.DataBind();   //绑定数据集
                //连接数据库关闭
            }

        }
        //其中e.CommandName为我们在HTML编辑时的按钮定义的CommandName属性值。
        //e.CommandArgument为在HTML编辑时按钮定义的CommandArgument属性值。
        //使用e.item.FindControl函数获取在当前按下按钮所在行的其他指定的按钮。
        protected void userRepeat_ItemCommand(Object source, RepeaterCommandEventArgs e)
        {
            string strname;
            int intid;
            if (e.CommandName == "Edit")
            {
                id = int.Parse(e.CommandArgument.ToString());
            }
            if (e.CommandName == "Cancel")
            {
                // Cancel sets -1, so on the rebind below only a row whose id is -1 could match and
                // open for editing.
                id = -1;
            }
            if (e.CommandName == "Delete")
            {
                id = int.Parse(e.CommandArgument.ToString());

                // id now holds the deleted row's id, and after the rebind that row is gone, so no
                // row opens for editing.
                DeleteRepeater(id);
            }
            if (e.CommandName == "Update")
            {
                strname = ((TextBox)e.Item.FindControl("txtName")).Text.Trim();
                // Both values come from the clicked row's edit template, and int.Parse throws if
                // the label text is not a whole number. id is not set for Update, so after saving,
                // the rows follow the field's initial value of 0.
                intid = int.Parse(((Label)e.Item.FindControl("lblID")).Text);
                UpdateRepeater(strname, intid);
            }
            // This runs after id is set because ItemDataBound reads id while this rebind creates
            // each item.
            DataBindToRepeater();
        }
        //删除
        private void DeleteRepeater(int intId)
        {
            using (SqlConnection con = new SqlConnection("server=.;database=MyBlog;uid=sa;pwd=YOUR_PASSWORD"))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "delete from match where id=@id";
                cmd.Connection = con;
                SqlParameter para = new SqlParameter("@id", intId);
                cmd.Parameters.Add(para);
                cmd.ExecuteNonQuery();
            }
        }
        //修改
        private void UpdateRepeater(string strText, int intId)
        {
            using (SqlConnection con = new SqlConnection("server=.;database=MyBlog;uid=sa;pwd=YOUR_PASSWORD"))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "update match set name=@str where id=@id";
                cmd.Connection = con;
                SqlParameter[] pa = new SqlParameter[] { new SqlParameter("@str", strText), new SqlParameter("@id", intId) };
                cmd.Parameters.AddRange(pa);
                cmd.ExecuteNonQuery();
            }
        }
        protected void userRepeat_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            //动态更改缺省模板，当选择Table列在编辑状态时就显示编辑模板，否则显示缺省模板。在显示编辑模板时可以返回原来状态。最后我们要在Repeater控件的ItemDataBound事件中进行操作：
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Data.Common.DbDataRecord oD = (System.Data.Common.DbDataRecord)e.Item.DataItem;
                if (id == int.Parse(oD["id"].ToString()))
                {
                    ((Panel)e.Item.FindControl("plItem")).Visible = false;
                    ((Panel)e.Item.FindControl("plEdit")).Visible = true;
                }
                else
                {
                    ((Panel)e.Item.FindControl("plItem")).Visible = true;
                    ((Panel)e.Item.FindControl("plEdit")).Visible = false;
                }
            }

        }
    }
}
