using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Workflow;

namespace Ixlelin.Framework.UI {
  // The buttons of a toolbar: LABEL_ID, EVENT_ARGS, EVENT_STATUS and VIEW_STATUS (the view statuses that show it).
  public class WebBTNS : List<VContexts> {
  }

  public class dbToolbar {
    public string BTNS_CODE = "";
    public string UID_CODE = "";
    public StreamContext Trans;
    public string DATA_STATUS_CODE = "";
    public WebBTNS XWebBTNS = new WebBTNS();

    public void Process() {
      ZZBTNS objBTNS = new ZZBTNS();
      objBTNS.BTNS_CODE = BTNS_CODE;
      objBTNS.UID_CODE = UID_CODE;
      objBTNS.Trans = Trans;
      objBTNS.DATA_STATUS_CODE = DATA_STATUS_CODE;
      objBTNS.Process();
      XWebBTNS = objBTNS.BTNS ?? new WebBTNS();
    }
  }
}

namespace Ixlelin.Framework.Workflow {
  using Ixlelin.Framework.UI;

  // The stored buttons of the ";"-separated sets BTNS_CODE, of the class BTN_CLASS_CODE (all when ""),
  // that fit DATA_STATUS_CODE; BTNS is null when there is none.
  public class ZZBTNS {
    public string BTNS_CODE = "";
    public string UID_CODE = "";
    public string BTN_CLASS_CODE = "";
    public StreamContext Trans;
    public string DATA_STATUS_CODE = "";
    public string VIEW_STAGEU_CODE = "";
    public WebBTNS BTNS;

    public void Process() {
      List<object> objArgs = new List<object>();
      objArgs.Add(BTN_CLASS_CODE);
      objArgs.Add(DATA_STATUS_CODE);
      string strSets = "";
      foreach (string strSet in BTNS_CODE.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
        objArgs.Add(strSet);
        strSets += (strSets == "" ? "" : ",") + "@p" + (objArgs.Count - 1);
      }
      List<VContexts> objRows = ZZGeneral.Rows(Trans, "SELECT LABEL_ID, EVENT_ARGS, EVENT_STATUS, VIEW_STATUS FROM ZZBTN WHERE BTNS_CODE IN (" + strSets
        + ") AND @p0 IN ('', BTN_CLASS_CODE) AND DATA_STATUS IN ('', @p1) ORDER BY ORDINAL", objArgs.ToArray());
      BTNS = null;
      if (objRows.Count > 0) {
        BTNS = new WebBTNS();
        BTNS.AddRange(objRows);
      }
    }
  }
}
