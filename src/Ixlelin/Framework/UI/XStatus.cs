/*
 * Holds request state for a screen window. XStatus copies a fixed set of posted fields, and
 * WebPanels keeps per-panel values in one VContexts under "panel|key" names. dbTab restores those
 * values from what ZZGeneral.XRequest returns for ZZPanels and loads the screen's tab labels, so
 * WebPanels.ToString gives the text a later Create reads back.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI {
  // The posted state of the window; an absent key reads "".
  public class XStatus {
    internal Dictionary<string, string> Values = new Dictionary<string, string>();

    public void OnInit(HttpContext objHttpContext) {
      foreach (string strKey in new string[] { "ZZLiveBlock", "LOGON_LANG", "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE" }) {
        // Absent fields read "", so later comparisons need no null checks.
        Values[strKey] = objHttpContext.Request[strKey] ?? "";
      }
      // IsPostBack is "YES" only for POST, the value VContexts.getBoolean tests for.
      Values["IsPostBack"] = objHttpContext.Request.HttpMethod == "POST" ? "YES" : "";
    }

    public string this[string cKey] {
      get { return Values.ContainsKey(cKey) ? Values[cKey] : ""; }
      set { Values[cKey] = value ?? ""; }
    }
  }

  // The values each panel keeps across requests.
  public class WebPanels {
    private VContexts _Values;
    public List<VContexts> Tabs = new List<VContexts>();

    public WebPanels() : this("") {
    }

    public WebPanels(string cValues) {
      _Values = new VContexts(cValues);
    }

    public string this[string cPanel, string cKey] {
      // Panels share one map: panel G with key PAGE is stored as "G|PAGE".
      get { return _Values[cPanel + "|" + cKey]; }
      set { _Values[cPanel + "|" + cKey] = value; }
    }

    public VContexts getVContexts(string cPanel, string cKey) {
      return new VContexts(this[cPanel, cKey]);
    }

    public void setValue(string cPanel, string cKey, VContexts objValues) {
      // Nested values are stored as query text, so they are encoded once more when the outer map
      // is written.
      this[cPanel, cKey] = objValues.ToString();
    }

    public override string ToString() {
      return _Values.ToString();
    }
  }

  // The tabs of a screen, and the panel values posted back by its window.
  public class dbTab {
    public string UID_CODE = "";
    public StreamContext Trans;
    public WebPanels Panels;

    public void Create() {
      Panels = new WebPanels(ZZGeneral.XRequest("ZZPanels"));
      Panels.Tabs = ZZGeneral.Rows(Trans, "SELECT LABEL_ID FROM ZZTAB WHERE UID_CODE=@p0 ORDER BY ORDINAL", UID_CODE);
    }
  }
}
