/*
 * Defines the field types of a screen form, each writing its own HTML through an override of
 * AComponent.Input, and the holders that a page is built from. XDepend.Process loads the stored
 * blur handlers of a screen, and XForm.AddXDepend copies them onto the fields of the same name.
 * The Window page then renders those fields. WebLookup and WebOption carry the quick lookup text
 * and its column list, which the page fills from the post and writes back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI {
  public class WebTextBox : AComponent {
  }

  // Shows Decimal_Point places.
  public class WebFloatBox : AComponent {
    public override string Input(string cAttributes) {
      decimal dValue;
      // Parsing and formatting both use the invariant culture. With Decimal_Point 2, "12.5"
      // becomes "12.50". Text that does not parse, such as "" or "abc", is left as typed.
      if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.InvariantCulture, out dValue)) {
        Text = dValue.ToString("F" + Decimal_Point, CultureInfo.InvariantCulture);
      }
      return base.Input(cAttributes);
    }
  }

  public class WebDateBox : AComponent {
    public override string Input(string cAttributes) {
      // Only changes the markup when the base output contains exactly type="text". Otherwise the
      // input is returned unchanged.
      return base.Input(cAttributes).Replace("type=\"text\"", "type=\"date\"");
    }
  }

  public class WebCheckBox : AComponent {
    public override string Input(string cAttributes) {
      // The box is checked only when Text is exactly "YES". An unchecked box posts nothing, so the
      // page reads it back as "". A readonly flag becomes disabled, because readonly does not stop
      // a checkbox from being toggled.
      return "<input type=\"checkbox\" name=\"" + Name + "\" value=\"YES\"" + (Text == "YES" ? " checked" : "") + cAttributes.Replace("readonly", "disabled") + " />";
    }
  }

  // Display only: never posted.
  public class WebCaption : AComponent {
    public override string Input(string cAttributes) {
      // Text is HTML-encoded and Name is written as is.
      return "<span id=\"" + Name + "\">" + HttpUtility.HtmlEncode(Text) + "</span>";
    }
  }

  public class WebHideBox : AComponent {
    public WebHideBox() {
      // With HIDDEN the page writes this field as a hidden input instead of a table cell.
      STATUS_CODE = "HIDDEN";
    }
  }

  public class XForm {
    public string UID_CODE = "";
    public string DbName = "";
    public List<AComponent> Objects = new List<AComponent>();
    public List<AComponent> AuthObjects = new List<AComponent>();

    public void AddObject(AComponent objComponent) {
      Objects.Add(objComponent);
    }

    // The security and audit captions, shown after the fields.
    public void AuthObject(AComponent objComponent) {
      AuthObjects.Add(objComponent);
    }

    /// <summary>
    /// Each dependency row is matched to a field by OBJECT_NAME. A later row for the same name
    /// overwrites an earlier one, and names with no field are ignored.
    /// </summary>
    public void AddXDepend(List<VContexts> objDepends) {
      foreach (VContexts objDepend in objDepends) {
        foreach (AComponent objComponent in Objects) {
          if (objComponent.Name == objDepend["OBJECT_NAME"]) { objComponent.OnBlurEvents = objDepend["ONBLUR_EVENTS"]; }
        }
      }
    }
  }

  // The stored events of the fields of a screen.
  public class XDepend {
    public string UID_CODE = "";
    public StreamContext Trans;
    public List<VContexts> Depends = new List<VContexts>();

    public void Process() {
      Depends = ZZGeneral.Rows(Trans, "SELECT OBJECT_NAME, ONBLUR_EVENTS FROM ZZDEPEND WHERE UID_CODE=@p0", UID_CODE);
    }
  }

  public class WebLookup {
    public string Text = "";
    public string UGET_CODE = "";
    public StreamContext Trans;
    public string DbName = "";
    public WebOption XWebOption;
  }

  // The lookup column: a list, or (STATUS_CODE HIDDEN) a hidden field holding the first value.
  public class WebOption {
    public string Name = "";
    public string Text = "";
    public string STATUS_CODE = "";
    public string VIEW_STATUS_CODE = "";
    public string VIEW_STAGEU_CODE = "";
    /// <summary>
    /// Each item is {value, caption}. The page uses [0] as the option value and [1] as its text.
    /// </summary>
    public List<string[]> Items = new List<string[]>();

    public void Add(string cValue, string cCaption) {
      Items.Add(new string[] { cValue, cCaption });
    }
  }
}
