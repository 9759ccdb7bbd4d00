/*
 * Defines the screen controller base: subclasses supply the handlers, and Process splits
 * ZZEventArgs on ':' to choose one. ZZVIEW_STATUS_CODE decides whether SAVE adds or updates.
 */
using System;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.UI {
  // The controller of a screen: Process() runs the event the request asks for.
  public abstract class BaseAction {
    public StreamContext Trans;
    public string DbName = "";
    public string ZZEventArgs = "";
    public string ZZVIEW_STATUS_CODE = "";

    public abstract void OnInit(HttpContext objHttpContext);
    public abstract void Render(HtmlTextWriter objTextWriter);
    public abstract void OnRetrieve(string cDefined_Code);
    public abstract void OnDefault();
    public abstract void OnUpdate();
    public abstract void OnAddNew();
    public abstract void OnDelete();
    public abstract void OnUserDef(string cAction_Code, string cDefined_Code);

    // "" or "RETRIEVE:<code>", "DEFAULT", "SAVE", "DELETE", "USERDEF:<action>:<code>".
    public virtual void Process() {
      // Appending "::" ensures three parts: "DEFAULT" gives DEFAULT, "", ":"; "USERDEF:A:B" gives
      // USERDEF, A, "B::", which is trimmed to B.
      string[] strArgs = (ZZEventArgs + "::").Split(new char[] { ':' }, 3);
      // An unknown event matches no case, and no handler is called.
      switch (strArgs[0]) {
        case "":
        case "RETRIEVE": {
            OnRetrieve(strArgs[1]);
            break;
          }
        case "DEFAULT": {
            OnDefault();
            break;
          }
        case "SAVE": {
            if (ZZVIEW_STATUS_CODE == "ADDNEW") {
              OnAddNew();
            } else {
              OnUpdate();
            }
            break;
          }
        case "DELETE": {
            OnDelete();
            break;
          }
        case "USERDEF": {
            OnUserDef(strArgs[1], strArgs[2].TrimEnd(':'));
            break;
          }
      }
    }
  }
}
