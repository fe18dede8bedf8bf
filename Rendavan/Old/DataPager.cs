/*
 * Renders a Web Forms pager as an HTML list of items that post back page numbers, and turns those
 * postbacks into a PagingChanged event. The host sets PageSize and TotalRecord, handles
 * PagingChanged to reload data from CurrentPageIndex or StartRecordIndex, and the control writes
 * its markup during Render. State between requests travels in hidden form fields, not view state:
 * the current page and, in style 0, the bounds of the visible page window. GetStartAndEndPoint
 * reads those bounds back to keep the window steady or slide it. RaisePostBackEvent accepts either
 * a clicked page number or the value typed into the jump box.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Web;
using System.Web.UI;

namespace Rendavan
{
    /// <summary>
    /// The toolbox markup drops the control in with PageSize 10, while the field default below is
    /// 1; PagingChanged is the event the designer wires by default.
    /// </summary>
    [ToolboxData("<{0}:DataPager runat=server PageSize=10 ></{0}:DataPager>"), DefaultEvent("PagingChanged")]
    public class DataPager : Control, IPostBackEventHandler, INamingContainer
    {
        private int _PageSize = 1;
        private int _TotalRecord = 0;
        /// <summary>
        /// -1 means no page has been resolved yet this request; the CurrentPageIndex getter then
        /// falls back to the posted hidden field.
        /// </summary>
        private int _CurrentPageIndex = -1;
        private string _First = "first";
        private string _Last = "last";
        private string _Pre = "pre";
        private string _Next = "next";
        private bool _EnableViewState = false;
        private bool _ShowGo = true;
        private bool _EnableTheming = false;
        private string _InputCss;//文本框样式
        private bool _Cancel = false;
        private string _ButtonText = "页";
        private string _ButtonCss;//按钮样式
        private bool _ShowInfo = true;
        private string _CustomInfo = "总共{0}页,当前是第{1}页";
        /// <summary>
        /// 分页类型
        /// 0 : 中间类型   数字型
        /// </summary>
        private int _ShowStyle = 0;
        private string _ShortDes = "···";
        public event EventHandler PagingChanged;
        /// <summary>
        /// Accepts only non-empty text that int.TryParse reads and that is not int.MinValue or
        /// int.MaxValue. Example: "12" gives true; "", null, "abc" and "2147483647" give false.
        /// </summary>
        private bool IsInt(string value)
        {
            int result;
            if (!string.IsNullOrEmpty(value))
            {
                if (int.TryParse(value, out result))
                {
                    if (result == int.MinValue || result == int.MaxValue)
                        return false;
                    return true;
                }
                else
                    return false;
            }
            return false;
        }
        public int PageSize
        {
            get { return _PageSize; }
            set
            {
                // Zero and negative sizes are stored as 0, which makes Render write nothing.
                if (value > 0)
                {
                    _PageSize = value;
                }
                else
                    _PageSize = 0;
            }
        }
        /// <summary>
        /// 查看当前页索引
        /// </summary>
        private void CheckCurrentPageIndex()
        {
            // Example: page 5 with PageCount 3 is reset to page 1 instead of being clamped to 3.
            // When PageCount is 0 any positive index passes this test.
            if (CurrentPageIndex > PageCount)
                _CurrentPageIndex = 1;
        }
        /// <summary>
        /// 总个数
        /// </summary>
        public int TotalRecord
        {
            get { return _TotalRecord; }
            set
            {
                // Negative totals are stored as 0; Render writes nothing for an empty total.
                if (value > 0)
                {
                    _TotalRecord = value;
                }
                else
                    _TotalRecord = 0;
            }
        }
        public int CurrentPageIndex
        {
            get
            {
                // With no index set, the value comes from the hidden "hd"+UniqueID field that
                // RenderPager wrote on the previous response. When that field is absent the getter
                // returns 1 without storing it, so a later request lookup can still happen. A
                // non-numeric posted value makes int.Parse throw.
                if (_CurrentPageIndex == -1)
                {
                    if (HttpContext.Current.Request["hd" + UniqueID] == null)
                        return 1;
                    _CurrentPageIndex = int.Parse(HttpContext.Current.Request["hd" + UniqueID]);
                }
                return _CurrentPageIndex;
            }
            set
            {
                // Values of 0 or below are ignored and the previous index stays. There is no upper
                // bound here; Render's CheckCurrentPageIndex handles an index past the last page.
                if (value > 0)
                {
                    _CurrentPageIndex = value;
                }
            }
        }
        private int PageCount
        {
            // Ceiling division. Example: 25 records at size 10 gives (25+9)/10 = 3 pages; 0
            // records gives 0. Render returns early when PageSize is 0, before RenderPager reaches
            // this property.
            get { return (TotalRecord + PageSize - 1) / PageSize; }
        }
        #region 属性
        /// <summary>
        /// 首页
        /// </summary>
        public string First
        {
            get { return _First; }
            set
            {
                _First = value;
            }
        }
        /// <summary>
        /// 尾页
        /// </summary>
        public string Last
        {
            get { return _Last; }
            set
            {
                _Last = value;
            }
        }
        /// <summary>
        /// 上一页
        /// </summary>
        public string Pre
        {
            get { return _Pre; }
            set
            {
                _Pre = value;
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        public string Next
        {
            get { return _Next; }
            set { _Next = value; }
        }
        public override bool EnableViewState
        {
            get
            {
                return _EnableViewState;
            }
            set
            {
                _EnableViewState = value;
            }
        }
        /// <summary>
        /// 是否显示跳转框
        /// </summary>
        public bool ShowGo
        {
            get
            {
                return _ShowGo;
            }
            set
            {
                _ShowGo = value;
            }
        }
        /// <summary>
        /// Skin,样式的
        /// </summary>
        public virtual bool EnableTheming
        {
            get
            {
                return _EnableTheming;
            }
            set
            {
                _EnableTheming = value;
            }
        }
        /// <summary>
        /// 文本框样式
        /// </summary>
        public string InputCss { get => _InputCss; set => _InputCss = value; }
        public bool Cancel
        {
            get
            {
                return _Cancel;
            }
            set
            {
                _Cancel = value;
            }
        }
        /// <summary>
        /// 页
        /// </summary>
        public string ButtonText
        {
            get
            {
                return _ButtonText;
            }
            set
            {
                _ButtonText = value;
            }
        }
        /// <summary>
        /// 按钮样式
        /// </summary>
        public string ButtonCss { get => _ButtonCss; set => _ButtonCss = value; }

        /// <summary>
        /// 分页信息
        /// </summary>
        public bool ShowInfo
        {
            get { return _ShowInfo; }
            set
            {
                _ShowInfo = value;
            }
        }
        /// <summary>
        /// 0值表示第一个参数的,1值表示第二个参数的
        /// </summary>
        public string CustomInfo
        {
            get
            {
                return _CustomInfo;
            }
            set
            {
                _CustomInfo = value;
            }
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// Maps the numeric codes used by renderButton to caption text: 1 First, 2 Last, 3 Pre, and
        /// any other value Next.
        /// </summary>
        private string this[int index]
        {
            get
            {
                if (index == 1)
                    return this.First;
                if (index == 2)
                    return this.Last;
                if (index == 3)
                    return this.Pre;
                return this.Next;
            }
        }
        #endregion
        //分页样式显示类型
        //0 =》中间样式：······；1 =》数字样式：1 2 3 4 5 6 7 8
        public int ShowStyle
        {
            get { return _ShowStyle; }
            set
            {
                _ShowStyle = value;
            }
        }
        //简短型描述符号
        public string ShortDes
        {
            get
            {
                return _ShortDes;
            }
            set
            {
                _ShortDes = value;
            }
        }
        public int StartRecordIndex
        {
            get
            {
                // Zero-based offset of the first record on the current page. Example: page 3 with
                // PageSize 10 gives (3-1)*10 = 20. It is 0 when there are no records.
                if (!(this.CurrentPageIndex <= 0 || this.TotalRecord <= 0))
                {
                    return ((this.CurrentPageIndex - 1) * this.PageSize);
                }
                return 0;
            }
        }
        //bs处理
        #region 重写
        protected override void Render(HtmlTextWriter writer)
        {
            // With no page size or no records, nothing at all is written, not even the hidden
            // fields. The next postback therefore finds no stored page or window.
            if (PageSize == 0 || TotalRecord == 0)
                return;
            // Must run before RenderPager so that the buttons, window and hidden fields use an
            // index within PageCount.
            CheckCurrentPageIndex();
            StringBuilder htmlResult = new StringBuilder();
            // In the designer a fixed sample list is written directly, and htmlResult stays empty.
            if (!DesignMode)
                RenderPager(htmlResult);
            else
                writer.Write("<ul class=\"pages\"><li onclick=\"__doPostBack('dataPager','1')\" class=\"page-number\">first</li><li onclick=\"__doPostBack('dataPager','20')\" class=\"page-number\">pre</li><li onclick=\"__doPostBack('dataPager','17')\" class=\"page-number\">17</li><li onclick=\"__doPostBack('dataPager','18')\" class=\"page-number\">18</li><li onclick=\"__doPostBack('dataPager','19')\" class=\"page-number\">19</li><li onclick=\"__doPostBack('dataPager','20')\" class=\"page-number\">20</li><li class=\"page-number pgCurrent\">21</li><li onclick=\"__doPostBack('dataPager','22')\" class=\"page-number\">22</li><li onclick=\"__doPostBack('dataPager','23')\" class=\"page-number\">23</li><li onclick=\"__doPostBack('dataPager','24')\" class=\"page-number\">24</li><li onclick=\"__doPostBack('dataPager','25')\" class=\"page-number\">25</li><li onclick=\"__doPostBack('dataPager','22')\" class=\"page-number\">next</li><li onclick=\"__doPostBack('dataPager','1222')\" class=\"page-number\">last</li></ul>");
            writer.Write(htmlResult.ToString());
        }

        public void GoToPage(int goToPage)
        {
            // Writes the field directly, so unlike the setter it does not drop values of 0 or
            // below; the event is raised afterwards so handlers see the new page.
            _CurrentPageIndex = goToPage;
            OnPagingChanged();
        }
        #endregion
        #region IPostBackEventHandler 成员
        public void RaisePostBackEvent(string eventArgument)
        {
            // Page items and the first/prev/next/last buttons post a page number. Any other
            // argument, such as the jump button's fixed argument, falls through to reading the
            // "_input" text box from the request.
            if (IsInt(eventArgument))
            {
                CurrentPageIndex = int.Parse(eventArgument);
            }
            else
            {
                if (IsInt(HttpContext.Current.Request[UniqueID + "_input"]))
                {
                    // A typed page is taken only if it is an integer no greater than PageCount;
                    // values of 0 or below are still dropped by the setter.
                    if (int.Parse(HttpContext.Current.Request[UniqueID + "_input"]) <= PageCount)
                        CurrentPageIndex = int.Parse(HttpContext.Current.Request[UniqueID + "_input"]);
                }
            }
            // Raised on every postback, whether or not the page actually changed.
            OnPagingChanged();
        }
        #endregion
        private void OnPagingChanged()
        {
            // Cancel suppresses the event without undoing the page change; handlers receive null
            // instead of EventArgs.
            if (PagingChanged != null && !Cancel)
                PagingChanged(this, null);
        }
        //bs处理
        private void RenderPager(StringBuilder htmlResult)
        {
            // Output order is: first and prev buttons, an optional leading 1 and ellipsis, the
            // page window, an optional trailing ellipsis and last page, next and last buttons, the
            // jump box, the info text, then hidden fields. centercount 9 is the window width.
            htmlResult.Append("<ul class=\"pages\">");
            this.renderButton(1, htmlResult);
            this.renderButton(3, htmlResult);
            int startPoint = 1;
            int endPoint = 9;
            int centercount = 9;
            this.GetStartAndEndPoint(ref startPoint, ref endPoint, centercount);
            if (this.ShowStyle == 0)
            {
                // When the window starts at page 3 or later, this adds a link to page 1 and an
                // ellipsis that jumps to the page just before the window.
                if (startPoint >= 3 && PageCount > 1)
                {
                    // Example: window 10..18 emits "1" and a ShortDes item that posts 9, the page
                    // just before the window.
                    htmlResult.Append("<li class=\"page-number\" onclick=\"" + this.Page.ClientScript.GetPostBackEventReference(this, "1", false) + "\">1</li>");
                    htmlResult.Append("<li class=\"page-number\" onclick=\"" + this.Page.ClientScript.GetPostBackEventReference(this, (startPoint - 1).ToString(), false) + "\">" + ShortDes + "</li>");
                }
                else if (startPoint == 2 && PageCount > 1)
                {
                    // A window starting at 2 has no gap to hide, so only the link to page 1 is
                    // added.
                    htmlResult.Append("<li class=\"page-number\" onclick=\"" + this.Page.ClientScript.GetPostBackEventReference(this, "1", false) + "\">1</li>");
                }

            }
            for (int i = startPoint; i <= endPoint; i++)
            {
                // The current page gets the pgCurrent class and no onclick, so clicking it posts
                // nothing.
                if (i == CurrentPageIndex)
                {
                    htmlResult.Append("<li class=\"page-number pgCurrent\">" + i + "</li>");
                    continue;
                }
                htmlResult.Append("<li class=\"page-number\" onclick=\"" + this.Page.ClientScript.GetPostBackEventReference(this, i.ToString(), false) + "\">" + i + "</li>");
            }
            if (this.ShowStyle == 0)
            {
                // Example: window 1..9 with 20 pages emits a ShortDes item posting 10 and a "20"
                // link. With exactly 10 pages, only "10" is added; with 9 or fewer, nothing.
                if (endPoint + 2 <= PageCount)
                {
                    htmlResult.Append("<li class=\"page-number\" onclick=\"" + this.Page.ClientScript.GetPostBackEventReference(this, (endPoint + 1).ToString(), false) + "\">" + ShortDes + "</li>");
                    htmlResult.Append("<li class=\"page-number\" onclick=\"" + this.Page.ClientScript.GetPostBackEventReference(this, PageCount.ToString(), false) + "\">" + PageCount + "</li>");
                }
                else if (endPoint + 1 == PageCount)
                {
                    htmlResult.Append("<li class=\"page-number\" onclick=\"" + this.Page.ClientScript.GetPostBackEventReference(this, PageCount.ToString(), false) + "\">" + PageCount + "</li>");
                }

            }
            this.renderButton(4, htmlResult);
            this.renderButton(2, htmlResult);
            if (this.ShowGo)
            {
                // Without InputCss or ButtonCss an inline width is used instead of a class. The
                // field name UniqueID+"_input" is the key RaisePostBackEvent reads back.
                htmlResult.Append("<li><input  type=\"text\" " + (string.IsNullOrEmpty(InputCss) ? "style=\"width:40px;\"" : "class=\"" + InputCss + "\"") + " value=\"" + this.CurrentPageIndex + "\" name=\"" + this.UniqueID + "_input\" maxlength=\"10\"/></li>");
                htmlResult.Append("<li><input  type=\"button\" " + (string.IsNullOrEmpty(ButtonCss) ? "style=\"width:40px;\"" : "class=\"" + ButtonCss + "\"") + " value=\"" + ButtonText + "\" onclick=\"" + this.Page.ClientScript.GetPostBackEventReference(this, "d4fsfddf44ewd445fsdf", false) + "\"/></li>");
            }

            if (ShowInfo)
                htmlResult.Append("<li><span style=\"margin:0;margin-top:3px;display: block;\">" + string.Format(this.CustomInfo, PageCount, CurrentPageIndex) + "</span></li>");
            htmlResult.Append("</ul>");
            // This field feeds the CurrentPageIndex getter on the next request.
            htmlResult.Append("<input name=\"hd" + UniqueID + "\" type=\"hidden\" value=\"" + CurrentPageIndex + "\" />");
            if (this.ShowStyle == 0)
            {
                // The window bounds are saved so GetStartAndEndPoint can keep or slide the same
                // window after the next click.
                htmlResult.Append("<input name=\"hd" + UniqueID + "_start\" type=\"hidden\" value=\"" + startPoint + "\" />");
                htmlResult.Append("<input name=\"hd" + UniqueID + "_end\" type=\"hidden\" value=\"" + endPoint + "\" />");
            }
        }
        private void GetStartAndEndPoint(ref int startPoint, ref int endPoint, int centercount)
        {
            // sp and ep keep the previous request's window, or stay 0 on a first request or
            // outside style 0; the widening step at the end compares against them.
            int sp = 0;//假如不刷新的情况下，startpoint的数值
            int ep = 0;//假如不刷新的情况下，endpoint的数值
            if (this.ShowStyle == 0)
            {
                if (!string.IsNullOrEmpty(HttpContext.Current.Request["hd" + UniqueID + "_start"]))
                {
                    startPoint = sp = int.Parse(HttpContext.Current.Request["hd" + UniqueID + "_start"]);
                    // The "_end" field is parsed only when "_start" is present; a missing "_end"
                    // then makes int.Parse throw.
                    endPoint = ep = int.Parse(HttpContext.Current.Request["hd" + UniqueID + "_end"]);
                    if (endPoint > PageCount)
                    {
                        endPoint = ep = PageCount;
                    }
                }
                if (endPoint > PageCount)
                    endPoint = PageCount;
                // Current page lies within one window width before the window, so the window moves
                // back to end just before it. Example: window 19..27 and page 15 gives end 18,
                // start 10, so 10..18. Window 10..18 and page 7 gives end 9, start 1, so 1..9.
                if (CurrentPageIndex < startPoint && CurrentPageIndex >= startPoint - centercount && PageCount > 1)
                {
                    endPoint = startPoint - 1; //留两个位置给······
                    if (endPoint - centercount - 1 < 0)
                        startPoint = 1;
                    else
                        startPoint = endPoint - centercount + 1;
                    if (startPoint + centercount - 1 > PageCount)
                        endPoint = PageCount;
                    else
                        endPoint = startPoint + centercount - 1;

                }
                else if ((CurrentPageIndex < startPoint - centercount || CurrentPageIndex > endPoint + centercount && CurrentPageIndex <= PageCount) && PageCount > 1)
                {
                    if (CurrentPageIndex > (centercount - 1) / 2)
                    {
                        startPoint = CurrentPageIndex - (centercount - 1) / 2;
                        endPoint = CurrentPageIndex + (centercount - 1) / 2;
                    }
                    else
                    {
                        startPoint = 1;
                        endPoint = centercount;
                    }
                    if (endPoint > PageCount)
                    {
                        startPoint = PageCount - centercount + 1;
                        endPoint = PageCount;
                    }
                    if (startPoint < 1)
                    {
                        startPoint = 1;
                    }
                }
                else if (CurrentPageIndex > endPoint && CurrentPageIndex <= endPoint + centercount && CurrentPageIndex <= PageCount)
                {
                    startPoint = endPoint + 1; //留两个位置给······
                    if (startPoint + centercount - 1 > PageCount)
                        endPoint = PageCount;
                    else
                        endPoint = startPoint + centercount - 1;
                }
            }
            #region 无参数的
            else
            {
                // Style other than 0 always centres on the current page, from the 1..9 default.
                // Example: page 7 gives 3..11; near the end it is pinned to
                // PageCount-8..PageCount, then start is clamped to at least 1.
                if (CurrentPageIndex > (centercount - 1) / 2)
                {
                    startPoint = CurrentPageIndex - (centercount - 1) / 2;
                    endPoint = CurrentPageIndex + (centercount - 1) / 2;
                }
                if (endPoint > PageCount)
                {
                    startPoint = PageCount - centercount + 1;
                    endPoint = PageCount;
                }
                if (startPoint < 1)
                {
                    startPoint = 1;
                }
            }
            #endregion
            // Widens a window narrower than nine pages. The direction depends on whether the
            // current page lies nearer the old start or the old end. Example: old window 19..27,
            // 22 pages, page 21: the end is clamped to 22, 21-19 is not below 27-21, so the end
            // becomes 27, is cut to 22, and the start is 14, giving 14..22.
            if ((endPoint - startPoint < centercount - 1) && PageCount > 1)
            {
                // On a first request sp and ep are 0, so for any positive page this test is false
                // and the else branch runs.
                if (CurrentPageIndex < sp || (CurrentPageIndex - sp) < (ep - CurrentPageIndex))
                {
                    startPoint = endPoint - centercount + 1;
                    if (startPoint < 1)
                        startPoint = 1;
                    endPoint = startPoint + centercount - 1;
                    if (endPoint > PageCount)
                        endPoint = PageCount;
                }
                else
                {
                    endPoint = startPoint + centercount - 1;
                    if (endPoint > PageCount)
                        endPoint = PageCount;
                    startPoint = endPoint - centercount + 1;
                    if (startPoint < 1)
                        startPoint = 1;
                }
            }
        }
        private void renderButton(int buttonLabel, StringBuilder htmlResult)
        {
            // A button whose caption is empty or null is left out entirely.
            if (string.IsNullOrEmpty(this[buttonLabel]))
                return;
            int btnIndex = 1;
            switch (buttonLabel)
            {
                case 1:
                    btnIndex = 1;
                    break;
                case 3:
                    // Targets are computed here, before the checks below decide whether the button
                    // can be clicked; a disabled button never uses them.
                    btnIndex = CurrentPageIndex - 1;
                    break;
                case 4:
                    btnIndex = CurrentPageIndex + 1;
                    break;
                case 2:
                    btnIndex = PageCount;
                    break;
                default:
                    break;
            }
            if (buttonLabel == 1 || buttonLabel == 3)
            {
                // First and prev are shown as plain pgEmpty items, with no postback, while on page
                // 1 or below.
                if (CurrentPageIndex <= 1)
                    htmlResult.Append("<li class=\"pgEmpty\">" + this[buttonLabel] + "</li>");
                else
                    htmlResult.Append("<li class=\"page-number\" onclick=\"" + this.Page.ClientScript.GetPostBackEventReference(this, btnIndex.ToString(), false) + "\">" + this[buttonLabel] + "</li>");
            }
            else
            {
                // Next and last are disabled on the last page, and also whenever the index is past
                // PageCount.
                if (CurrentPageIndex >= PageCount)
                    htmlResult.Append("<li class=\" pgEmpty\">" + this[buttonLabel] + "</li>");
                else
                    htmlResult.Append("<li class=\"page-number\"  onclick=\"" + this.Page.ClientScript.GetPostBackEventReference(this, btnIndex.ToString(), false) + "\">" + this[buttonLabel] + "</li>");
            }
        }

    }
}
