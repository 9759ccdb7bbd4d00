/*
 * Runs SQL for mapped entities through an ADO.NET provider named in the configured connection
 * strings. Entity methods build SELECT, INSERT, UPDATE and DELETE text from AttributeMapping lists
 * and collect values in a list whose positions give the @pN names. They pass both to Run, which
 * binds the values and manages the connection. When Writeable is set, one connection and one
 * transaction stay open across calls until Commit, RollBack or Close; otherwise each command opens
 * and closes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Reflection;

namespace Dot.StreamObject {
  public class StreamContext {
    private ConnectionStringSettings _Settings;
    private DbConnection _Connection;
    private DbTransaction _Transaction;
    public bool Writeable = false;

    /// <summary>
    /// If the name is absent, _Settings is null and the first command fails when it reads the
    /// provider name.
    /// </summary>
    public StreamContext(string dbName) {
      _Settings = ConfigurationManager.ConnectionStrings[dbName];
    }

    //**************************************************************
    //*** Begin_of_Entity ***
    //**************************************************************
    public List<T> RetrieveEntitys<T>(CriteriaRetrieve objRetrieve) where T : EntityObject, new() {
      // Each entity is created as the criteria's EntityType, so T must match that type or the cast
      // throws InvalidCastException.
      List<T> objEntitys = new List<T>();
      foreach (EntityObject objEntity in Retrieve(objRetrieve)) {
        objEntitys.Add((T) objEntity);
      }
      return objEntitys;
    }

    public EntityObject RetrieveEntity(CriteriaRetrieve objRetrieve) {
      // Top is set on the caller's criteria object, so it stays 1 if that object is reused.
      objRetrieve.Top = 1;
      List<EntityObject> objEntitys = Retrieve(objRetrieve);
      return objEntitys.Count == 0 ? null : objEntitys[0];
    }

    public void RetrieveEntity(EntityObject objEntity) {
      CriteriaRetrieve objRetrieve = new CriteriaRetrieve(objEntity.GetType());
      Condition objCondition = objRetrieve.NewCondition();
      // Only key properties become equality terms; with no key the condition is empty and the
      // first row the query returns is taken.
      foreach (AttributeMapping objMapping in objRetrieve.Mappings) {
        if (objMapping.PrimaryKey) { objCondition.Equals(objMapping.ColumnName, objMapping.Property.GetValue(objEntity, null)); }
      }
      objRetrieve.Top = 1;
      // At most one row is read; when none is found the entity is left unchanged and Verified
      // keeps its old value.
      foreach (EntityObject objFound in Retrieve(objRetrieve)) {
        foreach (AttributeMapping objMapping in objRetrieve.Mappings) {
          // Copies every mapped property, including those whose column was NULL and so hold the
          // default of a fresh instance.
          objMapping.Property.SetValue(objEntity, objMapping.Property.GetValue(objFound, null), null);
        }
        objEntity.Verified = true;
      }
    }

    // Insert when the entity is not stored yet, else update it by its key.
    public void SaveChanges(EntityObject objEntity) {
      List<AttributeMapping> objMappings = AttributeMapping.Of(objEntity.GetType());
      List<object> objArgs = new List<object>();
      string strColumns = "", strValues = "", strSet = "";
      foreach (AttributeMapping objMapping in objMappings) {
        object Value = objMapping.Property.GetValue(objEntity, null);
        // A DateTime left at MinValue is written as NULL; Retrieve skips NULL columns, so on
        // reading the property keeps its initial value.
        if (Value is DateTime && (DateTime) Value == DateTime.MinValue) { Value = DBNull.Value; }
        objArgs.Add(Value);
        strColumns += (strColumns == "" ? "" : ",") + QuoteName(objMapping.ColumnName);
        strValues += (strValues == "" ? "" : ",") + "@p" + (objArgs.Count - 1);
        // The same @pN number serves the INSERT value list and the SET list, so one argument list
        // fits either statement.
        strSet += (strSet == "" ? "" : ",") + QuoteName(objMapping.ColumnName) + "=@p" + (objArgs.Count - 1);
      }
      if (objEntity.Verified) {
        // KeyWhere appends the key values after the column values, so with 16 columns the WHERE
        // starts at @p16; the table name comes from the first mapping.
        Execute("UPDATE " + QuoteName(objMappings[0].TableName) + " SET " + strSet + KeyWhere(objEntity, objMappings, objArgs), objArgs);
      } else {
        Execute("INSERT INTO " + QuoteName(objMappings[0].TableName) + " (" + strColumns + ") VALUES (" + strValues + ")", objArgs);
        // The entity now counts as stored, so the next SaveChanges updates it.
        objEntity.Verified = true;
      }
    }

    public void DeleteEntity(EntityObject objEntity) {
      List<AttributeMapping> objMappings = AttributeMapping.Of(objEntity.GetType());
      List<object> objArgs = new List<object>();
      // Key values are the only arguments and are numbered from @p0; with no key column the WHERE
      // is empty and the DELETE has no filter.
      Execute("DELETE FROM " + QuoteName(objMappings[0].TableName) + KeyWhere(objEntity, objMappings, objArgs), objArgs);
      objEntity.Verified = false;
    }

    private string KeyWhere(EntityObject objEntity, List<AttributeMapping> objMappings, List<object> objArgs) {
      string strWhere = "";
      foreach (AttributeMapping objMapping in objMappings) {
        if (!objMapping.PrimaryKey) { continue; }
        objArgs.Add(objMapping.Property.GetValue(objEntity, null));
        strWhere += (strWhere == "" ? " WHERE " : " AND ") + QuoteName(objMapping.ColumnName) + "=@p" + (objArgs.Count - 1);
      }
      return strWhere;
    }

    private List<EntityObject> Retrieve(CriteriaRetrieve objRetrieve) {
      List<object> objArgs = new List<object>();
      string strColumns = "";
      foreach (AttributeMapping objMapping in objRetrieve.Mappings) {
        strColumns += (strColumns == "" ? "" : ",") + QuoteName(objMapping.ColumnName);
      }
      // Condition terms start at @p0 because objArgs is empty here.
      string strWhere = objRetrieve.Root.Sql(objArgs);
      string strSql = "SELECT " + strColumns + " FROM " + QuoteName(objRetrieve.Mappings[0].TableName)
        + (strWhere == "" ? "" : " WHERE " + strWhere) + objRetrieve.OrderBySql;
      List<EntityObject> objEntitys = new List<EntityObject>();
      // Top limits the rows taken from the reader, not the SQL text.
      foreach (object[] objRow in Rows(strSql, objArgs, objRetrieve.Top, null)) {
        EntityObject objEntity = (EntityObject) Activator.CreateInstance(objRetrieve.EntityType);
        for (int i = 0; i < objRow.Length; i++) {
          // Value i of the row belongs to mapping i, since the SELECT list was built from the same
          // Mappings in the same order.
          PropertyInfo objProperty = objRetrieve.Mappings[i].Property;
          if (objRow[i] != DBNull.Value) {
            // ChangeType converts provider types, e.g. an Int32 value into a decimal property;
            // NULL columns keep the new instance's default.
            objProperty.SetValue(objEntity, Convert.ChangeType(objRow[i], objProperty.PropertyType, System.Globalization.CultureInfo.InvariantCulture), null);
          }
        }
        // Rows read from the table count as stored, so a later SaveChanges updates them.
        objEntity.Verified = true;
        objEntitys.Add(objEntity);
      }
      return objEntitys;
    }
    //**************************************************************
    //*** End_of_Entity ***
    //**************************************************************

    //**************************************************************
    //*** Begin_of_Command ***
    //**************************************************************
    // A writeable context keeps one connection and transaction until Commit, RollBack or Close;
    // any other opens a connection for each command.
    internal T Run<T>(string strSql, IList<object> objArgs, Func<DbCommand, T> objWork) {
      if (_Connection == null) {
        DbProviderFactory objFactory = DbProviderFactories.GetFactory(_Settings.ProviderName);
        _Connection = objFactory.CreateConnection();
        _Connection.ConnectionString = _Settings.ConnectionString;
        _Connection.Open();
      }
      try {
        // A transaction begins at the first command after creation, Commit or RollBack, since
        // those clear _Transaction.
        if (Writeable && _Transaction == null) { _Transaction = _Connection.BeginTransaction(); }
        using (DbCommand objCommand = _Connection.CreateCommand()) {
          objCommand.CommandText = strSql;
          objCommand.Transaction = _Transaction;
          for (int i = 0; objArgs != null && i < objArgs.Count; i++) {
            DbParameter objParameter = objCommand.CreateParameter();
            // Parameter names follow list positions and match the @pN text the callers built; null
            // values become DBNull.
            objParameter.ParameterName = "@p" + i;
            objParameter.Value = objArgs[i] ?? DBNull.Value;
            objCommand.Parameters.Add(objParameter);
          }
          return objWork(objCommand);
        }
      } finally {
        // Runs after objWork returns, so a reader must be consumed inside objWork before a
        // non-writeable connection closes.
        if (!Writeable) { Close(); }
      }
    }

    internal int Execute(string strSql, IList<object> objArgs) {
      return Run(strSql, objArgs, objCommand => objCommand.ExecuteNonQuery());
    }

    // Reads the rows of a query (at most top when top > 0), and the names of its columns into names.
    internal List<object[]> Rows(string strSql, IList<object> objArgs, int top, List<string> names) {
      return Run(strSql, objArgs, objCommand => {
        List<object[]> objRows = new List<object[]>();
        using (DbDataReader objReader = objCommand.ExecuteReader()) {
          for (int i = 0; names != null && i < objReader.FieldCount; i++) { names.Add(objReader.GetName(i)); }
          // The count is checked before Read, so top 1 reads exactly one row at most; top 0 or
          // below reads all rows.
          while ((top <= 0 || objRows.Count < top) && objReader.Read()) {
            object[] objRow = new object[objReader.FieldCount];
            objReader.GetValues(objRow);
            objRows.Add(objRow);
          }
        }
        return objRows;
      });
    }

    public static string QuoteName(string strName) {
      // Doubles embedded quotes and splits on dots: a.b"c becomes "a"."b""c".
      return "\"" + strName.Replace("\"", "\"\"").Replace(".", "\".\"") + "\"";
    }

    public static string QuoteValue(string strValue) {
      return "'" + strValue.Replace("'", "''") + "'";
    }

    public void Commit() {
      if (_Transaction != null) { _Transaction.Commit(); }
      // Cleared even when there was no transaction, so the next command in a writeable context
      // begins a fresh one.
      _Transaction = null;
    }

    public void RollBack() {
      if (_Transaction != null) { _Transaction.Rollback(); }
      _Transaction = null;
    }

    public void Close() {
      // Rolls back uncommitted work first, so closing after writes without Commit discards them.
      RollBack();
      if (_Connection != null) { _Connection.Close(); }
      _Connection = null;
    }
    //**************************************************************
    //*** End_of_Command ***
    //**************************************************************
  }

  public class QueryRows {
    private StreamContext Trans;
    private List<object[]> _Rows = new List<object[]>();
    private int _Index = 0;
    public string CommandText = "";
    public int Top = 0;

    public QueryRows(StreamContext objTrans) {
      Trans = objTrans;
    }

    public void Open() {
      // Reads all rows at once, up to Top, and resets the position; no arguments are bound, so
      // CommandText can use no @pN names.
      _Rows = Trans.Rows(CommandText, null, Top, null);
      _Index = 0;
    }

    public bool EOF {
      get { return _Index >= _Rows.Count; }
    }

    public object this[int i] {
      get { return _Rows[_Index][i]; }
    }

    public void MoveNext() {
      _Index++;
    }

    public void Close() {
      // Empties the rows, so EOF is true afterwards.
      _Rows = new List<object[]>();
    }
  }
}
