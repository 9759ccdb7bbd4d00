/*
 * Turns a stored statement into a SELECT string. ZZSQLStatement.Process reads a ZZSQL row and
 * fills a new ZZQLite with its FROM, ORDER BY, Restrict and one mapping per listed column. Callers
 * may then add WHERE parts and set Offset, and must call Make to get the text in SQLStatement.
 * WHERE parts are joined with AND, column names pass through StreamContext.QuoteName and values
 * through StreamContext.QuoteValue. From and OrderBy are inserted exactly as stored.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework {
  // A stored statement: its columns "TABLE.COLUMN;...", its FROM and its ORDER BY.
  public class ZZSQLStatement {
    public StreamContext Trans;
    public string UID_CODE = "";
    public string ZZLiveBlock = "";
    // Rows at the most, 0 = all.
    public int Restrict = 0;
    public ZZQLite oZZQLite;

    public void Process(string cUSQL_CODE) {
      // Needs a ZZSQL row for the code, and only the first row is read. Each call builds a new
      // ZZQLite with the Restrict value current at that moment, so set Restrict first.
      List<VContexts> objRows = ZZGeneral.Rows(Trans, "SELECT SQL_COLUMNS, SQL_FROM, SQL_ORDER FROM ZZSQL WHERE USQL_CODE=@p0", cUSQL_CODE);
      oZZQLite = new ZZQLite();
      oZZQLite.From = objRows[0]["SQL_FROM"];
      oZZQLite.OrderBy = objRows[0]["SQL_ORDER"];
      oZZQLite.Restrict = Restrict;
      foreach (string strColumn in objRows[0]["SQL_COLUMNS"].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
        AttributeMapping objMapping = new AttributeMapping();
        // Each entry needs a '.': the text before the first '.' is the table and the rest is the
        // column, so "ORDERS.ORDER_NO" gives ORDERS and ORDER_NO.
        objMapping.TableName = strColumn.Substring(0, strColumn.IndexOf('.'));
        objMapping.ColumnName = strColumn.Substring(strColumn.IndexOf('.') + 1);
        objMapping.Name = objMapping.ColumnName;
        oZZQLite.AttributeMappings.Add(objMapping);
      }
    }
  }

  public class ZZQLite {
    private string _Where = "";
    public string From = "";
    public string OrderBy = "";
    public int Restrict = 0;
    public int Offset = 0;
    public string SQLStatement = "";
    public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();

    // A lookup match of value in one column (cKind "") or in any of the ";"-separated columns (cKind "ZZLOOKUP_ANY_COLUMN").
    public void AddXWhereClause(string cKind, string cColumns, string cValue) {
      // An empty column list or an empty value adds no condition.
      if (cColumns == "" || cValue == "") { return; }
      string strWhere = "";
      string[] strColumns = cKind == "ZZLOOKUP_ANY_COLUMN" ? cColumns.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries) : new string[] { cColumns };
      foreach (string strColumn in strColumns) {
        // Each column gets a contains match. Columns "A;B" with value x give A LIKE '%x%' OR B
        // LIKE '%x%', in the form produced by the StreamContext quoting.
        strWhere += (strWhere == "" ? "" : " OR ") + StreamContext.QuoteName(strColumn) + " LIKE " + StreamContext.QuoteValue("%" + cValue + "%");
      }
      // The parentheses keep the ORs together when this is ANDed with other conditions.
      _Where += (_Where == "" ? "" : " AND ") + "(" + strWhere + ")";
    }

    public void AddWhereClause(string cColumn, string cValue) {
      if (cColumn == "" || cValue == "") { return; }
      _Where += (_Where == "" ? "" : " AND ") + StreamContext.QuoteName(cColumn) + "=" + StreamContext.QuoteValue(cValue);
    }

    public void Make() {
      string strColumns = "";
      foreach (AttributeMapping objMapping in AttributeMappings) {
        strColumns += (strColumns == "" ? "" : ", ") + StreamContext.QuoteName(objMapping.TableName + "." + objMapping.ColumnName);
      }
      // LIMIT and OFFSET are added only when Restrict > 0, and Offset is ignored otherwise.
      // Restrict 20 with Offset 40 appends " LIMIT 20 OFFSET 40".
      SQLStatement = "SELECT " + strColumns + " FROM " + From + (_Where == "" ? "" : " WHERE " + _Where)
        + (OrderBy == "" ? "" : " ORDER BY " + OrderBy) + (Restrict > 0 ? " LIMIT " + Restrict + " OFFSET " + Offset : "");
    }
  }
}
