/*
 * Renders a numbered paging bar as an HTML list for an ASP.NET page and raises PagingChanged when
 * the user picks a page. Render returns early when PageSize or TotalRecord is zero. Otherwise it
 * resets an out-of-range page, and RenderPager builds the markup with renderButton and
 * GetStartAndEndPoint. Each clickable item posts back an argument that RaisePostBackEvent parses,
 * or it reads the text box, then sets CurrentPageIndex and fires the event. Hidden fields named
 * from "hd" plus UniqueID carry the current page, and in ShowStyle 0 the visible window, into the
 * next request.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Rendavan
{
	/// <summary>
	/// 分页控件
	/// </summary>
	[ToolboxData("<{0}:DataPager runat=server PageSize=10 ></{0}:DataPager>"), DefaultEvent("PagingChanged")]
	public class DataPager : Control,IPostBackEventHandler,INamingContainer
	{
		/// <summary>
		/// OnPagingChanged raises this with null EventArgs, unless Cancel is set; handlers can read
		/// CurrentPageIndex or StartRecordIndex to load the new page.
		/// </summary>
		public event EventHandler PagingChanged;

		#region 属性
		#region 设计视图使用的

		private int _PageSize = 1;
		/// <summary>
		/// 每页显示记录条数。
		/// </summary>
		public int PageSize
		{
			get { return _PageSize; }
			// Zero or negative input is stored as 0, and Render then writes nothing.
			set
			{
				if (value > 0)
					_PageSize = value;
				else
					_PageSize = 0;
			}
		}

		/// <summary>
		/// -1 means no page was set in this request, so the getter falls back to the posted hidden
		/// field.
		/// </summary>
		private int _CurrentPageIndex = -1;

		private int _TotalRecord = 0;
		/// <summary>
		/// 总记录数
		/// </summary>
		public int TotalRecord
		{
			get { return _TotalRecord; }
			// Negative input clamps to 0; with 0 records Render writes nothing at all.
			set
			{
				if (value > 0)
					_TotalRecord = value;
				else
					_TotalRecord = 0;
			}
		}


		/// <summary>
		/// 当前页
		/// </summary>
		public int CurrentPageIndex
		{
			get
			{
				// Reads the hidden field that RenderPager wrote last time. A missing or
				// non-numeric value, or one below 1, yields page 1 without caching it, so later
				// reads consult the request again; a posted "7" is cached and returned.
				if (_CurrentPageIndex == -1)
				{
					string postedIndexText = HttpContext.Current.Request["hd" + UniqueID];
					int postedIndex;
					if (postedIndexText == null || !int.TryParse(postedIndexText, out postedIndex) || postedIndex < 1)
					{
						return 1;
					}
					else
					{
						_CurrentPageIndex = postedIndex;
					}
				}
				return _CurrentPageIndex;
			}
			set
			{
				// Zero or negative values are ignored and the earlier page stays.
				if (value > 0)
				{
					_CurrentPageIndex = value;

				}
			}
		}

		/// <summary>
		/// 总页数
		/// </summary>
		private int PageCount
		{
			get
			{
				// Ceiling division: 95 records at 10 per page give (95+9)/10 = 10 pages. The caller
				// must skip this when PageSize is 0, as Render does, or it divides by zero.
				return (TotalRecord + PageSize - 1) / PageSize;
			}
		}

		private string _First = "first";
		/// <summary>
		/// “首页”Label
		/// </summary>
		public string First
		{
			get { return _First; }
			set { _First = value; }
		}

		private string _Last = "last";
		/// <summary>
		/// “尾页”Label
		/// </summary>
		public string Last
		{
			get { return _Last; }
			set { _Last = value; }
		}

		private string _Pre = "pre";
		/// <summary>
		/// “前一页”Label
		/// </summary>
		public string Pre
		{
			get { return _Pre; }
			set { _Pre = value; }
		}

		private string _Next = "next";
		/// <summary>
		/// “后一页”Label
		/// </summary>
		public string Next
		{
			get { return _Next; }
			set { _Next = value; }
		}

		private bool _ShowGo = true;
		/// <summary>
		/// 是否启动跳转
		/// </summary>
		public bool ShowGo
		{
			get { return _ShowGo; }
			set { _ShowGo = value; }
		}


		/// <summary>
		/// Kept in a field of this class that starts false; the page number travels in hidden
		/// fields instead.
		/// </summary>
		private bool _EnableViewState;
		/// <summary>
		/// 是否启动viewstate
		/// </summary>
		public override bool EnableViewState
		{
			get { return _EnableViewState; }
			set { _EnableViewState = value; }
		}

		/// <summary>
		/// Hides the base member with a field of this class that starts false.
		/// </summary>
		private bool _EnableTheming;
		/// <summary>
		/// 是否设置皮肤
		/// </summary>
		public virtual bool EnableTheming
		{
			get { return  _EnableTheming; }
			set { _EnableTheming = value; }
		}

		/// <summary>
		/// “文本框”样式名
		/// </summary>
		public string InputCss { get; set; }

		/// <summary>
		/// When true, OnPagingChanged skips the event, but the page index has still been updated.
		/// </summary>
		private bool _Cancel;
		/// <summary>
		/// 取消分页触发
		/// </summary>
		public bool Cancel
		{
			get { return _Cancel; }
			set { _Cancel = value; }
		}


		private string _ButtonText = "页";
		/// <summary>
		/// 分页按钮Label
		/// </summary>
		public string ButtonText
		{
			get { return _ButtonText; } 
			set { _ButtonText = value; }
		}


		/// <summary>
		/// “按钮”样式名
		/// </summary>
		public string ButtonCss { get; set; }

		private bool _ShowInfo = true;
		/// <summary>
		/// 是否显示提示信息部分
		/// </summary>
		public bool ShowInfo
		{
			get { return _ShowInfo; }
			set { _ShowInfo = value; }
		}

		/// <summary>
		/// Formatted with PageCount as {0} and the current page as {1}; a placeholder above {1}
		/// makes string.Format throw FormatException.
		/// </summary>
		private string _CustomInfo = "总共{0}页,当前是第{1}页";
		/// <summary>
		/// 自定义提示信息,格式{0}为总页数,{1}为当前页数
		/// </summary>
		public string CustomInfo
		{
			get { return _CustomInfo; }
			set { _CustomInfo = value; }
		}

		/// <summary>
		/// 获取索引行行文字
		/// </summary>
		/// <param name="index">1为首页，2尾页，3前一页，4后一页</param>
		/// <returns>行文字</returns>
		private string this[int index]
		{
			// 1 maps to First, 2 to Last, 3 to Pre, and any other value to Next. renderButton uses
			// this for both the label text and the check that hides an empty label.
			get
			{
				if (index == 1)
					return First;
				else if (index == 2)
					return Last;
				else if (index == 3)
					return Pre;
                return Next;
			}

		}

		/// <summary>
		/// 0 keeps a sliding window that is remembered across postbacks and adds first-page,
		/// last-page and gap links. Any other value re-centres the window on the current page each
		/// time and adds no extras.
		/// </summary>
		private int _ShowStyle;
		/// <summary>
		/// 首尾页显示的分页样式，0为省略版，样式为如果没法判断具体索引，用省略号表示
		/// 1为正规数值分页，条数+1为实际分页数据
		/// </summary>
		public int ShowStyle
		{
			get { return _ShowStyle; }
			set { _ShowStyle = value; }
		}


		/// <summary>
		/// Text for the gap links that jump just past either end of the window.
		/// </summary>
		private string _ShortDes = "···";
		public string ShortDes
		{
			get { return _ShortDes; }
			set { _ShortDes = value; }
		}
		#endregion

		#endregion

		#region 方法
		/// <summary>
		/// 检测查询参数是否是数字
		/// </summary>
		/// <param name="value">查询参数</param>
		/// <returns>是数字返回True</returns>
		private bool IsInt(string value)
		{
            // Null or empty input is rejected before parsing.
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

			int i;
			if (int.TryParse(value, out i))
			{
				// The extreme int values are rejected too, so "12" passes while "abc" and
				// "2147483647" do not.
				if (i == int.MinValue || i == int.MaxValue)
				{
					return false;
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 检测当前索引是否超过了总页数pagecount，超过则重置成1
		/// </summary>
		private void CheckCurrentPageIndex()
		{
			// Writes the field directly, so a page beyond the last one, for example after
			// TotalRecord shrank, becomes page 1.
			if (this.CurrentPageIndex > this.PageCount)
			{
				_CurrentPageIndex = 1;
			}
		}
		#endregion

		#region 表示已过时
		/// <summary>
		/// 开始记录索引
		/// </summary>
		public int StartRecordIndex
		{
			get
			{
				// Gives the zero-based offset of the page's first record: page 3 at 10 per page
				// gives 20, and with no records it gives 0.
				if (this.CurrentPageIndex > 0 && TotalRecord>0)
				{
					return (this.CurrentPageIndex - 1) * PageSize;
				}
				else
				{
					return 0;
				}
			}
		}
		#endregion
		#region 绘制输出html
		protected override void Render(HtmlTextWriter writer)
		{
			if (PageSize == 0 || TotalRecord == 0)
				return;
			// Clamping happens before any markup is built, so the buttons, window, info text and
			// hidden field all see the same page.
			CheckCurrentPageIndex();
			StringBuilder htmlResult = new StringBuilder();
			if (!DesignMode)
			{
				RenderPager(htmlResult);
			}
			else
			{
				// In the designer a fixed sample bar is written, and htmlResult stays empty.
				writer.Write("<ul class=\"pages\"><li onclick=\"__doPostBack('dataPager','1')\" class=\"page-number\">first</li><li onclick=\"__doPostBack('dataPager','20')\" class=\"page-number\">pre</li><li onclick=\"__doPostBack('dataPager','17')\" class=\"page-number\">17</li><li onclick=\"__doPostBack('dataPager','18')\" class=\"page-number\">18</li><li onclick=\"__doPostBack('dataPager','19')\" class=\"page-number\">19</li><li onclick=\"__doPostBack('dataPager','20')\" class=\"page-number\">20</li><li class=\"page-number pgCurrent\">21</li><li onclick=\"__doPostBack('dataPager','22')\" class=\"page-number\">22</li><li onclick=\"__doPostBack('dataPager','23')\" class=\"page-number\">23</li><li onclick=\"__doPostBack('dataPager','24')\" class=\"page-number\">24</li><li onclick=\"__doPostBack('dataPager','25')\" class=\"page-number\">25</li><li onclick=\"__doPostBack('dataPager','22')\" class=\"page-number\">next</li><li onclick=\"__doPostBack('dataPager','1222')\" class=\"page-number\">last</li></ul>");
			}
			writer.Write(htmlResult.ToString());
		}
		#endregion

		#region 外部接口方法
		/// <summary>
		/// Stores the page as given, bypassing the setter's positive check. At render time a page
		/// above PageCount is reset to 1.
		/// </summary>
		public void GoToPage(int goToPage)
		{
			_CurrentPageIndex = goToPage;
			OnPagingChanged();
		}
		#endregion

		#region 实现IPostBackEventHandler成员
		public void RaisePostBackEvent(string eventArgument)
		{
			// Page links send a numeric argument. The Go button sends a non-numeric one, so
			// control falls to the text box, which is accepted only up to PageCount. The event
			// fires in either case, even when the page did not change.
			if (IsInt(eventArgument)) //点击小标签
				CurrentPageIndex = int.Parse(eventArgument);
			else if (IsInt(HttpContext.Current.Request[UniqueID + "_input"]) && int.Parse(HttpContext.Current.Request[UniqueID + "_input"]) <= PageCount) //点击输入框标签
				CurrentPageIndex = int.Parse(HttpContext.Current.Request[UniqueID + "_input"]);
			OnPagingChanged();
		}
		#endregion

		#region 事件触发
		private void OnPagingChanged()
		{
			if (PagingChanged != null && !Cancel)
			{
				PagingChanged(this, null);
			}
		}
		#endregion

		#region 输出分页
		private void RenderPager(StringBuilder htmlResult)
		{
			// Items are emitted in this order: first, previous, the numbered window with optional
			// gap links, next, last, then the Go box, the info text, and the hidden fields.
			htmlResult.Append("<ul class=\"pages\">");
			//输出首页
			renderButton(1, htmlResult);
			//输出上一
			renderButton(3, htmlResult);

			//输出页数
			int PageStart = 1;
			// 1..9 is only the starting guess; GetStartAndEndPoint rewrites both ends in place,
			// and centercount caps the window at nine links.
			int PageEnd = 9;

			//可见页数限制
			int centercount = 9;
			//得到起始
			GetStartAndEndPoint(ref PageStart, ref PageEnd, centercount);

            if (ShowStyle == 0)
            { 
                //输出前省略
                if (PageStart >= 3 && PageCount > 1)
                {
                    // If the window starts at 3 or later, page 1 is shown plus a gap link to the
                    // page just before the window. For a window of 10-18, "1" goes to 1 and the
                    // gap goes to 9.
                    htmlResult.Append("<li class=\"page-number\" onclick=\"" + Page.ClientScript.GetPostBackEventReference(this, "1", false) + "\">" + "1" + "</li>");//输出省略前页数索引
                    htmlResult.Append("<li class=\"page-number\" onclick=\"" + Page.ClientScript.GetPostBackEventReference(this, (PageStart - 1).ToString(), false) + "\">" + ShortDes + "</li>");
                }
                else if (PageStart==2 && PageCount>1)
                    htmlResult.Append("<li class=\"page-number\" onclick=\"" + Page.ClientScript.GetPostBackEventReference(this, "1", false) + "\">" + "1" + "</li>");//输出省略前页数索引
            }

			//输出页数
			for (int i = PageStart; i <= PageEnd; i++)
			{
				//是当前页
				if (i == CurrentPageIndex)
				{
					// The current page is rendered without a postback handler.
					htmlResult.Append("<li class=\"page-number pgCurrent\">" + i + "</li>");
				}
				else//不是当前页面
				{
					htmlResult.Append("<li class=\"page-number\" onclick=\""
						+ Page.ClientScript.GetPostBackEventReference(this, i.ToString(), false)
						+ "\">");
					htmlResult.Append(i + "</li>");//输出页数索引
				}
			}
			//输出后省略
            if (ShowStyle == 0)
            {
                // For a window of 1-9 with 20 pages, there is a gap link to 10 and a link to 20.
                // With 10 pages only the link to 10 appears, and with 9 pages nothing is added.
                if (PageEnd + 2 <= PageCount)
                {
                    htmlResult.Append("<li class=\"page-number\" onclick=\"" + Page.ClientScript.GetPostBackEventReference(this, (PageEnd + 1).ToString(), false) + "\">" + ShortDes + "</li>");
                    htmlResult.Append("<li class=\"page-number\" onclick=\""
                    + Page.ClientScript.GetPostBackEventReference(this, PageCount.ToString(), false)
                    + "\">");
                    htmlResult.Append(PageCount + "</li>");
                }
                else if (PageEnd + 1 == PageCount)
                {
                    htmlResult.Append("<li class=\"page-number\" onclick=\""
                    + Page.ClientScript.GetPostBackEventReference(this, PageCount.ToString(), false)
                    + "\">");
                    htmlResult.Append(PageCount + "</li>");
                }
            }
			//输出下一页
			renderButton(4, htmlResult);

			//输出尾页
			renderButton(2, htmlResult);

			//输出到XX页
			if (ShowGo)
			{
				// Named UniqueID plus "_input", which is what RaisePostBackEvent reads. It gets an
				// inline 40px width unless InputCss is set.
				htmlResult.Append("<li><input  type=\"text\" "
					 + (string.IsNullOrEmpty(InputCss) ? ("style=\"width:40px;\"") : ("class=\"" + InputCss + "\""))
					 + " value=\"" + CurrentPageIndex + "\" name=\"" + UniqueID + "_input\" maxlength=\"10\"/></li>");

				// The postback argument is deliberately non-numeric, so RaisePostBackEvent reads
				// the text box instead.
				htmlResult.Append("<li><input  type=\"button\" "
					+ (string.IsNullOrEmpty(ButtonCss) ? ("style=\"width:40px;\"") : ("class=\"" + ButtonCss + "\""))
					+ " value=\"" + ButtonText + "\" onclick=\"" + Page.ClientScript.GetPostBackEventReference(this, "d4fsfddf44ewd445fsdf", false) + "\"/></li>");
			}
			//是否显示信息面板
			if (ShowInfo)
			{
				htmlResult.Append("<li><span style=\"margin:0;margin-top:3px;display: block;\">" + string.Format(CustomInfo, PageCount, CurrentPageIndex) + "</span></li>");
			}
			htmlResult.Append("</ul>");//结束分页列表

			// On the next request the CurrentPageIndex getter reads this back when no page was
			// set.
			htmlResult.Append("<input name=\"hd" + UniqueID + "\" type=\"hidden\" value=\"" + CurrentPageIndex + "\" />");

            if (ShowStyle == 0)
            {
                // Keeps the window in place across postbacks. GetStartAndEndPoint reads these back.
                htmlResult.Append("<input name=\"hd" + UniqueID + "_start\" type=\"hidden\" value=\"" + PageStart + "\" />");
                htmlResult.Append("<input name=\"hd" + UniqueID + "_end\" type=\"hidden\" value=\"" + PageEnd + "\" />");
            }
		}

		/// <summary>
		/// Computes the window of at most centercount links. In ShowStyle 0 it starts from the
		/// posted window and shifts it only when the current page leaves it: a page just before
		/// moves the window back, a page just after moves it forward, and a page far away
		/// re-centres it. Other styles always centre. A window shorter than centercount is then
		/// widened.
		/// </summary>
		private void GetStartAndEndPoint(ref int startPoint, ref int endPoint, int centercount)
		{
			int currentstart = 0;
			int currentend = 0;

			if (ShowStyle == 0)
			{
				//得到原来的开始结束

				int postedStart;
				int postedEnd;
				// The posted window is used only if both ends parse, start is at least 1, end is
				// not below start, and it spans fewer than centercount pages. Otherwise the 1..9
				// guess is trimmed to PageCount.
				if (!string.IsNullOrEmpty(HttpContext.Current.Request["hd" + UniqueID + "_start"])
					&& int.TryParse(HttpContext.Current.Request["hd" + UniqueID + "_start"], out postedStart)
					&& int.TryParse(HttpContext.Current.Request["hd" + UniqueID + "_end"], out postedEnd)
					&& postedStart >= 1
					&& postedEnd >= postedStart
					&& postedEnd - postedStart < centercount)
				{
					startPoint = currentstart = postedStart;
					endPoint = currentend = postedEnd;
					//如果超过总页数，替换
					if (endPoint > PageCount)
					{
						currentend = endPoint = PageCount;
					}
				}
				else if (endPoint > PageCount)
				{
					endPoint = PageCount;
				}
				//如果当前页小于开始，替换
				if (CurrentPageIndex < startPoint && CurrentPageIndex >= startPoint - centercount && PageCount > 1)
				{
					endPoint = startPoint - 1;
					//减去centercount，就是以当前页为最后一个页，向前推，如果得到是0或者负数，就重置成首页，成为第一个的页数为1
					if (endPoint - centercount - 1 < 0)
					{
						startPoint = 1;
					}
					else
					{
						startPoint = endPoint - centercount + 1;
					}
					//看看是否超过总页数
					if (startPoint + centercount - 1 > PageCount)
					{
						endPoint = PageCount;
					}
					else
					{
						endPoint = startPoint + centercount - 1;
					}
				}
				else
				{
					//当前页索引比最小的页数(索引)还小或者比最大的索引还大
					if (
					(CurrentPageIndex < startPoint - centercount || CurrentPageIndex > endPoint + centercount && CurrentPageIndex <= PageCount)
						&& PageCount > 1
					   )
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
						//如果endPoint大于数量
            if (endPoint > PageCount)
            {
                startPoint = PageCount - centercount + 1;
                endPoint = PageCount;
            }
            if (startPoint < 1)
                startPoint = 1;
					}
					else if (CurrentPageIndex > endPoint && CurrentPageIndex <= endPoint + centercount && CurrentPageIndex <= PageCount)
					{
            startPoint = endPoint + 1;
            if (startPoint + centercount - 1 <= PageCount)
                endPoint = startPoint + centercount - 1;
            else
                endPoint = PageCount;
					}
				}
			}
			else
			{
				// Centres four pages either side: page 7 gives 3-11, and pages up to 4 keep 1..9.
				// With 10 pages, page 8 gives 4-12, which shifts to 2-10.
				if (CurrentPageIndex > (centercount - 1) / 2)
				{
						startPoint = CurrentPageIndex - (centercount - 1) / 2;
						endPoint = CurrentPageIndex + (centercount - 1) / 2;
				}
				//如果endPoint大于数量
				if (endPoint > PageCount)
				{
					startPoint = PageCount - centercount +1;
					endPoint = PageCount;
				}
				//如果startPoint小于第一页
				if (startPoint < 1)
				{
					startPoint = 1;
				}
			}
			//把点集中
			if (endPoint - startPoint < centercount - 1 && PageCount > 1)
			{
				if (CurrentPageIndex < currentstart || CurrentPageIndex - currentstart < currentend - CurrentPageIndex)
				{
					startPoint = endPoint - centercount + 1;
					if (startPoint < 1)
					{
						startPoint = 1;
					}
					endPoint = startPoint + centercount - 1;
					if (endPoint > PageCount)
					{
						endPoint = PageCount;
					}
				}
				else
				{
					endPoint = startPoint + centercount - 1;
					if (endPoint > PageCount)
					{
						endPoint = PageCount;
					}
					startPoint = endPoint - centercount + 1;
					if (startPoint < 1)
					{
						startPoint = 1;
					}
				}
			}
		}

		/// <summary>
		/// Maps the label code to a target page: first goes to 1, previous to current-1, next to
		/// current+1, and last to PageCount. A label whose text is empty is skipped entirely.
		/// </summary>
		private void renderButton(int buttonLabel, System.Text.StringBuilder htmlResult)
		{
			if (string.IsNullOrEmpty(this[buttonLabel]))
				return;
			int indexPage = 1;
			switch (buttonLabel)
			{
				case 1: indexPage = 1;
					break;
				case 3: indexPage = CurrentPageIndex - 1;
					break;
				case 4: indexPage = CurrentPageIndex + 1;
					break;
				case 2: indexPage = PageCount;
					break;
			}
			//首页或前一页
			if (buttonLabel == 1 || buttonLabel == 3)
			{
				// On page 1, first and previous are written as non-clickable pgEmpty items.
				if (CurrentPageIndex <= 1)
				{
					htmlResult.Append("<li class=\"pgEmpty\">" + this[buttonLabel] + "</li>");
					return;
				}
				htmlResult.Append("<li class=\"page-number\" onclick=\""
					+ Page.ClientScript.GetPostBackEventReference(this, indexPage.ToString(), false)
					+ "\">"
						);
				htmlResult.Append(this[buttonLabel] + "</li>");
			}
			else//尾页或下一页
			{
				// On the last page, next and last are likewise non-clickable.
				if (CurrentPageIndex >= PageCount)
				{
					htmlResult.Append("<li class=\" pgEmpty\">" + this[buttonLabel] + "</li>");
					return;
				}
				htmlResult.Append("<li class=\"page-number\" onclick=\""
				+ Page.ClientScript.GetPostBackEventReference(this, indexPage.ToString(), false)
				+ "\">"
					);
				htmlResult.Append(this[buttonLabel] + "</li>");
			}
		}
		#endregion
	}
}
