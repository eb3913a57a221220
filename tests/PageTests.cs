/*
 * Drives the running site over HTTP through Site: each test fetches a page, sometimes posts it
 * back with a control's generated name, and checks the returned HTML with substring or regex
 * assertions. All tests share one database, so lists that other tests can change are checked with
 * Superset, and only the fixed sample rows are asserted exactly. Update and delete touch rows 6
 * and 7, while the two tests on row 8 never save it.
 */
using System.Text.RegularExpressions;

namespace WebApplication4.Tests
{
    public class DefaultTests
    {
        [Fact]
        public void ListsNamesAndFiltersThemWhenTheTextChanges()
        {
            // The sample rows; the EditPage tests may change the others meanwhile.
            HashSet<string> sample = new HashSet<string> { "Beijing", "Shanghai", "Guangzhou", "Shenzhen", "客户端传递的文本" };
            string page = Site.Get("Default.aspx");
            Assert.Superset(sample, Options(page));

            // Posting TextBox1 as __EVENTTARGET imitates its text-changed postback; "sh" must give
            // exactly Shanghai and Shenzhen, so no other row's name may contain "sh".
            string filtered = Site.PostBack("Default.aspx", page, "__EVENTTARGET", "TextBox1", "TextBox1", "sh");
            Assert.Equal(new HashSet<string> { "Shanghai", "Shenzhen" }, Options(filtered));

            // An empty filter brings back the whole list.
            string cleared = Site.PostBack("Default.aspx", filtered, "__EVENTTARGET", "TextBox1", "TextBox1", "");
            Assert.Superset(sample, Options(cleared));
        }

        private static HashSet<string> Options(string page)
        {
            // Takes each option's value attribute; the set drops duplicates and ignores order.
            return Regex.Matches(page, "<option value=\"([^\"]*)\"").Select(m => m.Groups[1].Value).ToHashSet();
        }
    }

    public class EditPageTests
    {
        [Fact]
        public void ListsEveryRow()
        {
            string page = Site.Get("EditPage.aspx");
            Assert.Contains("1 Beijing", page);
            Assert.Contains("5 客户端传递的文本", page);
            // txtName only appears inside an edit panel, so its absence means no row is being
            // edited.
            Assert.DoesNotContain("txtName", page);
        }

        [Fact]
        public void EditShowsThatRowInItsEditPanel()
        {
            string edited = Edit("8 Row to edit");
            // Row 8's id is rendered in a span followed by a text box holding its name, replacing
            // the plain "8 Row to edit" line.
            Assert.Matches(">8</span>\\s*<input type=\"text\" value=\"Row to edit\"", edited);
            Assert.DoesNotContain("8 Row to edit", edited);
            Assert.Contains("1 Beijing", edited);
        }

        [Fact]
        public void UpdateSavesTheNewName()
        {
            string edited = Edit("6 Row to update");
            // The text box and Update button are the first controls with those name endings after
            // ">6<", which is row 6's edit panel.
            string updated = Site.PostBack("EditPage.aspx", edited, Site.NameAfter(edited, ">6<", "txtName"), "Row updated",
                Site.NameAfter(edited, ">6<", "btnUpdate"), "Update");
            Assert.DoesNotContain("txtName", updated);
            // A fresh GET shows the new name was saved, not just echoed back.
            Assert.Contains("6 Row updated", Site.Get("EditPage.aspx"));
        }

        [Fact]
        public void CancelShowsTheListUnchanged()
        {
            string edited = Edit("8 Row to edit");
            string cancelled = Site.PostBack("EditPage.aspx", edited, Site.NameAfter(edited, ">8<", "txtName"), "Not saved",
                Site.NameAfter(edited, ">8<", "btnCancel"), "Cancel");
            // The typed text is discarded and the row keeps its old name.
            Assert.Contains("8 Row to edit", cancelled);
            Assert.DoesNotContain("txtName", cancelled);
        }

        [Fact]
        public void DeleteRemovesTheRow()
        {
            string page = Site.Get("EditPage.aspx");
            // Clicks the first Delete button after row 7's text.
            string deleted = Site.PostBack("EditPage.aspx", page, Site.NameAfter(page, "7 Row to delete", "btnDelete"), "Delete");
            Assert.DoesNotContain("Row to delete", deleted);
            Assert.Contains("1 Beijing", deleted);
        }

        private static string Edit(string row)
        {
            string page = Site.Get("EditPage.aspx");
            // Returns the page after clicking the Edit button that follows the given row text.
            return Site.PostBack("EditPage.aspx", page, Site.NameAfter(page, row, "btnEdit"), "Edit");
        }
    }

    public class PageDemoTests
    {
        [Fact]
        public void ShowsTheTwoRowsOfThePageAndTheBar()
        {
            string page = Site.Get("PageDemo.aspx?Page=2");
            Assert.Matches("<div>3 Guangzhou</div>\\s*<div>4 Shenzhen</div>", page);
            Assert.DoesNotContain("2 Shanghai", page);
            // First and previous lead to page 1, next to page 3 and last to page 4.
            Assert.Contains("<a href=\"/PageDemo.aspx?Page=1\">首页</a><a href=\"/PageDemo.aspx?Page=1\">上一页</a>"
                + "<a href=\"/PageDemo.aspx?Page=3\">下一页</a><a href=\"/PageDemo.aspx?Page=4\">末页</a>", page);
        }

        [Theory]
        [InlineData("abc")]
        [InlineData("0")]
        public void FallsBackToTheFirstPage(string pageNumber)
        {
            // Both a non-number and zero fall back to page 1.
            string page = Site.Get("PageDemo.aspx?Page=" + pageNumber);
            Assert.Matches("<div>1 Beijing</div>\\s*<div>2 Shanghai</div>", page);
            // On page 1 the first and previous links go nowhere.
            Assert.Contains("<a href=\"javascript:void(0)\">首页</a><a href=\"javascript:void(0)\">上一页</a>"
                + "<a href=\"/PageDemo.aspx?Page=2\">下一页</a>", page);
        }
    }

    public class ProcessTests
    {
        [Fact]
        public async Task AnswersTheMatchingNamesAsAnXmlTable()
        {
            HttpResponseMessage response = await Site.Client.GetAsync("Process.ashx");
            Assert.Equal("text/xml", response.Content.Headers.ContentType.MediaType);
            Assert.Equal("<table><tr><td>客户端传递的文本</td></tr></table>", await response.Content.ReadAsStringAsync());
        }
    }

    public class WebForm1Tests
    {
        [Fact]
        public void WiresBothScriptFunctions()
        {
            string page = Site.Get("WebForm1.aspx");
            // The parentheses are escaped because Assert.Matches takes a regex.
            Assert.Matches("id=\"TextBox1\" onchange=\"cityResult\\(\\);\"", page);
            Assert.Matches("id=\"DropDownList1\" onclick=\"getData\\(\\);\"", page);
            Assert.Contains("function cityResult()", page);
            Assert.Contains("xhr.open(\"GET\", \"Process.ashx\", true);", page);
            Assert.Contains("function getData()", page);
        }
    }
}
