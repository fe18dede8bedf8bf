/*
 * Keeps the page's scroll position across postbacks. On Init, the control registers a submit
 * script that copies the document's scrollTop and scrollLeft into two hidden inputs named after
 * ClientID. Render writes those inputs back with the posted values, plus a jQuery ready handler
 * that scrolls the page to them. Both scripts call $, so the page must load jQuery.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Rendavan
{
    [DefaultEvent("PagingChanged"), ToolboxData("<{0}:AutoPosition runat=server></{0}:AutoPosition>")]
    public class AutoPosition : System.Web.UI.Control, INamingContainer
    {
        /// <summary>
        /// The handler is attached here so the submit script is registered on every request before
        /// the control renders.
        /// </summary>
        public AutoPosition()
        {
            // 加载前执行事件
            base.Init += new EventHandler(Init);
        }

        /// <summary>
        /// 获取top值
        /// </summary>
        private string Top
        {
            get 
            {
                // This is null on a first load, where nothing has been posted yet, so the hidden
                // input renders with an empty value.
                return HttpContext.Current.Request[ClientID + "_Top"];
            }
        }

        /// <summary>
        /// 获取left值
        /// </summary>
        public string Left
        {
            get
            {
                return HttpContext.Current.Request[ClientID + "_Left"];
            }
        }

        /// <summary>
        /// 加载前执行事件
        /// </summary>
        public void Init(Object sender, EventArgs e)
        {
            //保存当前页面侧滚条的top和left位置
            Page.ClientScript.RegisterOnSubmitStatement(Page.GetType(), "setPostion", "$(\"#" + ClientID + "_Top\").val($(document).scrollTop()) ;"
                + "$(\"#" + ClientID + "_Left\").val($(document).scrollLeft());");
        }

        /// <summary>
        /// 输出控件内容
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // In design mode the control outputs nothing.
            if (!DesignMode)
            {
                // Posted values are attribute-encoded before being written back into the inputs'
                // value attributes.
                StringBuilder sb = new StringBuilder();
                //保存侧滚条参数的隐藏框
                sb.AppendLine(string.Format("<input id=\"{0}_Top\" name=\"{0}_Top\" value=\"{1}\" type=\"hidden\" />", ClientID, string.IsNullOrEmpty(Top) ? "" : HttpUtility.HtmlAttributeEncode(Top)));
                sb.AppendLine(string.Format("<input id=\"{0}_Left\" name=\"{0}_Left\" value=\"{1}\" type=\"hidden\" />", ClientID, string.IsNullOrEmpty(Left) ? "" : HttpUtility.HtmlAttributeEncode(Left)));
                // 添加加载js
                sb.AppendLine("<script type=\"text/javascript\">");
                sb.AppendLine("$(function(){ "); //将代码载入页面时执行
                //页面加载时将侧滚条移动到之前的位置
                sb.AppendLine("if($(\"#" + ClientID + "_Top\").val())    {"); 
                sb.AppendLine("$(document).scrollTop($(\"#" + ClientID + "_Top\").val());");
                sb.AppendLine("$(document).scrollLeft($(\"#" + ClientID + "_Left\").val());    }");
                sb.AppendLine("});");
                sb.AppendLine("</script>"); // 结束添加加载js
                // 向页面流中输出控件脚本
                writer.Write(sb.ToString());
            }
        }
    }
}
