/*
 * Checks the DataPager's first view, paging through its number, ellipsis, first, pre, next and
 * last items, and fallback from posted garbage. Each postback resends the previous page's inputs,
 * so the hidden hdDataPager1 fields carry the current page and window between requests.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The first view, changing page through the pager's items, and posted garbage.</summary>
    public class PagingTests : IClassFixture<Site>
    {
        private readonly Site site;

        public PagingTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void FirstViewShowsPageOneAndThePager()
        {
            Page page = site.Get();
            // Exactly ten first-column cells on page one, numbered 00 to 09.
            Assert.Equal(10, Regex.Matches(page.Html, "<td>第一列").Count);
            for (int row = 0; row < 10; row++)
                Assert.Contains("<td>第一列0" + row + "</td><td>第二列0" + row + "</td><td>第三列0" + row + "</td><td>第四列0" + row + "</td>", page.Html);
            // On page one, first and pre are drawn pgEmpty, shown in parentheses, and the window
            // runs 1 to 9 with page 1 bracketed.
            Assert.Equal("(first) (pre) " + Page.Numbers(1, 9, 1) + " ··· " + page.PageCount + " next last", page.Pager);
            // The trailing ellipsis jumps to page 10, one past the window's end.
            Assert.Equal("10", page.Argument("···"));
            Assert.Equal(page.PageCount.ToString(), page.Argument(page.PageCount.ToString()));
            Assert.Contains("<input  type=\"text\" style=\"width:40px;\" value=\"1\" name=\"DataPager1_input\" maxlength=\"10\"/>", page.Html);
            Assert.Contains("value=\"页\" onclick=\"__doPostBack('DataPager1',", page.Html);
            Assert.Contains("总共" + page.PageCount + "页,当前是第1页", page.Html);
            // The hidden fields hold the current page, window start and window end.
            Assert.Equal(("1", "1", "9"), (page.Field("hdDataPager1"), page.Field("hdDataPager1_start"), page.Field("hdDataPager1_end")));
        }

        [Fact]
        public void PagerItemsChangeThePage()
        {
            Page first = site.Get();
            Page ten = site.PostBack(first, first.Argument("···"));
            Page twelve = site.PostBack(ten, ten.Argument("12"));
            // Two binds since the first view (ten, then twelve), each dropping ten records, so the
            // total falls by twenty.
            Assert.Equal(first.Total - 20, twelve.Total);
            // Page 12 shows rows 110 to 119.
            Assert.Contains("<td>第一列110</td>", twelve.Html);
            Assert.Contains("<td>第四列119</td>", twelve.Html);
            // Away from page one, page 1 and an ellipsis come before the window 10 to 18, and
            // first and pre are no longer empty.
            Assert.Equal("first pre 1 ··· " + Page.Numbers(10, 18, 12) + " ··· " + twelve.PageCount + " next last", twelve.Pager);
            Assert.Equal(("12", "10", "18"), (twelve.Field("hdDataPager1"), twelve.Field("hdDataPager1_start"), twelve.Field("hdDataPager1_end")));

            Page next = site.PostBack(twelve, twelve.Argument("next"));
            Assert.Contains("<td>第一列120</td>", next.Html);
            // Page 13 stays inside 10 to 18, so the window does not move.
            Assert.Contains("1 ··· " + Page.Numbers(10, 18, 13) + " ···", next.Pager);

            Page pre = site.PostBack(next, next.Argument("pre"));
            Assert.Contains("<td>第一列110</td>", pre.Html);
            Assert.Contains("1 ··· " + Page.Numbers(10, 18, 12) + " ···", pre.Pager);

            Page back = site.PostBack(pre, pre.Argument("first"));
            Assert.Contains("<td>第一列00</td>", back.Html);
            Assert.StartsWith("(first) (pre) " + Page.Numbers(1, 9, 1) + " ···", back.Pager);

            // Each bind drops a page, so the last page that was drawn is past the last one now and
            // the pager falls back to page 1.
            Page last = site.PostBack(back, back.Argument("last"));
            Assert.Equal(back.PageCount - 1, last.PageCount);
            Assert.StartsWith("(first) (pre) [1] 2", last.Pager);
            Assert.Equal("1", last.Field("hdDataPager1"));
        }

        [Fact]
        public void PostedGarbageFallsBackToTheDefaults()
        {
            Page first = site.Get();
            // Non-numeric window bounds give way to the default window 1 to 9, here around page 5.
            Page garbage = site.PostBack(first, "5", ("hdDataPager1_start", "x"), ("hdDataPager1_end", "9z"));
            Assert.StartsWith("first pre " + Page.Numbers(1, 9, 5) + " ···", garbage.Pager);

            // An unparsable hdDataPager1 with an empty go box under the "go" argument ends on page
            // one.
            Page page = site.PostBack(garbage, "go", ("hdDataPager1", "abc"), ("DataPager1_input", ""));
            Assert.Contains("<td>第一列00</td>", page.Html);
            Assert.StartsWith("(first) (pre) [1] 2", page.Pager);
        }
    }
}
