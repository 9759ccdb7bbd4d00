/*
 * Hosts the web application in its own ASP.NET application domain so tests can request the page
 * and run SQL on its database. PageFixture copies the test assembly into the site's bin and
 * creates PageHost there, and PageHost as a MarshalByRefObject is called across the domain
 * boundary. PageTests resets the database in its constructor, builds requests as query strings,
 * and reads fields and messages out of the returned HTML.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.UserPanel;
using Xunit;

namespace Ixlelin.Tests {
  // Runs inside the web application's domain, on a database of its own made from App_Data/ixlelin.sql.
  public class PageHost : MarshalByRefObject {
    public void Reset(string cDir) {
      // Sql reads the database folder back from DataDirectory.
      AppDomain.CurrentDomain.SetData("DataDirectory", cDir);
      // The file is deleted and then the schema script is run again, so each reset starts from the
      // script's contents.
      File.Delete(Path.Combine(cDir, "ixlelin.db"));
      Sql(File.ReadAllText(Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "ixlelin.sql")));
    }

    public string Sql(string cSql) {
      string strDir = (string) AppDomain.CurrentDomain.GetData("DataDirectory");
      using (DbConnection objConnection = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection()) {
        objConnection.ConnectionString = "Data Source=" + Path.Combine(strDir, "ixlelin.db");
        objConnection.Open();
        DbCommand objCommand = objConnection.CreateCommand();
        objCommand.CommandText = cSql;
        // Returns the first column of the first row as text, or "" when there is no row.
        return Convert.ToString(objCommand.ExecuteScalar());
      }
    }

    public string Get(string cQuery) {
      StringWriter objWriter = new StringWriter();
      // The request runs through the ASP.NET pipeline in this domain, with the output captured in
      // the writer.
      HttpRuntime.ProcessRequest(new PageRequest(cQuery, objWriter));
      return objWriter.ToString();
    }

    // A GET of the page (Mono's SimpleWorkerRequest takes a page path with folders as path info).
    private class PageRequest : SimpleWorkerRequest {
      private const string PAGE = "/aspx/UserPanel/UID02802C.aspx";

      public PageRequest(string cQuery, TextWriter objWriter) : base("UID02802C.aspx", cQuery, objWriter) {
      }

      /// <summary>
      /// Every path points at the one screen page, whatever the query.
      /// </summary>
      public override string GetUriPath() { return PAGE; }
      public override string GetFilePath() { return PAGE; }
      public override string GetPathInfo() { return ""; }
      public override string GetFilePathTranslated() { return HttpRuntime.AppDomainAppPath + PAGE.Substring(1); }
    }

    // UID02802CM.Search as the controller joins it: the rows "VQT_DMI PK_DATA" and the messages.
    public string Search(string cLOGON_ID, int intTop, string cT1, string cV1, string cT2, string cV2) {
      // Calls the model directly, without a request, and closes the transaction afterwards.
      StreamContext objTrans = new StreamContext(ZZGeneral.DbName());
      UID02802CM objModel = new UID02802CM();
      objModel.Trans = objTrans;
      objModel.ZZLOGON_ID = cLOGON_ID;
      objModel.Initialize();
      XEventArgs objEventArgs = new XEventArgs();
      objEventArgs.Top = intTop;
      objEventArgs.Data["T1"] = cT1;
      objEventArgs.Data["V1"] = cV1;
      objEventArgs.Data["T2"] = cT2;
      objEventArgs.Data["V2"] = cV2;
      UID02802CE objEntity = objModel.Search(objEventArgs, new UID02802CE());
      objTrans.Close();
      // Rows are joined by ";" and the messages by ",", appended with no separator. A refused user
      // therefore gives just "NotAccessRight".
      return string.Join(";", objEntity.Wxf.Table.Rows.Cast<DataRow>().Select(r => r["VQT_DMI"] + " " + r["PK_DATA"]))
        + string.Join(",", objEntity.Exceptions.Select(e => e.Logistic));
    }
  }

  public class PageFixture {
    /// <summary>
    /// Walks up from the test binaries to the web project folder.
    /// </summary>
    public static readonly string WebRoot = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../src/Ixlelin.Web"));
    public readonly PageHost Host;
    private readonly string _Dir = Path.Combine(Path.GetTempPath(), "ixlelin-tests-" + Guid.NewGuid().ToString("N"));

    public PageFixture() {
      Directory.CreateDirectory(_Dir);
      // The application domain loads PageHost from the site's bin, so the test assembly is copied
      // there, overwriting any earlier copy.
      File.Copy(typeof(PageHost).Assembly.Location, Path.Combine(WebRoot, "bin", "Ixlelin.Tests.dll"), true);
      Host = (PageHost) ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", WebRoot);
    }

    public void Reset() {
      Host.Reset(_Dir);
    }
  }

  [CollectionDefinition("page")]
  public class PageCollection : ICollectionFixture<PageFixture> {
  }

  // Each test starts on a new database; a request is the query string of the page.
  [Collection("page")]
  public abstract class PageTests {
    protected readonly PageHost Host;

    protected PageTests(PageFixture objFixture) {
      // xUnit builds a new test class instance for each test, so every test gets a fresh database.
      objFixture.Reset();
      Host = objFixture.Host;
    }

    protected string Page(string cQuery) {
      return Host.Get(cQuery);
    }

    // Items "UID02802C00000n" with name "Item n" for n in 1..count, under quotation cVQT_NO and security code cCode.
    protected void AddItems(int intCount, string cVQT_NO = "Q1", string cCode = "", int intFrom = 1) {
      for (int i = intFrom; i < intFrom + intCount; i++) {
        // {1:D6} pads the number to six digits: i = 3 gives UID02802C000003, amount 3, "Item 3"
        // and "Note 3".
        Host.Sql(string.Format("INSERT INTO VQTMITM (VQT_NO, VQT_DMI, MITEM_AMT, MITEM_NAME01, MITEM_NAME02, ZSECURITY_CODE1) VALUES ('{0}', 'UID02802C{1:D6}', {1}, 'Item {1}', 'Note {1}', '{2}')", cVQT_NO, i, cCode));
      }
    }

    // The page after an event of the live block on the shown item, with more fields in cMore.
    protected string Fire(string cLiveBlock, string cEventArgs, string cEventStatus, string cVQT_DMI, string cMore = "") {
      // cVQT_DMI is posted as the key field. An empty value means no item is shown.
      return Page("ZZLiveBlock=" + cLiveBlock + "&ZZEventArgs=" + cEventArgs + "&ZZEventStatus=" + cEventStatus + "&Txt_VQTMITM_VQT_DMI=" + cVQT_DMI + cMore);
    }

    protected static string Field(string cHtml, string cName) {
      // Takes the first input with that name, fails the test when there is none, and HTML-decodes
      // its value.
      Match objMatch = Regex.Match(cHtml, "name=\"" + cName + "\" value=\"([^\"]*)\"");
      Assert.True(objMatch.Success, cName + " is not on the page");
      return HttpUtility.HtmlDecode(objMatch.Groups[1].Value);
    }

    protected static string[] Messages(string cHtml) {
      // Each list item is decoded and trimmed, in page order.
      return Regex.Matches(cHtml, "<li>(.*?)</li>").Cast<Match>().Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value).Trim()).ToArray();
    }
  }
}
