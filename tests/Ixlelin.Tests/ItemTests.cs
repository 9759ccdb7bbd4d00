/*
 * Tests browsing, adding, editing, deleting, cancelling, linking, user-defined actions and rights
 * on the item screen. Each step posts an event through Fire and reads the result from the returned
 * fields, the message list or the database.
 */
using Xunit;

namespace Ixlelin.Tests {
  public class ItemTests : PageTests {
    public ItemTests(PageFixture objFixture) : base(objFixture) {
    }

    private string Shown(string cHtml) {
      // The shown item is the value of the key field on the page.
      return Field(cHtml, "Txt_VQTMITM_VQT_DMI");
    }

    [Fact]
    public void BrowsesInKeyOrderAndSaysWhereTheEndsAre() {
      // On an empty table, FIRST gives the DataBlank message. A message reads as the field
      // caption, the caption of the code, then the reference.
      Assert.Equal(new[] { "Item key has no records DataBlank" }, Messages(Fire("DEMO", "RETRIEVE:FIRST", "VIEW", "")));
      AddItems(3);
      // NEXT and PREV move relative to the posted key.
      Assert.Equal("UID02802C000002", Shown(Fire("DEMO", "RETRIEVE:NEXT", "VIEW", "UID02802C000001")));
      Assert.Equal("UID02802C000002", Shown(Fire("DEMO", "RETRIEVE:PREV", "VIEW", "UID02802C000003")));
      Assert.Equal("UID02802C000003", Shown(Fire("DEMO", "RETRIEVE:LAST", "VIEW", "")));
      // Stepping past either end keeps no item and reports DataEOF or DataBOF.
      Assert.Equal(new[] { "Item key is past the last record DataEOF" }, Messages(Fire("DEMO", "RETRIEVE:NEXT", "VIEW", "UID02802C000003")));
      Assert.Equal(new[] { "Item key is before the first record DataBOF" }, Messages(Fire("DEMO", "RETRIEVE:PREV", "VIEW", "UID02802C000001")));
      // Turning ZZOrderByAsc off reverses the order: FIRST gives item 3, and NEXT from item 2
      // gives item 1.
      Host.Sql("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZOrderByAsc'");
      Assert.Equal("UID02802C000003", Shown(Fire("DEMO", "RETRIEVE:FIRST", "VIEW", "")));
      Assert.Equal("UID02802C000001", Shown(Fire("DEMO", "RETRIEVE:NEXT", "VIEW", "UID02802C000002")));
    }

    [Fact]
    public void NewThenSaveChecksNumbersAndStoresTheItem() {
      // DEFAULT with status ADDNEW switches to ADDNEW and clears the posted values. The posted key
      // and name are not kept.
      string strHtml = Fire("DEMO", "DEFAULT", "ADDNEW", "UID02802C000009", "&Txt_VQTMITM_MITEM_NAME01=Old&Txt_VQTMITM_MITEM_AMT=5");
      Assert.Equal("ADDNEW", Field(strHtml, "ZZVIEW_STATUS_CODE"));
      Assert.Equal("", Field(strHtml, "Txt_VQTMITM_MITEM_NAME01"));
      // Even an empty field keeps its maxlength attribute.
      Assert.Contains("name=\"Txt_VQTMITM_MITEM_NAME01\" value=\"\" maxlength", strHtml);

      // An amount of 0 counts as missing, just like the absent name. The messages come in this
      // order, and the typed values and ADDNEW stay so the user can correct them.
      strHtml = Fire("DEMO", "SAVE", "VIEW", "", "&ZZVIEW_STATUS_CODE=ADDNEW&Txt_VQTMITM_MITEM_AMT=0&Txt_VQTMITM_MITEM_NAME02=Typed");
      Assert.Equal(new[] { "Amount is missing", "Item name is missing" }, Messages(strHtml));
      Assert.Equal("ADDNEW", Field(strHtml, "ZZVIEW_STATUS_CODE"));
      Assert.Equal("Typed", Field(strHtml, "Txt_VQTMITM_MITEM_NAME02"));

      string strSave = "&ZZVIEW_STATUS_CODE=ADDNEW&Txt_VQTMITM_VQT_NO=Q1&Txt_VQTMITM_MITEM_AMT=12.5&Txt_VQTMITM_MITEM_NAME01=Freight";
      strHtml = Fire("DEMO", "SAVE", "VIEW", "", strSave);
      Assert.Empty(Messages(strHtml));
      // The first save generates key 000001. The same save again at 493 generates 000002.
      Assert.Equal("UID02802C000001", Shown(strHtml));
      Assert.Equal("VIEW", Field(strHtml, "ZZVIEW_STATUS_CODE"));
      Assert.Contains("<span id=\"Txt_VQTMITM_UZADD_USER\">ADMIN</span>", strHtml);
      // The concatenation is SQLite's ||, and ZADD_DATE IS NOT NULL gives 1.
      Assert.Equal("Q1 12.5 Freight ADMIN 1", Host.Sql("SELECT VQT_NO || ' ' || MITEM_AMT || ' ' || MITEM_NAME01 || ' ' || ZADD_USER || ' ' || (ZADD_DATE IS NOT NULL) FROM VQTMITM"));
      Assert.Equal("UID02802C000002", Shown(Fire("DEMO", "SAVE", "VIEW", "", strSave)));

      // Inserting item 3 directly makes the next generated key clash with it.
      AddItems(1, intFrom: 3);
      Assert.Equal(new[] { "Item key already exists UID02802C000003" }, Messages(Fire("DEMO", "SAVE", "VIEW", "", strSave)));

      // Without the ZZHDKEY table the save fails. Only a general error message is shown, and the
      // page stays in ADDNEW.
      Host.Sql("ALTER TABLE ZZHDKEY RENAME TO ZZHDKEY_GONE");
      strHtml = Fire("DEMO", "SAVE", "VIEW", "", strSave);
      Assert.Equal(new[] { "Quotation misc items ran into an error (see the log)" }, Messages(strHtml));
      Assert.Equal("ADDNEW", Field(strHtml, "ZZVIEW_STATUS_CODE"));
    }

    [Fact]
    public void EditThenSaveChangesTheShownItem() {
      AddItems(2);
      // RETRIEVE: with status UPDATE loads the item and opens it for editing.
      string strHtml = Fire("DEMO", "RETRIEVE:", "UPDATE", "UID02802C000002");
      Assert.Equal("UPDATE", Field(strHtml, "ZZVIEW_STATUS_CODE"));
      Assert.Equal("Item 2", Field(strHtml, "Txt_VQTMITM_MITEM_NAME01"));

      strHtml = Fire("DEMO", "SAVE", "VIEW", "UID02802C000002", "&ZZVIEW_STATUS_CODE=UPDATE&Txt_VQTMITM_MITEM_AMT=7&Txt_VQTMITM_MITEM_NAME01=Changed");
      Assert.Empty(Messages(strHtml));
      Assert.Contains("<span id=\"Txt_VQTMITM_UZCHG_USER\">ADMIN</span>", strHtml);
      Assert.Equal("Changed 7 ADMIN", Host.Sql("SELECT MITEM_NAME01 || ' ' || MITEM_AMT || ' ' || ZCHG_USER FROM VQTMITM WHERE VQT_DMI = 'UID02802C000002'"));

      // Updating a key that does not exist reports not found and stays in UPDATE.
      strHtml = Fire("DEMO", "SAVE", "VIEW", "UID02802C000009", "&ZZVIEW_STATUS_CODE=UPDATE&Txt_VQTMITM_MITEM_AMT=7&Txt_VQTMITM_MITEM_NAME01=Gone");
      Assert.Equal(new[] { "Item key not found" }, Messages(strHtml));
      Assert.Equal("UPDATE", Field(strHtml, "ZZVIEW_STATUS_CODE"));
    }

    [Fact]
    public void DeleteRemovesTheItemAndShowsTheNext() {
      AddItems(3);
      // After a delete the page shows the next item in key order.
      string strHtml = Fire("DEMO", "DELETE", "VIEW", "UID02802C000002");
      Assert.Empty(Messages(strHtml));
      Assert.Equal("UID02802C000003", Shown(strHtml));
      Assert.Equal("2", Host.Sql("SELECT COUNT(*) FROM VQTMITM"));
    }

    [Fact]
    public void CancelGoesBackToTheShownItemUnchanged() {
      AddItems(3);
      // Cancel drops the typed name and reloads the item from the database.
      string strHtml = Fire("DEMO", "RETRIEVE:CANCEL", "VIEW", "UID02802C000002", "&ZZVIEW_STATUS_CODE=UPDATE&Txt_VQTMITM_MITEM_NAME01=Typed");
      Assert.Equal("VIEW", Field(strHtml, "ZZVIEW_STATUS_CODE"));
      Assert.Equal("Item 2", Field(strHtml, "Txt_VQTMITM_MITEM_NAME01"));
      Assert.Equal("Item 2", Host.Sql("SELECT MITEM_NAME01 FROM VQTMITM WHERE VQT_DMI = 'UID02802C000002'"));
    }

    [Fact]
    public void LinkOpensThatItem() {
      AddItems(3);
      // A plain GET with lnk_ plus the key field name opens that item.
      Assert.Equal("Item 2", Field(Page("ZZLiveBlock=DEMO&lnk_VQTMITM_VQT_DMI=UID02802C000002"), "Txt_VQTMITM_MITEM_NAME01"));
    }

    [Fact]
    public void UserDefinedActionShowsTheEntityItReturns() {
      // The user-defined event returns the entity with the typed value kept, and raises no
      // message.
      string strHtml = Fire("DEMO", "USERDEF:MARK:ALL", "VIEW", "UID02802C000001", "&Txt_VQTMITM_MITEM_NAME01=Typed");
      Assert.Empty(Messages(strHtml));
      Assert.Equal("Typed", Field(strHtml, "Txt_VQTMITM_MITEM_NAME01"));
    }

    [Fact]
    public void UserWithoutTheRightChangesNothing() {
      // CLERK holds none of the add, change or delete rights, so each attempt gives its message
      // and the table is unchanged.
      AddItems(1, cCode: "B");
      string strSave = "&Txt_VQTMITM_MITEM_AMT=1&Txt_VQTMITM_MITEM_NAME01=Changed";
      Assert.Equal(new[] { "Quotation misc items you have no right to add" }, Messages(Fire("CLERK", "SAVE", "VIEW", "", strSave + "&ZZVIEW_STATUS_CODE=ADDNEW")));
      Assert.Equal(new[] { "Quotation misc items you have no right to change" }, Messages(Fire("CLERK", "SAVE", "VIEW", "UID02802C000001", strSave + "&ZZVIEW_STATUS_CODE=UPDATE")));
      Assert.Equal(new[] { "Quotation misc items you have no right to delete" }, Messages(Fire("CLERK", "DELETE", "VIEW", "UID02802C000001")));
      Assert.Equal("1 Item 1", Host.Sql("SELECT COUNT(*) || ' ' || MITEM_NAME01 FROM VQTMITM"));
    }

    [Fact]
    public void SecurityCodesLimitWhatAUserSeesChangesAndAdds() {
      // Item 1 carries security code B and item 2 carries none. CLERK sees only item 1, and not
      // the security code field.
      AddItems(1, cCode: "B");
      AddItems(1, intFrom: 2);
      Host.Sql("INSERT INTO ZZDOCS_RIGHT VALUES ('UID02802C', 'CLERK', 'ADDNEW'), ('UID02802C', 'CLERK', 'UPDATE'), ('UID02802C', 'CLERK', 'DELETE')");
      string strHtml = Page("ZZLiveBlock=CLERK");
      Assert.Equal("UID02802C000001", Shown(strHtml));
      Assert.DoesNotContain("Item 2", strHtml);
      Assert.DoesNotContain("Security code 1", strHtml);
      Assert.Contains("Security code 1", Page("ZZLiveBlock=DEMO"));
      Assert.Equal(new[] { "Item key is past the last record DataEOF" }, Messages(Fire("CLERK", "RETRIEVE:NEXT", "VIEW", "UID02802C000001")));

      string strSave = "&Txt_VQTMITM_MITEM_AMT=1&Txt_VQTMITM_MITEM_NAME01=Changed";
      // Item 2 is outside CLERK's codes, so changing or deleting it reports not found.
      Assert.Equal(new[] { "Item key not found" }, Messages(Fire("CLERK", "SAVE", "VIEW", "UID02802C000002", strSave + "&ZZVIEW_STATUS_CODE=UPDATE")));
      Assert.Equal(new[] { "Item key not found" }, Messages(Fire("CLERK", "DELETE", "VIEW", "UID02802C000002")));
      Assert.Equal("Item 2", Host.Sql("SELECT MITEM_NAME01 FROM VQTMITM WHERE VQT_DMI = 'UID02802C000002'"));

      // Sets the key counter of the screen to 2, so the new key does not clash with items 1 and 2.
      Host.Sql("INSERT INTO ZZHDKEY VALUES ('UID02802C', 2)");
      Assert.Empty(Messages(Fire("CLERK", "SAVE", "VIEW", "", strSave + "&ZZVIEW_STATUS_CODE=ADDNEW")));
      // The item CLERK adds takes CLERK's security code B.
      Assert.Equal("B", Host.Sql("SELECT ZSECURITY_CODE1 FROM VQTMITM WHERE ZADD_USER = 'CLERK'"));
    }
  }
}
