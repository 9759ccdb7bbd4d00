/*
 * Builds the filter and sort of a SELECT for one mapped entity type: callers add terms to a tree
 * of Condition objects and ORDER BY columns, and StreamContext turns the tree into parameterized
 * SQL by walking it depth-first. Terms are named @p0, @p1 and so on in the order Sql() appends
 * their values to the shared argument list, so that same list must be the one bound to the
 * command.
 */
using System;
using System.Collections.Generic;

namespace Dot.StreamObject {
  public class CriteriaRetrieve {
    internal Type EntityType;
    internal List<AttributeMapping> Mappings;
    internal Condition Root = new Condition();
    internal string OrderBySql = "";
    // Rows at the most, 0 = all.
    public int Top = 0;

    public CriteriaRetrieve(Type objType) {
      EntityType = objType;
      Mappings = AttributeMapping.Of(objType);
    }

    /// <summary>
    /// Returns the root itself, not a new child, so repeated calls add to the same AND-ed terms;
    /// Condition.NewCondition() makes an OR branch.
    /// </summary>
    public Condition NewCondition() {
      return Root;
    }

    public void OrderBy(string cColumn, bool bolAsc) {
      // Each call appends one column: OrderBy("A", true) then OrderBy("B", false) gives ' ORDER BY
      // "A" ASC,"B" DESC'.
      OrderBySql += (OrderBySql == "" ? " ORDER BY " : ",") + StreamContext.QuoteName(cColumn) + (bolAsc ? " ASC" : " DESC");
    }
  }

  // The own terms of a condition are AND-ed; its children are OR-ed together and AND-ed with them.
  public class Condition {
    private List<object[]> _Terms = new List<object[]>();
    private List<Condition> _Children = new List<Condition>();

    public void Equals(string cColumn, object Value) { _Terms.Add(new object[] { cColumn, "=", Value }); }
    public void GreaterThan(string cColumn, object Value) { _Terms.Add(new object[] { cColumn, ">", Value }); }
    public void LessThan(string cColumn, object Value) { _Terms.Add(new object[] { cColumn, "<", Value }); }

    // Lookup match of data anywhere in the column; an empty column is skipped.
    public void Expression(string cColumn, string cData) {
      if (cColumn != "") { _Terms.Add(new object[] { cColumn, "LIKE", "%" + cData + "%" }); }
    }

    public Condition NewCondition() {
      Condition objChild = new Condition();
      _Children.Add(objChild);
      return objChild;
    }

    internal string Sql(List<object> objArgs) {
      string strSql = "";
      foreach (object[] objTerm in _Terms) {
        objArgs.Add(objTerm[2]);
        strSql += (strSql == "" ? "" : " AND ") + StreamContext.QuoteName((string) objTerm[0]) + " " + objTerm[1] + " @p" + (objArgs.Count - 1);
      }
      string strChildren = "";
      foreach (Condition objChild in _Children) {
        string strChild = objChild.Sql(objArgs);
        if (strChild != "") { strChildren += (strChildren == "" ? "" : " OR ") + "(" + strChild + ")"; }
      }
      if (strChildren != "") { strSql += (strSql == "" ? "" : " AND ") + "(" + strChildren + ")"; }
      return strSql;
    }
  }
}
