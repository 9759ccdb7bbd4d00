/*
 * Small helpers for blank checks, invariant-culture conversions and splitting "KEY=value" lists.
 * Spliter is used in three steps: construct it with the raw text, optionally change Separator,
 * Separatorb or DecodeBase64, then call Split before reading any key through the indexer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util {
  public class Util {
    public static bool IsNullOrEmpty(string cValue) {
      // Strings made only of whitespace, such as "   ", also count as empty.
      return String.IsNullOrEmpty(cValue) || cValue.Trim() == "";
    }

    public static bool IsNullOrEmpty(decimal dValue) {
      // Zero counts as the empty decimal, so 0.00m is empty as well.
      return dValue == 0;
    }
  }

  // Conversions in the invariant culture.
  public class XConvert {
    public string ZZLiveBlock = "";
    public StreamContext Trans;

    public string ToString(object Value) {
      return Value == null || Value == DBNull.Value ? "" : Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public decimal ToDecimal(string cValue) {
      decimal dValue;
      // A failed parse yields 0, so "abc" and "" both give 0. NumberStyles.Number accepts
      // "1,234.5" and gives 1234.5.
      return decimal.TryParse(cValue, NumberStyles.Number, CultureInfo.InvariantCulture, out dValue) ? dValue : 0;
    }

    public string ToDateTimeString(DateTime dtValue) {
      // DateTime.MinValue stands for no date and gives "".
      return dtValue == DateTime.MinValue ? "" : dtValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
  }

  // Reads "part|part" where each part (base64 when DecodeBase64) is "KEY=value".
  public class Spliter {
    private string _Data = "";
    private Dictionary<string, string> _Values = new Dictionary<string, string>();
    public char Separator = '|';
    public char Separatorb = '=';
    public bool DecodeBase64 = false;

    public Spliter(string cData) {
      _Data = cData ?? "";
    }

    public void Split() {
      // Split rebuilds the map, and a later duplicate key overwrites an earlier one. Parts with no
      // "=" or starting with "=" are skipped, so "A=1|B=x=y|=z" gives A→"1" and B→"x=y".
      _Values.Clear();
      foreach (string strPart in _Data.Split(Separator)) {
        string strPair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(strPart)) : strPart;
        int intAt = strPair.IndexOf(Separatorb);
        if (intAt > 0) { _Values[strPair.Substring(0, intAt)] = strPair.Substring(intAt + 1); }
      }
    }

    public string this[string cKey] {
      get { return _Values.ContainsKey(cKey) ? _Values[cKey] : ""; }
    }
  }
}
