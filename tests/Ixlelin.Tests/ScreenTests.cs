/*
 * Checks the misc items screen rendered for a live block value: a known block opens on the first
 * added item without messages, while an unknown one gets one access message and no item.
 */
using Xunit;

namespace Ixlelin.Tests {
  public class ScreenTests : PageTests {
    public ScreenTests(PageFixture objFixture) : base(objFixture) {
    }

    [Fact]
    public void OpensTheScreenOnTheFirstItem() {
      AddItems(2);
      string strHtml = Page("ZZLiveBlock=DEMO");
      Assert.Empty(Messages(strHtml));
      Assert.Contains("<th>Amount *</th>", strHtml);
      Assert.Contains(">New</button>", strHtml);
      Assert.Contains("name=\"Txt_Quick_Lookup\"", strHtml);
      Assert.Contains("ZZFire('RETRIEVE:ACTIVETAB','VIEW','tab_UID02802C')\">Misc items</button>", strHtml);
      Assert.Contains("<td>UID02802C000002</td>", strHtml);
      // With two items added, the form fields hold the first item's key and amount, and the second
      // shows only as a table cell.
      Assert.Equal("UID02802C000001", Field(strHtml, "Txt_VQTMITM_VQT_DMI"));
      Assert.Equal("1.00", Field(strHtml, "Txt_VQTMITM_MITEM_AMT"));
    }

    [Fact]
    public void UnknownLiveBlockHasNoAccessAndSeesNoItem() {
      AddItems(1);
      string strHtml = Page("ZZLiveBlock=NOBODY");
      // Comparing the whole array also asserts that no other message appears.
      Assert.Equal(new[] { "Quotation misc items you have no right to open this screen" }, Messages(strHtml));
      Assert.DoesNotContain("Item 1", strHtml);
    }
  }
}
