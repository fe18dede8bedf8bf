/*
 * Fills a grid with generated placeholder rows, one per pager page slot, and prints a running
 * record total. Page_Load passes the shared count to the pager on every request but binds only on
 * first load; later binds come from the pager's paging event. Each bind lowers the count by ten
 * before handing it on.
 */
namespace WebApplication1
{
    using System;
    using System.Data;
    using System.Web.UI;

    public class _Default : Page
    {
        protected Rendavan.DataPager DataPager1;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Static, so every request and user shares it; each bind lowers it, and nothing here
        /// resets it.
        /// </summary>
        private static int totalRecord = 300;

        protected void DataPager1_PagingChanged(object sender, EventArgs e)
        {
            this.BindData();
        }

        private void BindData()
        {
            // Starting from 300, the first bind shows 290 and the next shows 280.
            totalRecord -= 10;
            this.DataPager1.TotalRecord = totalRecord;
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("第一列");
            dataTable.Columns.Add("第二列");
            dataTable.Columns.Add("第三列");
            dataTable.Columns.Add("第四列");
            for (int i = 0; i < this.DataPager1.PageSize; i++)
            {
                DataRow dataRow = dataTable.NewRow();
                // Each cell is the column name, then the page index minus one, then the row
                // number; page 3, row 4 appends "24".
                dataRow["第一列"] = "第一列" + Convert.ToString(this.DataPager1.CurrentPageIndex - 1) + Convert.ToString(i);
                dataRow["第二列"] = "第二列" + Convert.ToString(this.DataPager1.CurrentPageIndex - 1) + Convert.ToString(i);
                dataRow["第三列"] = "第三列" + Convert.ToString(this.DataPager1.CurrentPageIndex - 1) + Convert.ToString(i);
                dataRow["第四列"] = "第四列" + Convert.ToString(this.DataPager1.CurrentPageIndex - 1) + Convert.ToString(i);
                dataTable.Rows.Add(dataRow);
            }
            dataTable.AcceptChanges();
            this.GridView1.DataSource = dataTable;
            this.GridView1.DataBind();
            // Written straight to the response, ahead of the page's rendered markup.
            Response.Write("总记录数：" + totalRecord.ToString());
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The pager checks a typed page against the record count when the postback event is
            // raised, after this load and before any bind.
            this.DataPager1.TotalRecord = totalRecord;
            if (!this.IsPostBack)
            {
                this.BindData();
            }
        }
    }
}
