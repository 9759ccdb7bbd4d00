/*
 * Maps the VQTMITM table as an entity with sixteen properties, each backed by a private field.
 * VQT_DMI is the only key column, so StreamContext matches rows by it alone in UPDATE, DELETE and
 * key lookups. The order in which AttributeMapping.Of returns these properties sets the SELECT
 * column order and the @pN numbering on save.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity {
  public class VQTMITMEntity : EntityObject {
    /// <summary>
    /// VQT_NO is not a key, so SaveChanges on a stored entity can change it; every row sharing the
    /// VQT_DMI is updated.
    /// </summary>
    [AttributeMapping(TableName="VQTMITM", ColumnName="VQT_NO")]
    public string VQT_NO {
      get { return _VQT_NO; }
      set { _VQT_NO = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="VQT_DMI", PrimaryKey=true)]
    public string VQT_DMI {
      get { return _VQT_DMI; }
      set { _VQT_DMI = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="MITEM_AMT")]
    public decimal MITEM_AMT {
      // The default 0 is written as 0, not NULL; on save only a DateTime at MinValue becomes NULL.
      get { return _MITEM_AMT; }
      set { _MITEM_AMT = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="MITEM_NAME01")]
    public string MITEM_NAME01 {
      get { return _MITEM_NAME01; }
      set { _MITEM_NAME01 = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="MITEM_NAME02")]
    public string MITEM_NAME02 {
      get { return _MITEM_NAME02; }
      set { _MITEM_NAME02 = value; }
    }

    /// <summary>
    /// Left at MinValue, ZADD_DATE is saved as NULL, and a NULL read back leaves MinValue from the
    /// field initializer.
    /// </summary>
    [AttributeMapping(TableName="VQTMITM", ColumnName="ZADD_DATE")]
    public DateTime ZADD_DATE {
      get { return _ZADD_DATE; }
      set { _ZADD_DATE = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="ZADD_USER")]
    public string ZADD_USER {
      get { return _ZADD_USER; }
      set { _ZADD_USER = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="ZCHG_DATE")]
    public DateTime ZCHG_DATE {
      get { return _ZCHG_DATE; }
      set { _ZCHG_DATE = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="ZCHG_USER")]
    public string ZCHG_USER {
      get { return _ZCHG_USER; }
      set { _ZCHG_USER = value; }
    }

    /// <summary>
    /// ZSECURITY_CODE1 to 6 are the columns WebCellsPanel filters on, each matched to the user's
    /// SECURITY_CODE1 to 6.
    /// </summary>
    [AttributeMapping(TableName="VQTMITM", ColumnName="ZSECURITY_CODE1")]
    public string ZSECURITY_CODE1 {
      get { return _ZSECURITY_CODE1; }
      set { _ZSECURITY_CODE1 = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="ZSECURITY_CODE2")]
    public string ZSECURITY_CODE2 {
      get { return _ZSECURITY_CODE2; }
      set { _ZSECURITY_CODE2 = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="ZSECURITY_CODE3")]
    public string ZSECURITY_CODE3 {
      get { return _ZSECURITY_CODE3; }
      set { _ZSECURITY_CODE3 = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="ZSECURITY_CODE4")]
    public string ZSECURITY_CODE4 {
      get { return _ZSECURITY_CODE4; }
      set { _ZSECURITY_CODE4 = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="ZSECURITY_CODE5")]
    public string ZSECURITY_CODE5 {
      get { return _ZSECURITY_CODE5; }
      set { _ZSECURITY_CODE5 = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="ZSECURITY_CODE6")]
    public string ZSECURITY_CODE6 {
      get { return _ZSECURITY_CODE6; }
      set { _ZSECURITY_CODE6 = value; }
    }

    [AttributeMapping(TableName="VQTMITM", ColumnName="ZSECURITY_RIGHT")]
    public int ZSECURITY_RIGHT {
      get { return _ZSECURITY_RIGHT; }
      set { _ZSECURITY_RIGHT = value; }
    }

    /// <summary>
    /// Strings start as "", so a new entity saves empty text rather than NULL, and a NULL column
    /// read back leaves "".
    /// </summary>
    private string _VQT_NO = "";
    private string _VQT_DMI = "";
    private decimal _MITEM_AMT = 0;
    private string _MITEM_NAME01 = "";
    private string _MITEM_NAME02 = "";
    private DateTime _ZADD_DATE = DateTime.MinValue;
    private string _ZADD_USER = "";
    private DateTime _ZCHG_DATE = DateTime.MinValue;
    private string _ZCHG_USER = "";
    private string _ZSECURITY_CODE1 = "";
    private string _ZSECURITY_CODE2 = "";
    private string _ZSECURITY_CODE3 = "";
    private string _ZSECURITY_CODE4 = "";
    private string _ZSECURITY_CODE5 = "";
    private string _ZSECURITY_CODE6 = "";
    private int _ZSECURITY_RIGHT = 0;
  }
}
