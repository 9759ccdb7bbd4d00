/*
 * Holds shared framework values: a business-logic holder, event arguments, a string map with a
 * URL-query text form, a text-input control description, and Wxf, which builds a DataTable one row
 * at a time. VContexts round-trips through ToString and its string constructor, and WebPanels uses
 * this to carry panel values between requests. Wxf needs its columns declared with XDeclareStart,
 * XDeclare and XDeclareFinal before rows are added with AddNew, the indexer and Update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Business {
  public class BLogic {
    public string ZZLiveBlock = "";
    public StreamContext Trans;
    public string ZZLOGON_ID = "";
  }

  public class XEventArgs {
    // Rows at the most, 0 = all.
    public int Top = 0;
    public VContexts Data = new VContexts();
    public string UDEF_CODE = "";
    public string Events = "";
    public string STATUS_CODE = "";
    public string Sender = "";
  }

  // Named values; an absent name reads "".
  public class VContexts {
    private Dictionary<string, string> _Values = new Dictionary<string, string>();

    public VContexts() {
    }

    // Reads the form written by ToString().
    public VContexts(string cQuery) {
      System.Collections.Specialized.NameValueCollection objQuery = HttpUtility.ParseQueryString(cQuery);
      foreach (string strKey in objQuery.AllKeys) {
        // ParseQueryString puts a value without a name under a null key, which is skipped;
        // repeated keys come back joined by commas.
        if (strKey != null) { _Values[strKey] = objQuery[strKey]; }
      }
    }

    public string this[string cKey] {
      get { return getValue(cKey); }
      // Null is stored as "", so a read never returns null.
      set { _Values[cKey] = value ?? ""; }
    }

    public int Count {
      get { return _Values.Count; }
    }

    public string getValue(string cKey) {
      string strValue;
      return _Values.TryGetValue(cKey, out strValue) ? strValue : "";
    }

    public int getInteger(string cKey) {
      int intValue;
      // Absent or non-numeric values read 0, e.g. "12a" gives 0.
      return int.TryParse(getValue(cKey), out intValue) ? intValue : 0;
    }

    public bool getBoolean(string cKey) {
      // Only "YES", in any letter case, is true; "true" or "1" is false.
      return getValue(cKey).ToUpperInvariant() == "YES";
    }

    public override string ToString() {
      string strQuery = "";
      foreach (KeyValuePair<string, string> objPair in _Values) {
        // Example: A set to "x y" and B set to "1&2" give A=x+y&B=1%262.
        strQuery += (strQuery == "" ? "" : "&") + HttpUtility.UrlEncode(objPair.Key) + "=" + HttpUtility.UrlEncode(objPair.Value);
      }
      return strQuery;
    }
  }

  public class AComponent {
    public string Name = "";
    public string Text = "";
    public int Length = 0;
    public int Height = 0;
    public int Decimal_Point = 0;
    // "HIDDEN", "" (read-only) or the view statuses that make it editable, e.g. "ADDNEW,UPDATE".
    public string STATUS_CODE = "";
    public bool Compulsory = false;
    public string Caption = "";
    public int COLSPAN = 1;
    public int ROWSPAN = 1;
    public int Index = 0;
    public bool NEW_LINE = false;
    public bool NEW_CELL = false;
    public bool LINE_REVEAL = false;
    public string OnBlurEvents = "";

    // The input of the control: its type, its shown value and its attributes.
    public virtual string Input(string cAttributes) {
      // Text is attribute-encoded; Name and cAttributes are written as given.
      return "<input type=\"text\" name=\"" + Name + "\" value=\"" + HttpUtility.HtmlAttributeEncode(Text) + "\"" + cAttributes + " />";
    }
  }

  // The dataset: one row a record, with its PK_DATA.
  public class Wxf {
    public DataTable Table = new DataTable("Wxf");
    private DataRow _Row;

    public void XDeclareStart() {
      Table = new DataTable("Wxf");
    }

    public void XDeclare(AttributeMapping objMapping) {
      Table.Columns.Add(objMapping.Name, typeof(object));
    }

    public void XDeclareFinal() {
      // PK_DATA is declared last, so it is the final column; WebCellsPanel.Render relies on this
      // to skip it.
      Table.Columns.Add("PK_DATA", typeof(string));
    }

    public void AddNew() {
      _Row = Table.NewRow();
    }

    public object this[string cName] {
      // Writes into the row from AddNew; null becomes DBNull.
      set { _Row[cName] = value ?? DBNull.Value; }
    }

    public string PK_DATA {
      set { _Row["PK_DATA"] = value; }
    }

    public void Update() {
      // The row joins the table only here; a row made by AddNew without Update is dropped.
      Table.Rows.Add(_Row);
    }
  }
}
