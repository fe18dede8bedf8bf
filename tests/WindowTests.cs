/*
 * Checks how the nine-page window moves: leaving it jumps a block, a far page recentres it, and a
 * window starting at 2 shows page 1 with no ellipsis before it.
 */
using Xunit;

namespace Tests
{
    /// <summary>The window of page numbers (ShowStyle 0), kept in the hidden _start/_end fields.</summary>
    public class WindowTests : IClassFixture<Site>
    {
        private readonly Site site;

        public WindowTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void LeavingTheWindowMovesItABlock()
        {
            // Page 10 is just past the window 1 to 9, so the window becomes 10 to 18 and the
            // leading ellipsis points to 9.
            Page ten = site.PostBack(site.Get(), "10");
            Assert.StartsWith("first pre 1 ··· " + Page.Numbers(10, 18, 10) + " ···", ten.Pager);
            Assert.Equal("9", ten.Argument("···"));

            Page nine = site.PostBack(ten, "9");
            Assert.StartsWith("first pre " + Page.Numbers(1, 9, 9) + " ···", nine.Pager);
            Assert.Equal(("1", "9"), (nine.Field("hdDataPager1_start"), nine.Field("hdDataPager1_end")));
        }

        [Fact]
        public void AFarPageRecentresTheWindow()
        {
            // Page 19 lies beyond the next block, so the window centres on it: 19 minus 4 to 19
            // plus 4.
            Page page = site.PostBack(site.Get(), "19");
            Assert.StartsWith("first pre 1 ··· " + Page.Numbers(15, 23, 19), page.Pager);
            Assert.Equal(("15", "23"), (page.Field("hdDataPager1_start"), page.Field("hdDataPager1_end")));
        }

        [Fact]
        public void AWindowFromTwoShowsPageOneWithoutEllipsis()
        {
            Page page = site.PostBack(site.Get(), "10", ("hdDataPager1_start", "11"), ("hdDataPager1_end", "19"));
            Assert.StartsWith("first pre 1 " + Page.Numbers(2, 10, 10) + " ···", page.Pager);
        }
    }
}
