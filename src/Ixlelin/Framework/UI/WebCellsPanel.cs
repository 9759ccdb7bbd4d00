/*
 * Renders a paged grid from a stored statement. Process reads the page number and takes the
 * ZZQLite command built by ZZSQLStatement. It adds the caller's clauses, the paging offset and six
 * security-code filters, then reads rows into a Wxf table, joining the key columns into PK_DATA.
 * Render writes the table, marks the row matching Pointer_Value, and adds previous and next
 * buttons that post the page back through the hidden Name_PAGE field read in OnInit. OnInit, the
 * clause methods and Process must run before Render.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI {
  // The grid of the stored statement USQL_CODE, PageSize rows a page.
  public class WebCellsPanel {
    /// <summary>
    /// Each clause is {kind, columns, value}; kind "=" goes to AddWhereClause and any other kind to
    /// AddXWhereClause.
    /// </summary>
    private List<string[]> _Clauses = new List<string[]>();
    private Wxf _Wxf = new Wxf();
    /// <summary>
    /// Set when a row beyond PageSize exists; this makes Render show the next-page button.
    /// </summary>
    private bool _HasNext = false;
    private string _ZZLiveBlock = "";
    public string ZZMUKI_EDITION = "";
    public string Name = "";
    public string UID_CODE = "";
    public string USQL_CODE = "";
    public string STATUS_CODE = "";
    public bool IsRender = true;
    public string DbName = "";
    public int PageSize = 15;
    // Rows can be picked: RETRIEVE:PICKUP with the row's PK_DATA.
    public bool WxfLook_Up = false;
    // The page shown ("PAGE").
    public VContexts VIEW_STATUS = new VContexts();
    public StreamContext Trans;
    public string VIEW_STATUS_CODE = "";
    public string VIEW_STAGEU_CODE = "";
    public string ZZEventArgs = "";
    // The PK_DATA of the row to mark.
    public string Pointer_Value = "";

    public void OnInit(HttpContext objHttpContext) {
      // A missing field stores "", which getInteger reads as page 0.
      VIEW_STATUS["PAGE"] = objHttpContext.Request[Name + "_PAGE"];
      _ZZLiveBlock = objHttpContext.Request["ZZLiveBlock"] ?? "";
    }

    public void AddSimpleWhereClause(string cTableName, string cColumnName, string cValue) {
      _Clauses.Add(new string[] { "=", cTableName + "." + cColumnName, cValue });
    }

    public void AddXWhereClause(string cKind, string cColumns, string cValue) {
      _Clauses.Add(new string[] { cKind, cColumns, cValue });
    }

    public void Process() {
      // A lookup starts at page 0, otherwise the posted page is kept; page 2 with PageSize 15
      // gives Offset 30.
      int intPage = ZZEventArgs == "RETRIEVE:LOOKUP" ? 0 : VIEW_STATUS.getInteger("PAGE");
      VIEW_STATUS["PAGE"] = intPage.ToString();
      ZZSQLStatement objStatement = new ZZSQLStatement();
      objStatement.Trans = Trans;
      objStatement.UID_CODE = UID_CODE;
      // Restrict is one more than a page; the read loop stops at row PageSize and uses an extra
      // row only to set _HasNext.
      objStatement.Restrict = PageSize + 1;
      objStatement.Process(USQL_CODE);
      ZZQLite objCommand = objStatement.oZZQLite;
      objCommand.Offset = intPage * PageSize;
      foreach (string[] objClause in _Clauses) {
        if (objClause[0] == "=") {
          objCommand.AddWhereClause(objClause[1], objClause[2]);
        } else {
          objCommand.AddXWhereClause(objClause[0], objClause[1], objClause[2]);
        }
      }
      // The user of the live block sees no row without the ACCESS right, else the rows that carry the user's security codes.
      XLiveManagement objLive = XLiveManagement.getInstance();
      objLive.DbName = DbName;
      ZZDocsPermission objDocsPermission = new ZZDocsPermission();
      objDocsPermission.Trans = Trans;
      ZZDataPermission objDataPermission = new ZZDataPermission();
      objDataPermission.Trans = Trans;
      objDataPermission.TABLE_NAME = objCommand.AttributeMappings[0].TableName;
      objDataPermission.ZZLOGON_ID = objLive[_ZZLiveBlock].getValue("LOGON_ID");
      objDataPermission.DataAccessRight();
      // One clause per column ZSECURITY_CODE1 to 6, each with the SECURITY_CODE value of the same
      // number from ACCESS_AUTH.
      for (int i = 1; i <= 6; i++) {
        objCommand.AddWhereClause(objDataPermission.TABLE_NAME + ".ZSECURITY_CODE" + i, objDataPermission.ACCESS_AUTH.getValue("SECURITY_CODE" + i));
      }
      // Make runs after every clause is added and before SQLStatement is read below.
      objCommand.Make();

      // The key columns make the PK_DATA of a row.
      ZZCOLUMN objCOLUMN = new ZZCOLUMN();
      objCOLUMN.Trans = Trans;
      List<bool> objKeys = new List<bool>();
      _Wxf.XDeclareStart();
      foreach (AttributeMapping objMapping in objCommand.AttributeMappings) {
        _Wxf.XDeclare(objMapping);
        objCOLUMN.getDefault(objMapping.TableName, objMapping.ColumnName);
        // objKeys holds one flag per mapping in mapping order, so row value i and key flag i line
        // up.
        objKeys.Add(objCOLUMN.PK_COLUMN_BIT);
      }
      _Wxf.XDeclareFinal();

      QueryRows objQueryRows = new QueryRows(Trans);
      objQueryRows.CommandText = objCommand.SQLStatement;
      // Without the ACCESS right the query is never opened, the rows stay empty and the grid shows
      // none.
      if (objDocsPermission.AccessRight(UID_CODE, objDataPermission.ZZLOGON_ID, "ACCESS")) { objQueryRows.Open(); }
      for (int intRow = 0; !objQueryRows.EOF; intRow++) {
        // The row at index PageSize is the first of the next page: it sets _HasNext and is not
        // shown.
        _HasNext = intRow == PageSize;
        if (_HasNext) { break; }
        string PK_DATA = "";
        _Wxf.AddNew();
        for (int i = 0; i < objKeys.Count; i++) {
          _Wxf[objCommand.AttributeMappings[i].Name] = objQueryRows[i];
          // Each key value is passed as COLUMN=value through ZZGeneral.Base64Encoder, and the
          // results are joined by "|", e.g. keys A=1 and B=x give encoded "A=1", then "|", then
          // encoded "B=x".
          if (objKeys[i]) { PK_DATA += (PK_DATA == "" ? "" : "|") + ZZGeneral.Base64Encoder(objCommand.AttributeMappings[i].ColumnName + "=" + objQueryRows[i]); }
        }
        _Wxf.PK_DATA = PK_DATA;
        _Wxf.Update();
        objQueryRows.MoveNext();
      }
      objQueryRows.Close();
    }

    // Rows are picked and pages turned only while browsing.
    public void Render(HtmlTextWriter objTextWriter, ZZCaptions objCaptions) {
      if (!IsRender) { return; }
      bool bolBrowse = VIEW_STATUS_CODE == "" || VIEW_STATUS_CODE == "VIEW";
      int intPage = VIEW_STATUS.getInteger("PAGE");
      objTextWriter.Write("<input type=\"hidden\" name=\"" + Name + "_PAGE\" value=\"" + intPage + "\" /><table class=\"grid\"><tr>");
      foreach (DataColumn objColumn in _Wxf.Table.Columns) {
        // Captions are looked up as "lbl_" plus the property name.
        if (objColumn.ColumnName != "PK_DATA") { objTextWriter.Write("<th>" + HttpUtility.HtmlEncode(objCaptions.Caption(UID_CODE, "lbl_" + objColumn.ColumnName)) + "</th>"); }
      }
      objTextWriter.Write("</tr>");
      XConvert objConvert = new XConvert();
      foreach (DataRow objRow in _Wxf.Table.Rows) {
        // The cast holds because Process gives every row a string PK_DATA.
        string PK_DATA = (string) objRow["PK_DATA"];
        objTextWriter.Write("<tr" + (PK_DATA == Pointer_Value ? " class=\"pointer\"" : "")
          + (WxfLook_Up && bolBrowse ? " onclick=\"ZZFire('RETRIEVE:PICKUP','VIEW','" + PK_DATA + "')\"" : "") + ">");
        // Length - 1 skips the last column, PK_DATA, which XDeclareFinal declared last.
        for (int i = 0; i < objRow.ItemArray.Length - 1; i++) {
          objTextWriter.Write("<td>" + HttpUtility.HtmlEncode(objConvert.ToString(objRow[i])) + "</td>");
        }
        objTextWriter.Write("</tr>");
      }
      objTextWriter.Write("</table>");
      // Previous shows from page 1 on; next shows only when Process saw an extra row.
      if (bolBrowse && intPage > 0) { objTextWriter.Write(PageButton(intPage - 1, objCaptions.Caption(UID_CODE, "btn_PREV_PAGE"))); }
      if (bolBrowse && _HasNext) { objTextWriter.Write(PageButton(intPage + 1, objCaptions.Caption(UID_CODE, "btn_NEXT_PAGE"))); }
    }

    private string PageButton(int intPage, string cCaption) {
      // Sets the hidden page field, then fires a plain RETRIEVE, whose request OnInit reads the
      // new page from.
      return "<button type=\"button\" onclick=\"this.form." + Name + "_PAGE.value=" + intPage + ";ZZFire('RETRIEVE:','VIEW','')\">" + HttpUtility.HtmlEncode(cCaption) + "</button>";
    }
  }
}
