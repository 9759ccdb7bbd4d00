/*
 * Builds the whole HTML page of a screen from the parts handed in through the Add methods. OnInit
 * must run first: it reads the posted values back into the fields and the lookup and sets the path
 * the form posts to. Render then writes the hidden state from WindowsStatus and the panels, the
 * tab and toolbar buttons, the message list, the lookup, the form table and the grid. Every button
 * calls the inline ZZFire script, which fills the three ZZEvent hidden fields and submits the
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI {
  // The page of a screen: a form posting to itself that holds the state, tabs, toolbar, messages, lookup, fields and grid.
  // A button sets ZZEventArgs, ZZEventStatus and ZZEventOpts and submits.
  public class Window {
    /// <summary>
    /// Serialized into the hidden ZZPanels field, so the panel state travels with each post.
    /// </summary>
    private WebPanels _Panels = new WebPanels();
    /// <summary>
    /// Null means the screen has no lookup, and both OnInit and Render skip it.
    /// </summary>
    private WebLookup _Lookup;
    private XForm _Form = new XForm();
    /// <summary>
    /// Null means no grid is rendered.
    /// </summary>
    private WebCellsPanel _Grid;
    private WebBTNS _Buttons = new WebBTNS();
    /// <summary>
    /// Set only in OnInit. The form's action is "" if Render runs without it.
    /// </summary>
    private string _Path = "";
    public StreamContext Trans;
    public string ZZLiveBlock = "";
    public string LOGON_LANG = "";
    public string DbName = "";
    public string VIEW_STATUS_CODE = "";
    public string VIEW_STAGEU_CODE = "";
    public XStatus WindowsStatus = new XStatus();
    public string UID_CODE = "";
    // "" = the plain page.
    public string Template = "";
    public List<LogisticException> Exceptions = new List<LogisticException>();

    public void AddPanels(WebPanels objPanels) { _Panels = objPanels; }
    public void AddLookUp(WebLookup objLookup) { _Lookup = objLookup; }
    public void AddWebForm(XForm objForm) { _Form = objForm; }
    public void AddWxfPanel(WebCellsPanel objGrid) { _Grid = objGrid; }
    public void AddToolBar(WebBTNS objButtons) { _Buttons = objButtons; }

    // Loads the posted value of every field, of the lookup text and of the lookup column.
    public void OnInit(HttpContext objHttpContext) {
      _Path = objHttpContext.Request.FilePath;
      foreach (AComponent objComponent in _Form.Objects.Concat(_Form.AuthObjects)) {
        // Captions are skipped because they are never posted. A missing parameter, such as an
        // unchecked checkbox, gives "" rather than null.
        if (!(objComponent is WebCaption)) { objComponent.Text = objHttpContext.Request[objComponent.Name] ?? ""; }
      }
      if (_Lookup != null) {
        _Lookup.Text = objHttpContext.Request["Txt_Quick_Lookup"] ?? "";
        // XWebOption must be set whenever a lookup is added.
        _Lookup.XWebOption.Text = objHttpContext.Request[_Lookup.XWebOption.Name] ?? "";
      }
    }

    public void Render(HtmlTextWriter objTextWriter) {
      ZZCaptions objCaptions = new ZZCaptions();
      objCaptions.DbName = DbName;
      objCaptions.LoadCaption();
      // An empty view status counts as VIEW, both for filtering buttons and for deciding which
      // fields are editable.
      string strStatus = VIEW_STATUS_CODE == "" ? "VIEW" : VIEW_STATUS_CODE;

      objTextWriter.Write("<!DOCTYPE html><html lang=\"" + HttpUtility.HtmlAttributeEncode(LOGON_LANG) + "\"><head><meta charset=\"utf-8\" /><title>"
        + HttpUtility.HtmlEncode(objCaptions.Caption(UID_CODE, "lbl_" + UID_CODE)) + "</title>"
        + "<style>body{font-family:sans-serif} .messages{color:#b00} .grid td,.grid th{border:1px solid #ccc;padding:2px 6px} .grid tr.pointer{background:#ffd} .grid tr[onclick]{cursor:pointer}</style>"
        + "<script>function ZZFire(a,s,o){var f=document.forms[0];f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit();}</script>"
        + "</head><body><form method=\"post\" action=\"" + HttpUtility.HtmlAttributeEncode(_Path) + "\">");
      foreach (KeyValuePair<string, string> objPair in WindowsStatus.Values) {
        // IsPostBack is not written back. ZZEvent* fields are written empty, so a later post
        // carries no event unless ZZFire sets one.
        if (objPair.Key != "IsPostBack") { objTextWriter.Write(Hidden(objPair.Key, objPair.Key.StartsWith("ZZEvent") ? "" : objPair.Value)); }
      }
      objTextWriter.Write(Hidden("ZZPanels", _Panels.ToString()));

      objTextWriter.Write("<div class=\"tabs\">");
      foreach (VContexts objTab in _Panels.Tabs) {
        // Every tab fires RETRIEVE:ACTIVETAB in VIEW, with the tab's LABEL_ID as the options.
        objTextWriter.Write(Button(objCaptions.Caption(UID_CODE, objTab["LABEL_ID"]), "RETRIEVE:ACTIVETAB", "VIEW", objTab["LABEL_ID"]));
      }
      objTextWriter.Write("</div><div class=\"toolbar\">");
      foreach (VContexts objButton in _Buttons) {
        // Wrapping both sides in commas makes the match exact per item. ",VIEW,UPDATE," contains
        // ",VIEW,", but a status like PREVIEW would not match VIEW.
        if (("," + objButton["VIEW_STATUS"] + ",").Contains("," + strStatus + ",")) {
          objTextWriter.Write(Button(objCaptions.Caption(UID_CODE, objButton["LABEL_ID"]), objButton["EVENT_ARGS"], objButton["EVENT_STATUS"]));
        }
      }
      objTextWriter.Write("</div><ul class=\"messages\">");
      foreach (LogisticException objException in Exceptions) {
        // The message text is the caption of lbl_ plus the field name, then the caption of the
        // code, then Refx. The three parts are encoded together.
        objTextWriter.Write("<li>" + HttpUtility.HtmlEncode(objCaptions.Caption(UID_CODE, "lbl_" + objException.Name) + " "
          + objCaptions.Caption(UID_CODE, objException.Logistic) + " " + objException.Refx) + "</li>");
      }
      objTextWriter.Write("</ul>");

      if (_Lookup != null) {
        WebOption objOption = _Lookup.XWebOption;
        objTextWriter.Write("<div class=\"lookup\">");
        if (objOption.STATUS_CODE == "HIDDEN") {
          // A hidden column posts the value of the first item, or "" when there are no items.
          objTextWriter.Write(Hidden(objOption.Name, objOption.Items.Count == 0 ? "" : objOption.Items[0][0]));
        } else {
          objTextWriter.Write("<select name=\"" + objOption.Name + "\">");
          foreach (string[] objItem in objOption.Items) {
            // The selected option is the one whose value equals the posted column text.
            objTextWriter.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(objItem[0]) + "\"" + (objItem[0] == objOption.Text ? " selected" : "") + ">"
              + HttpUtility.HtmlEncode(objItem[1]) + "</option>");
          }
          objTextWriter.Write("</select>");
        }
        objTextWriter.Write("<input type=\"text\" name=\"Txt_Quick_Lookup\" value=\"" + HttpUtility.HtmlAttributeEncode(_Lookup.Text) + "\" />"
          + Button(objCaptions.Caption(UID_CODE, "btn_LOOKUP"), "RETRIEVE:LOOKUP", "VIEW") + "</div>");
      }

      // Fields in Index order, a row for each NEW_LINE, then the security and audit captions.
      objTextWriter.Write("<table class=\"form\"><tr>");
      // Fields are sorted by Index (OrderBy keeps insertion order for equal Index), and the
      // captions follow in the order they were added.
      foreach (AComponent objComponent in _Form.Objects.OrderBy(objComponent => objComponent.Index).Concat(_Form.AuthObjects)) {
        if (objComponent.STATUS_CODE == "HIDDEN") {
          objTextWriter.Write(Hidden(objComponent.Name, objComponent.Text));
          continue;
        }
        // A field is editable when its status list names the current view. "ADDNEW,UPDATE" is
        // editable in ADDNEW but readonly in VIEW.
        bool bolEditable = ("," + objComponent.STATUS_CODE + ",").Contains("," + strStatus + ",");
        // NEW_LINE closes the current row before this cell. Compulsory fields get " *" after the
        // caption.
        objTextWriter.Write((objComponent.NEW_LINE ? "</tr><tr>" : "") + "<th>" + HttpUtility.HtmlEncode(objComponent.Caption) + (objComponent.Compulsory ? " *" : "")
          + "</th><td colspan=\"" + objComponent.COLSPAN + "\">"
          + objComponent.Input((bolEditable ? "" : " readonly") + (objComponent.Length > 0 ? " maxlength=\"" + objComponent.Length + "\"" : "")
          + (objComponent.OnBlurEvents != "" ? " onblur=\"" + HttpUtility.HtmlAttributeEncode(objComponent.OnBlurEvents) + "\"" : "")) + "</td>");
      }
      objTextWriter.Write("</tr></table>");
      // The grid is written inside the form and uses the same captions.
      if (_Grid != null) { _Grid.Render(objTextWriter, objCaptions); }
      objTextWriter.Write("</form></body></html>");
    }

    private string Hidden(string cName, string cValue) {
      // The value is attribute-encoded, while the name is written as given.
      return "<input type=\"hidden\" name=\"" + cName + "\" value=\"" + HttpUtility.HtmlAttributeEncode(cValue) + "\" />";
    }

    private string Button(string cCaption, string cEventArgs, string cEventStatus, string cEventOpts = "") {
      // type="button" keeps the button from submitting by itself. The click runs ZZFire with the
      // event arguments, status and options.
      return "<button type=\"button\" onclick=\"ZZFire('" + cEventArgs + "','" + cEventStatus + "','" + cEventOpts + "')\">" + HttpUtility.HtmlEncode(cCaption) + "</button>";
    }
  }
}
