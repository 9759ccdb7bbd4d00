/*
 * Static helpers and small lookup classes over ZZ tables: live sessions, captions, settings,
 * column defaults, column flags, key counters and custom fields. ZZGeneral.Rows runs a query and
 * turns each result row into a VContexts keyed by column name, with every value as an
 * invariant-culture string; all the lookups go through it. Most classes query through a
 * StreamContext set in Trans, which must be assigned before their methods run. XLiveManagement and
 * ZZCaptions instead open a new StreamContext on their DbName for each query. ZZTrace appends log
 * lines under a process-wide lock.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework {
  public class ZZGeneral {
    public static string Base64Encoder(string cValue) {
      return Convert.ToBase64String(Encoding.UTF8.GetBytes(cValue));
    }

    // The value of the current request, or "".
    public static string XRequest(string cName) {
      // Outside a request HttpContext.Current is null, so this returns "", and a missing parameter
      // also gives "".
      return HttpContext.Current == null ? "" : HttpContext.Current.Request[cName] ?? "";
    }

    public static string DbName() {
      // Returns null when the key is absent from appSettings.
      return ConfigurationManager.AppSettings["DbName"];
    }

    // The rows of a query whose values @p0, @p1... are args.
    public static List<VContexts> Rows(StreamContext objTrans, string cSql, params object[] args) {
      List<string> objNames = new List<string>();
      List<VContexts> objRows = new List<VContexts>();
      XConvert objConvert = new XConvert();
      // objNames is read by the same index as each row's values array, so the names must follow
      // the column order of the result.
      foreach (object[] objValues in objTrans.Rows(cSql, args, 0, objNames)) {
        VContexts objRow = new VContexts();
        // Null and DBNull become "", so every value stored in a row is a string.
        for (int i = 0; i < objValues.Length; i++) { objRow[objNames[i]] = objConvert.ToString(objValues[i]); }
        objRows.Add(objRow);
      }
      return objRows;
    }
  }

  // Writes to App_Data/ixlelin.log.
  public class ZZTrace {
    /// <summary>
    /// Off by default; only Debug checks it, while Error always writes.
    /// </summary>
    public static bool IXLELIN_DEBUG_LOG = false;

    public static void Debug(string cFile, string cText) {
      if (IXLELIN_DEBUG_LOG) { Write("DEBUG", cFile, cText); }
    }

    public static void Error(string cFile, string cText) {
      Write("ERROR", cFile, cText);
    }

    public static void Error(string cFile, Exception ex) {
      Write("ERROR", cFile, ex.ToString());
    }

    private static void Write(string cLevel, string cFile, string cText) {
      // Uses the DataDirectory set on the app domain, else the current directory ".".
      string strDir = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? ".";
      // Locking on the type serializes appends from concurrent requests within this process.
      lock (typeof(ZZTrace)) {
        File.AppendAllText(Path.Combine(strDir, "ixlelin.log"), DateTime.Now.ToString("s") + " " + cLevel + " " + cFile + " " + cText + Environment.NewLine);
      }
    }
  }

  // The signed-on sessions ("live blocks"): LOGON_ID and LOGON_LANG of each.
  public class XLiveManagement {
    /// <summary>
    /// One shared instance; set DbName on it, and each lookup then opens a new StreamContext for
    /// that database.
    /// </summary>
    private static XLiveManagement _Instance = new XLiveManagement();
    public string DbName = "";

    public static XLiveManagement getInstance() {
      return _Instance;
    }

    public VContexts this[string cLiveBlock] {
      get {
        List<VContexts> objRows = ZZGeneral.Rows(new StreamContext(DbName), "SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK=@p0", cLiveBlock);
        // An unknown live block gives an empty VContexts rather than null; only the first row is
        // used.
        return objRows.Count == 0 ? new VContexts() : objRows[0];
      }
    }
  }

  public class ZZCaptions {
    private Dictionary<string, string> _Captions = new Dictionary<string, string>();
    public string DbName = "";

    public void LoadCaption() {
      // Must run before Caption. Keys join UID_CODE and LABEL_ID with "|", and a later duplicate
      // row replaces an earlier one.
      foreach (VContexts objRow in ZZGeneral.Rows(new StreamContext(DbName), "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION")) {
        _Captions[objRow["UID_CODE"] + "|" + objRow["LABEL_ID"]] = objRow["CAPTION"];
      }
    }

    // The stored caption, else the label id itself.
    public string Caption(string cUID_CODE, string cLabelId) {
      return _Captions.ContainsKey(cUID_CODE + "|" + cLabelId) ? _Captions[cUID_CODE + "|" + cLabelId] : cLabelId;
    }
  }

  public class ZZSetting {
    public string ZZLOGON_ID = "";
    public StreamContext Trans;

    // The user's value, else the common one, else cDefault, is "YES".
    public bool getBoolean(string cSettingCode, string cDefault) {
      // ORDER BY LOGON_ID DESC puts the user's own row ahead of the common '' row, because any
      // non-empty id sorts after ''.
      List<VContexts> objRows = ZZGeneral.Rows(Trans, "SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE=@p0 AND LOGON_ID IN ('', @p1) ORDER BY LOGON_ID DESC", cSettingCode, ZZLOGON_ID);
      // Case is ignored, so "yes" and "Yes" give true; any other text gives false.
      return (objRows.Count == 0 ? cDefault : objRows[0]["SETTING_VALUE"]).ToUpperInvariant() == "YES";
    }
  }

  // The defaults the screen holds for its columns.
  public class ZZDefault {
    public string UID_CODE = "";
    public string ZZLiveBlock = "";
    public StreamContext Trans;
    public string ZZLOGON_ID = "";

    public string getDefault(string cColumn, string cValue) {
      List<VContexts> objRows = ZZGeneral.Rows(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE=@p0 AND COLUMN_NAME=@p1", UID_CODE, cColumn);
      // Falls back to the value passed in when the screen has no default for the column.
      return objRows.Count == 0 ? cValue : objRows[0]["DEFAULT_VALUE"];
    }

    public decimal getDefault(string cColumn, decimal dValue) {
      XConvert objConvert = new XConvert();
      // Round-trips through strings. dValue 5 goes in as "5", a stored "12.50" comes back as
      // 12.50, and an unparsable stored value comes back as 0.
      return objConvert.ToDecimal(getDefault(cColumn, objConvert.ToString(dValue)));
    }
  }

  public class ZZCOLUMN {
    public StreamContext Trans;
    public bool PK_COLUMN_BIT = false;

    public void getDefault(string cTableName, string cColumnName) {
      List<VContexts> objRows = ZZGeneral.Rows(Trans, "SELECT PK_COLUMN_BIT FROM ZZCOLUMN WHERE TABLE_NAME=@p0 AND COLUMN_NAME=@p1", cTableName, cColumnName);
      // Only the stored text "1" sets the flag; when there is no row it stays false.
      PK_COLUMN_BIT = objRows.Count > 0 && objRows[0]["PK_COLUMN_BIT"] == "1";
    }
  }

  // The next number of a prefix, e.g. UID02802C000001, counted in the transaction of Trans.
  public class ZZHDKeyLib {
    public StreamContext Trans;
    public string PREFIX_CODE = "";
    public string DT_NO = "";

    public void Process() {
      // Increments first. When Execute returns 0 the prefix has no row yet, so its counter is
      // created at 1.
      if (Trans.Execute("UPDATE ZZHDKEY SET LAST_NO = LAST_NO + 1 WHERE PREFIX_CODE=@p0", new object[] { PREFIX_CODE }) == 0) {
        Trans.Execute("INSERT INTO ZZHDKEY (PREFIX_CODE, LAST_NO) VALUES (@p0, 1)", new object[] { PREFIX_CODE });
      }
      // Reads the counter back through the same Trans after the update.
      int intLastNo = ZZGeneral.Rows(Trans, "SELECT LAST_NO FROM ZZHDKEY WHERE PREFIX_CODE=@p0", PREFIX_CODE)[0].getInteger("LAST_NO");
      // D6 pads to at least six digits: LAST_NO 42 gives PREFIX_CODE + "000042", and values above
      // 999999 simply get longer.
      DT_NO = PREFIX_CODE + intLastNo.ToString("D6");
    }
  }

  // The custom fields of a screen.
  public class ZZCDF {
    public string UID_CODE = "";
    public StreamContext Trans;
    public List<VContexts> ZZCDFS = new List<VContexts>();

    public void Process() {
      // Replaces the whole list; ORDINAL sets the field order.
      ZZCDFS = ZZGeneral.Rows(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE=@p0 ORDER BY ORDINAL", UID_CODE);
    }
  }
}
