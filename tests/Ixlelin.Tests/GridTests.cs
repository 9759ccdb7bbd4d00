/*
 * Tests the grid paging, row picking, quick lookup, Search and custom fields of the item screen.
 * Each test sends query strings through the PageTests helpers and inspects the returned HTML or
 * the database.
 */
using System.Text.RegularExpressions;
using System.Web;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Xunit;

namespace Ixlelin.Tests {
  public class GridTests : PageTests {
    public GridTests(PageFixture objFixture) : base(objFixture) {
    }

    private static int Rows(string cHtml) {
      // Only data rows carry a RETRIEVE:PICKUP onclick, so header rows are not counted.
      return Regex.Matches(cHtml, "<tr[^>]*onclick=\"ZZFire\\('RETRIEVE:PICKUP'").Count;
    }

    private static string Panels(string cValues) {
      // The panel state is URL-encoded so its own & and = stay inside the single ZZPanels
      // parameter.
      return "&ZZPanels=" + HttpUtility.UrlEncode(cValues);
    }

    [Fact]
    public void GridPagesTheParentItemsAndMarksTheShownOne() {
      AddItems(16);
      string strHtml = Page("ZZLiveBlock=DEMO");
      // Sixteen items showing fifteen rows means the first grid page holds fifteen.
      Assert.Equal(15, Rows(strHtml));
      Assert.Contains("<th>Item name</th>", strHtml);
      // The row of the shown item gets class pointer. Its pick options are the Base64 of
      // "VQT_DMI=" plus the key.
      Assert.Contains("<tr class=\"pointer\" onclick=\"ZZFire('RETRIEVE:PICKUP','VIEW','" + ZZGeneral.Base64Encoder("VQT_DMI=UID02802C000001") + "')\">", strHtml);
      Assert.Contains(">Next page</button>", strHtml);
      Assert.DoesNotContain(">Previous page</button>", strHtml);

      // Wxf_PAGE=1 shows the second page, which holds only Item 16, so Previous appears and Next
      // does not.
      strHtml = Fire("DEMO", "RETRIEVE:", "VIEW", "UID02802C000001", "&Wxf_PAGE=1");
      Assert.Equal(1, Rows(strHtml));
      Assert.Contains("<td>Item 16</td>", strHtml);
      Assert.Contains(">Previous page</button>", strHtml);
      Assert.DoesNotContain(">Next page</button>", strHtml);

      AddItems(2, "Q2", intFrom: 17);
      // With XVQT_NO=Q2 in the panel state, the grid lists only the two Q2 items and the form
      // shows the first of them, item 17.
      strHtml = Page("ZZLiveBlock=DEMO" + Panels("UID02802A|XVQT_NO=Q2"));
      Assert.Equal(2, Rows(strHtml));
      Assert.Equal("UID02802C000017", Field(strHtml, "Txt_VQTMITM_VQT_DMI"));
    }

    [Fact]
    public void PickLoadsTheRowIntoTheForm() {
      AddItems(3);
      // The options carry the Base64 key of item 3, which replaces the posted item 1 in the form.
      string strHtml = Fire("DEMO", "RETRIEVE:PICKUP", "VIEW", "UID02802C000001", "&ZZEventOpts=" + HttpUtility.UrlEncode(ZZGeneral.Base64Encoder("VQT_DMI=UID02802C000003")));
      Assert.Equal("Item 3", Field(strHtml, "Txt_VQTMITM_MITEM_NAME01"));
    }

    [Fact]
    public void LookupMatchesAnyColumnOrTheChosenOne() {
      AddItems(3);
      // Any-column lookup finds "Note 2" in MITEM_NAME02 of item 2 only. An empty lookup text
      // lists all three items.
      string strLookup = "&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&Txt_Quick_Lookup=Note+2";
      string strHtml = Fire("DEMO", "RETRIEVE:LOOKUP", "VIEW", "UID02802C000001", strLookup);
      Assert.Equal("UID02802C000002", Field(strHtml, "Txt_VQTMITM_VQT_DMI"));
      Assert.Equal(1, Rows(strHtml));
      Assert.Equal(3, Rows(Fire("DEMO", "RETRIEVE:LOOKUP", "VIEW", "UID02802C000001", "&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&Txt_Quick_Lookup=")));

      // With the setting off, the column list offers real columns. "Note 2" searched in the name
      // column matches nothing, so the shown item stays and the grid is empty.
      Host.Sql("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZLOOKUP_ANY_COLUMN'");
      Assert.Contains("<option value=\"VQTMITM.MITEM_NAME01\">Item name</option>", Page("ZZLiveBlock=DEMO"));
      strHtml = Fire("DEMO", "RETRIEVE:LOOKUP", "VIEW", "UID02802C000001", "&Txt_Quick_Field=VQTMITM.MITEM_NAME01&Txt_Quick_Lookup=Note+2");
      Assert.Equal("UID02802C000001", Field(strHtml, "Txt_VQTMITM_VQT_DMI"));
      Assert.Equal(0, Rows(strHtml));
      strHtml = Fire("DEMO", "RETRIEVE:LOOKUP", "VIEW", "UID02802C000001", "&Txt_Quick_Field=VQTMITM.MITEM_NAME02&Txt_Quick_Lookup=Note+3");
      Assert.Equal("UID02802C000003", Field(strHtml, "Txt_VQTMITM_VQT_DMI"));
      // The posted column is kept selected on the returned page.
      Assert.Contains("<option value=\"VQTMITM.MITEM_NAME02\" selected>", strHtml);
    }

    [Fact]
    public void ActiveTabFiltersByTheLastLookupAgain() {
      AddItems(3);
      // The panel state stores the last lookup text and column per screen. ACTIVETAB applies them
      // again even though no lookup fields were posted.
      string strHtml = Fire("DEMO", "RETRIEVE:ACTIVETAB", "VIEW", "UID02802C000003", Panels("UID02802C|lookup=Item 2&UID02802C|column=ZZLOOKUP_ANY_COLUMN"));
      Assert.Equal("Item 2", Field(strHtml, "Txt_Quick_Lookup"));
      Assert.Equal("UID02802C000003", Field(strHtml, "Txt_VQTMITM_VQT_DMI"));
      Assert.Equal(1, Rows(strHtml));
      Assert.Contains("<td>Item 2</td>", strHtml);

      // Without Txt_Quick_Field the stored column is "". Applied again, "Item 2" then leaves all
      // three rows listed.
      strHtml = Fire("DEMO", "RETRIEVE:LOOKUP", "VIEW", "UID02802C000001", "&Txt_Quick_Lookup=Item+2");
      Assert.Equal("", new VContexts(Field(strHtml, "ZZPanels"))["UID02802C|column"]);
      strHtml = Fire("DEMO", "RETRIEVE:ACTIVETAB", "VIEW", "UID02802C000002", Panels(Field(strHtml, "ZZPanels")));
      Assert.Equal("Item 2", Field(strHtml, "Txt_Quick_Lookup"));
      Assert.Equal(3, Rows(strHtml));
    }

    [Fact]
    public void SearchReturnsTheMatchingItemsWithTheirKeys() {
      AddItems(3);
      Page("ZZLiveBlock=DEMO");
      Assert.Equal("UID02802C000002 " + ZZGeneral.Base64Encoder("VQT_DMI=UID02802C000002"), Host.Search("ADMIN", 10, "VQTMITM.MITEM_NAME01", "Item 2", "", "x"));
      Assert.Equal(3, Host.Search("ADMIN", 10, "", "", "VQTMITM.MITEM_NAME02", "Note").Split(';').Length);
      Assert.Equal(2, Host.Search("ADMIN", 1, "", "", "", "").Split(';').Length);
      AddItems(10, intFrom: 4);
      Assert.Equal(13, Host.Search("ADMIN", 15, "", "", "", "").Split(';').Length);
      // A user without access gets only the NotAccessRight message and no rows.
      Assert.Equal("NotAccessRight", Host.Search("NOBODY", 10, "", "", "", ""));
    }

    [Fact]
    public void CustomFieldShowsAsAFieldOfItsType() {
      Host.Sql("INSERT INTO ZZCDF VALUES ('UID02802C', 'D', 'DUE', 10, 0, 'ADDNEW,UPDATE', 'NO', '', 'Due date', 107000),"
        + " ('UID02802C', 'L', 'RUSH', 1, 0, '', 'YES', 'lbl_VQT_NO', '', 108000)");
      string strHtml = Page("ZZLiveBlock=DEMO");
      // Type D renders as a date input and type L as a checkbox, whose caption comes from the
      // label lbl_VQT_NO.
      Assert.Contains("<th>Due date *</th><td colspan=\"1\"><input type=\"date\" name=\"Txt_CDF_DUE\"", strHtml);
      Assert.Contains("<th>Quotation no.</th><td colspan=\"1\"><input type=\"checkbox\" name=\"Txt_CDF_RUSH\"", strHtml);
    }
  }
}
