/*
 * Checks that the page writes script copying the document's scroll offsets into the AutoPosition1
 * hidden fields, that the jQuery file it loads is served, and that posted offsets come back in
 * those fields, HTML-encoded.
 */
using System.Net;
using Xunit;

namespace Tests
{
    /// <summary>AutoPosition on the page: the scroll offsets survive a postback.</summary>
    public class AutoPositionTests : IClassFixture<Site>
    {
        private readonly Site site;

        public AutoPositionTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void ThePostedScrollPositionComesBack()
        {
            Page first = site.Get();
            Assert.Contains("$(\"#AutoPosition1_Top\").val($(document).scrollTop())", first.Html);
            Assert.Contains("<script type=\"text/javascript\" src=\"/javascript/jquery/jquery.min.js\"></script>", first.Html);
            Assert.Equal(HttpStatusCode.OK, site.Status("javascript/jquery/jquery.min.js"));

            // Any pager argument posts the whole form back; the offsets are sent as overriding
            // fields.
            Page page = site.PostBack(first, "2", ("AutoPosition1_Top", "250"), ("AutoPosition1_Left", "30"));
            Assert.Equal(("250", "30"), (page.Field("AutoPosition1_Top"), page.Field("AutoPosition1_Left")));

            // A quote in the posted value must come back as &quot;, so it cannot close the value
            // attribute.
            Page quoted = site.PostBack(page, "3", ("AutoPosition1_Top", "1\" onfocus=\"x"));
            Assert.Contains("name=\"AutoPosition1_Top\" value=\"1&quot; onfocus=&quot;x\"", quoted.Html);
        }
    }
}
