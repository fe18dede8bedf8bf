/*
 * Checks the go box: a number typed into DataPager1_input and posted with the 页 button's own
 * argument is shown, while an empty, non-numeric or too-large entry keeps the current page.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Jumping with the go box: a typed page and the 页 button.</summary>
    public class GoBoxTests : IClassFixture<Site>
    {
        private readonly Site site;

        public GoBoxTests(Site site)
        {
            this.site = site;
        }

        /// <summary>
        /// The argument is read from the button's onclick; with no match the result is an empty
        /// string.
        /// </summary>
        private static string GoArgument(Page page)
        {
            return Regex.Match(page.Html, "value=\"页\" onclick=\"__doPostBack\\('DataPager1','([^']*)'\\)\"").Groups[1].Value;
        }

        [Fact]
        public void ATypedPageIsReachedAndAnInvalidOneKeepsThePage()
        {
            Page first = site.Get();
            Page seven = site.PostBack(first, GoArgument(first), ("DataPager1_input", "7"));
            // Ten rows a page, so page 7 starts at row 60.
            Assert.Contains("<td>第一列60</td>", seven.Html);
            Assert.Contains("当前是第7页", seven.Html);

            foreach (string typed in new[] { "", "abc", (seven.PageCount + 1).ToString() })
            {
                Page kept = site.PostBack(seven, GoArgument(seven), ("DataPager1_input", typed));
                Assert.Contains("<td>第一列60</td>", kept.Html);
                Assert.Contains("当前是第7页", kept.Html);
            }
        }
    }
}
