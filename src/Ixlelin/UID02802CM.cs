/*
 * Runs the business operations behind one maintenance screen for VQTMITM rows: paged search,
 * single-record navigation and lookup, validation, defaults, add, update and delete. A caller sets
 * the inherited Trans, ZZLiveBlock and ZZLOGON_ID, calls Initialize to pass them to the default,
 * permission, setting and conversion helpers, and then calls the operations. Each operation first
 * checks a document right for UID02802C. When that check or validation fails, it records a
 * LogisticException on the entity and returns the entity. Retrieves, Update and Delete build
 * criteria on the shared objCondition field and add row-level data-permission conditions before
 * querying. They then copy the stored row's values, audit stamps and security codes back onto the
 * screen entity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Web;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Dot.StreamObject;

namespace Ixlelin.UserPanel {
  public class UID02802CM : BLogic {
    private const string ZFILE_NAME = "UID02802CM";
    private const String IXLELIN_EDITION = "MIN";
    /// <summary>
    /// Criteria object reused by Update and Delete; Retrieves declares a local of the same name and
    /// leaves this field untouched.
    /// </summary>
    private CriteriaRetrieve objRetrieveEntity;
    /// <summary>
    /// Root condition of the query built last; Retrieves, Update and Delete each replace it before
    /// adding predicates, so it carries nothing from one call to the next.
    /// </summary>
    private Condition objCondition;
    /// <summary>
    /// Supplies default field values for Default; its UID_CODE is set in the constructor and its
    /// transaction context in Initialize.
    /// </summary>
    private ZZDefault objDefault = new ZZDefault();
    /// <summary>
    /// Row-level permission helper bound to VQTMITM; it narrows queries with access, update or
    /// delete conditions and supplies the security codes stamped on new rows.
    /// </summary>
    private ZZDataPermission _DataPermission = new ZZDataPermission();
    /// <summary>
    /// Checks the per-operation document rights ACCESS, ADDNEW, UPDATE and DELETE for UID02802C.
    /// </summary>
    private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
    /// <summary>
    /// User settings; only ZZOrderByAsc is read, and it decides the navigation sort direction.
    /// </summary>
    private ZZSetting _Setting = new ZZSetting();
    private XConvert _Convert = new XConvert();

    public UID02802CM() {
      objDefault.UID_CODE = "UID02802C";
    }

    /// <summary>
    /// Must run before any other operation, because it copies the inherited transaction, live block
    /// and logon id into helpers that have none of their own until then; DataAccessRight is called
    /// once here for VQTMITM.
    /// </summary>
    public void Initialize() {
      objDefault.ZZLiveBlock = ZZLiveBlock;
      objDefault.Trans = Trans;
      objDefault.ZZLOGON_ID = ZZLOGON_ID;

      _Convert.ZZLiveBlock = ZZLiveBlock;
      _Convert.Trans = Trans;

      _DataPermission.ZZLiveBlock = ZZLiveBlock;
      _DataPermission.Trans = Trans;
      _DataPermission.TABLE_NAME = "VQTMITM";
      _DataPermission.ZZLOGON_ID = ZZLOGON_ID;
      _DataPermission.DataAccessRight();

      _DocsPermission.ZZLiveBlock = ZZLiveBlock;
      _DocsPermission.Trans = Trans;

      _Setting.ZZLOGON_ID = ZZLOGON_ID;
      _Setting.Trans = Trans;
    }

    /// <summary>
    /// Trims the key, then records one DataMiss exception for each required field that is null or
    /// empty; MITEM_NAME02 is optional. Errors accumulate, so a row missing both amount and name
    /// gets two entries. VQT_DMI must be non-null because it is trimmed unconditionally.
    /// </summary>
    public UID02802CE Verify(UID02802CE _Entity) {
      _Entity.VQT_DMI = _Entity.VQT_DMI.Trim();

      if (Util.IsNullOrEmpty(_Entity.MITEM_AMT)) { _Entity.Exceptions.Add(new LogisticException("MITEM_AMT", "DataMiss", "")); }
      if (Util.IsNullOrEmpty(_Entity.MITEM_NAME01)) { _Entity.Exceptions.Add(new LogisticException("MITEM_NAME01", "DataMiss", "")); }
      return _Entity;
    }

    /// <summary>
    /// Verifies each entity in order and returns a new list holding the same instances, since the
    /// single-entity overload mutates and returns its argument; an empty input gives an empty list.
    /// </summary>
    public List<UID02802CE> Verify(List<UID02802CE> _Entitys) {
      List<UID02802CE> _Entities = new List<UID02802CE>();

      foreach (UID02802CE entity in _Entitys) {
        _Entities.Add(Verify(entity));
      }
      return _Entities;
    }

    /// <summary>
    /// Passes each editable field through getDefault, keyed by its field name, so the default
    /// helper configured for UID02802C decides whether to replace or keep the current value.
    /// </summary>
    public UID02802CE Default(UID02802CE _Entity) {
      //--Default set------------------------
      _Entity.VQT_DMI = objDefault.getDefault("VQT_DMI", _Entity.VQT_DMI);

      _Entity.MITEM_AMT = objDefault.getDefault("MITEM_AMT", _Entity.MITEM_AMT);
      _Entity.MITEM_NAME01 = objDefault.getDefault("MITEM_NAME01", _Entity.MITEM_NAME01);
      _Entity.MITEM_NAME02 = objDefault.getDefault("MITEM_NAME02", _Entity.MITEM_NAME02);

      return _Entity;
    }

    /// <summary>
    /// Same in-place defaulting per entity; the returned list keeps input order and references.
    /// </summary>
    public List<UID02802CE> Default(List<UID02802CE> _Entitys) {
      List<UID02802CE> _Entities = new List<UID02802CE>();

      foreach (UID02802CE entity in _Entitys) {
        _Entities.Add(Default(entity));
      }

      return _Entities;
    }

    //**************************************************************
    //*** Begin_of_Search ***
    //**************************************************************
    public UID02802CE Search(XEventArgs objEventArgs, UID02802CE _Entity) {
      //-----------------------------------
      if (!_DocsPermission.AccessRight("UID02802C", ZZLOGON_ID, "ACCESS")) {
        // A missing ACCESS right ends the search with only the exception set; the entity's Wxf is
        // left as it was.
        _Entity.Exceptions.Add(new LogisticException("UID02802C", "NotAccessRight", ""));
        return _Entity;
      }
      //-----------------------------------

      ZZSQLStatement objStatement = new ZZSQLStatement();
      objStatement.Trans = Trans;
      objStatement.UID_CODE = "UID02802C";
      objStatement.ZZLiveBlock = ZZLiveBlock;
      // Row limit is one above the caller's Top, so a Top of 20 fetches at most 21 rows.
      objStatement.Restrict = objEventArgs.Top + 1;
      // Builds the command for query QID02802C; oZZQLite exposes it for the where clauses below.
      objStatement.Process("QID02802C");

      ZZQLite objCommand = objStatement.oZZQLite;
      // Up to three caller-supplied filter pairs come from the Data keys T1/V1, T2/V2 and T3/V3,
      // each passed as one pair to AddXWhereClause.
      objCommand.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
      objCommand.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
      objCommand.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
      // Make runs after all clauses are added, since SQLStatement is read from the command right
      // afterwards.
      objCommand.Make();

      QueryRows objQueryRows = new QueryRows(Trans);
      objQueryRows.CommandText = objCommand.SQLStatement;
      objQueryRows.Top = objStatement.Restrict;
      objQueryRows.Open();

      Wxf _Wxf = new Wxf();

      // Step 1 - Declare the XML schema
      _Wxf.XDeclareStart();
      // Declares one schema entry per attribute mapping; the same mapping order is used below to
      // read columns by position.
      foreach (AttributeMapping attributeMapping in objCommand.AttributeMappings) {
        _Wxf.XDeclare(attributeMapping);
      }
      _Wxf.XDeclareFinal();

      // Step 2 - Add records to the dataset
      ZZCOLUMN objCOLUMN = new ZZCOLUMN();
      objCOLUMN.Trans = Trans;

      // Within each row, the value at index i is stored under the i-th mapping's name, so result
      // column i must correspond to the i-th mapping.
      while (!objQueryRows.EOF) {
        string PK_DATA = "";
        _Wxf.AddNew();
        int i = 0;

        foreach (AttributeMapping attributeMapping in objCommand.AttributeMappings) {
          object Value = objQueryRows[i];
          _Wxf[attributeMapping.Name] = Value;

          // Loads column metadata to learn whether this column belongs to the primary key.
          objCOLUMN.getDefault(attributeMapping.TableName, attributeMapping.ColumnName);
          if (objCOLUMN.PK_COLUMN_BIT == true) {
            if (PK_DATA != "") {
              PK_DATA += "|";
            }
            // PK_DATA joins one Base64 encoding of COLUMN=value per key column with a bar; key
            // columns A=1 and B=2 give Base64(A=1)|Base64(B=2), and a row with no key columns gets
            // an empty string.
            PK_DATA += ZZGeneral.Base64Encoder(attributeMapping.ColumnName + "=" + Value);
          }
          i++;
        }

        _Wxf.PK_DATA = PK_DATA;
        // Commits the filled row into the dataset before the reader advances.
        _Wxf.Update();
        objQueryRows.MoveNext();
      }

      objQueryRows.Close();

      // Step 3 - Set the dataset to the entity
      _Entity.Wxf = _Wxf;

      return _Entity;
    }
    //**************************************************************
    //*** End_of_Search ***
    //**************************************************************

    //**************************************************************
    //*** Begin_of_Retrieves ***
    //**************************************************************
    public UID02802CE Retrieves(XEventArgs objEventArgs, UID02802CE _Entity) {
      //-----------------------------------
      if (!_DocsPermission.AccessRight("UID02802C", ZZLOGON_ID, "ACCESS")) {
        // A missing ACCESS right stops navigation before any query is built.
        _Entity.Exceptions.Add(new LogisticException("UID02802C", "NotAccessRight", ""));
        return _Entity;
      }
      //-----------------------------------

      CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(Ixlelin.Entity.VQTMITMEntity));

      // Top caps the rows fetched; only the first returned row is used further down.
      objRetrieveEntity.Top = objEventArgs.Top;
      objCondition = objRetrieveEntity.NewCondition();

      // Sort direction defaults to YES (ascending); every navigation branch derives its comparison
      // and ordering from it.
      bool bolSortAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");

      // UDEF_CODE picks the navigation mode. FIRST and LAST only set the order and take the first
      // row, so LAST reverses the configured direction to reach the final key.
      switch (objEventArgs.UDEF_CODE) {
        case "FIRST": {
            objRetrieveEntity.OrderBy("VQT_DMI", bolSortAsc);
            break;
          }
        case "LAST": {
            objRetrieveEntity.OrderBy("VQT_DMI", !bolSortAsc);
            break;
          }
        case "NEXT": {
            // A non-empty P_DATA replaces the current key as the point after which the next row is
            // sought. With ascending sort and key B0005, NEXT asks for keys above B0005 in
            // ascending order and keeps the first one, the immediate successor.
            if (_Entity.P_DATA == "") {
              // The first recordset
              if (bolSortAsc) {
                objCondition.GreaterThan("VQT_DMI", _Entity.VQT_DMI);
              } else {
                objCondition.LessThan("VQT_DMI", _Entity.VQT_DMI);
              }
            } else {
              // The next recordset
              if (bolSortAsc) {
                objCondition.GreaterThan("VQT_DMI", _Entity.P_DATA);
              } else {
                objCondition.LessThan("VQT_DMI", _Entity.P_DATA);
              }
            }
            objRetrieveEntity.OrderBy("VQT_DMI", bolSortAsc);
            break;
          }
        case "PREV": {
            // PREV searches the other side of the current key and reverses the order, so the first
            // row returned is the nearest predecessor rather than the first record overall.
            if (bolSortAsc) {
              objCondition.LessThan("VQT_DMI", _Entity.VQT_DMI);
              objRetrieveEntity.OrderBy("VQT_DMI", !bolSortAsc);
            } else {
              objCondition.GreaterThan("VQT_DMI", _Entity.VQT_DMI);
              objRetrieveEntity.OrderBy("VQT_DMI", !bolSortAsc);
            }
            break;
          }
        case "CANCEL": {
            // An empty key adds no filter, so the first row in sort order is returned.
            if (_Entity.VQT_DMI != "") {
              objCondition.Equals("VQT_DMI", _Entity.VQT_DMI);
            }
            objRetrieveEntity.OrderBy("VQT_DMI", bolSortAsc);
            break;
          }
        case "LOOKUP": {
            ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
            ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

            string strLookupColumnName = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
            string strLookupData = objEventArgs.Data["LOOKUP_DATA"];

            strLookupColumnName += ';';
            // Column names arrive separated by semicolons; each name gets its own expression
            // matching LOOKUP_DATA.
            string[] strColumnName = strLookupColumnName.Split(';');

            for (int i = 0; i < strColumnName.Length; i++) {
              string strColumn = strColumnName[i];

              // When Data holds more than one entry, each column's expression goes into its own
              // child condition; otherwise it is added to the root condition directly.
              if (objEventArgs.Data.Count > 1) {
                Condition objChildCondition = objCondition.NewCondition();
                objChildCondition.Expression(strColumn, strLookupData);
              } else {
                objCondition.Expression(strColumn, strLookupData);
              }
            }
            objRetrieveEntity.OrderBy("VQT_DMI", bolSortAsc);
            break;
          }
        case "ACTIVETAB": {
            if (_Entity.VQT_DMI != "") {
              objCondition.Equals("VQT_DMI", _Entity.VQT_DMI);
            }
            objRetrieveEntity.OrderBy("VQT_DMI", bolSortAsc);
            break;
          }
        default: {
            if (_Entity.VQT_DMI != "") {
              objCondition.Equals("VQT_DMI", _Entity.VQT_DMI);
            }
            objRetrieveEntity.OrderBy("VQT_DMI", bolSortAsc);
            break;
          }
      }

      // Applied after the switch so every mode is limited to rows the user's data permissions
      // allow, and further narrowed to VQT_NO when one is given.
      _DataPermission.AccessCondition(objCondition);
      if (!Util.IsNullOrEmpty(_Entity.VQT_NO)) { objCondition.Equals("VQT_NO", _Entity.VQT_NO); }

      List<Ixlelin.Entity.VQTMITMEntity> objEntityContainer = Trans.RetrieveEntitys<Ixlelin.Entity.VQTMITMEntity>(objRetrieveEntity);
      ZZTrace.Debug(ZFILE_NAME, "...123456...[" + objEntityContainer.Count);

      // An empty result is reported by mode: NEXT past the end gives DataEOF, PREV before the
      // start gives DataBOF, and FIRST or LAST on an empty set gives DataBlank; LOOKUP and
      // ACTIVETAB return the entity untouched.
      if (objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "NEXT") {
        _Entity.Exceptions.Add(new LogisticException("VQT_DMI", "DataEOF", "DataEOF"));
        return _Entity;
      } else if (objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "PREV") {
        _Entity.Exceptions.Add(new LogisticException("VQT_DMI", "DataBOF", "DataBOF"));
        return _Entity;
      } else if (objEntityContainer.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST")) {
        _Entity.Exceptions.Add(new LogisticException("VQT_DMI", "DataBlank", "DataBlank"));
        return _Entity;
      } else if (objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP") {
      } else if (objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB") {
      } else if (objEntityContainer.Count == 0) {
        // For CANCEL with no matching row, the entity is still marked Verified and keeps its
        // current values.
        if (objEventArgs.UDEF_CODE == "CANCEL") {
          _Entity.DATA_STATUS_CODE = "Verified";
        }
      } else {
        // Only the first row is copied; the ordering chosen above makes it the target record for
        // each mode.
        Ixlelin.Entity.VQTMITMEntity objEntity = objEntityContainer[0];

        ZZTrace.IXLELIN_DEBUG_LOG = true;

        _Entity.VQT_NO = objEntity.VQT_NO;
        _Entity.VQT_DMI = objEntity.VQT_DMI;
        _Entity.MITEM_AMT = objEntity.MITEM_AMT;
        _Entity.MITEM_NAME01 = objEntity.MITEM_NAME01;
        _Entity.MITEM_NAME02 = objEntity.MITEM_NAME02;

        // Stored dates are converted to display strings; users and security codes are copied as
        // stored.
        _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
        _Entity.UZADD_USER = objEntity.ZADD_USER;
        _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
        _Entity.UZCHG_USER = objEntity.ZCHG_USER;

        _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
        _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
        _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
        _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
        _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
        _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

        _Entity.DATA_STATUS_CODE = "Verified";
      }

      return _Entity;
    }
    //**************************************************************
    //*** End_of_Retrieves ***
    //**************************************************************

    //**************************************************************
    //*** Begin_of_AddNew ***
    //**************************************************************
    public UID02802CE AddNew(UID02802CE _Entity) {
      //-----------------------------------
      if (!_DocsPermission.AccessRight("UID02802C", ZZLOGON_ID, "ADDNEW")) {
        // A missing ADDNEW right returns before validation or key generation.
        _Entity.Exceptions.Add(new LogisticException("UID02802C", "NotAddnewRight", ""));
        return _Entity;
      }
      //-----------------------------------

      _Entity.ATVT_CODE = "ADDNEW";
      // Validation errors stop the insert; the trim Verify applies to VQT_DMI is overwritten by
      // the generated key below.
      _Entity = Verify(_Entity);

      if (_Entity.Exceptions.Count > 0) {
        return _Entity;
      }

      Ixlelin.Entity.VQTMITMEntity objEntity = new Ixlelin.Entity.VQTMITMEntity();
      // A new key is drawn from the key library for prefix UID02802C, replacing any VQT_DMI the
      // caller supplied.
      ZZHDKeyLib objKeyLib = new ZZHDKeyLib();
      objKeyLib.Trans = Trans;
      objKeyLib.PREFIX_CODE = "UID02802C";
      objKeyLib.Process();
      _Entity.VQT_DMI = objKeyLib.DT_NO;

      objEntity.VQT_DMI = _Entity.VQT_DMI;
      // Reloads by the generated key to detect a collision; an existing row refuses the insert
      // with DataExist, carrying that key.
      Trans.RetrieveEntity(objEntity);
      if (objEntity.Verified) {
        _Entity.Exceptions.Add(new LogisticException("VQT_DMI", "DataExist", _Entity.VQT_DMI));
        return _Entity;
      } else {
        objEntity.ZADD_DATE = DateTime.Now;
        objEntity.ZADD_USER = ZZLOGON_ID;

        // Permissions are refreshed for VQTMITM before their security codes and right are copied
        // onto the new row.
        _DataPermission.TABLE_NAME = "VQTMITM";
        _DataPermission.DataAccessRight();

        objEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
        objEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
        objEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
        objEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
        objEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
        objEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
        objEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

        // Audit and security fields are mirrored onto the screen entity; ZCHG_DATE and ZCHG_USER
        // are copied as the new row holds them, since only the add stamps were set above.
        _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
        _Entity.UZADD_USER = objEntity.ZADD_USER;
        _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
        _Entity.UZCHG_USER = objEntity.ZCHG_USER;
        _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
        _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
        _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
        _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
        _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
        _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

        // Screen values go onto the stored row last, so the generated VQT_DMI is what gets saved.
        objEntity.VQT_NO = _Entity.VQT_NO;
        objEntity.VQT_DMI = _Entity.VQT_DMI;
        objEntity.MITEM_AMT = _Entity.MITEM_AMT;
        objEntity.MITEM_NAME01 = _Entity.MITEM_NAME01;
        objEntity.MITEM_NAME02 = _Entity.MITEM_NAME02;

        // Persists the row through the transaction; the entity is marked Verified only after this
        // call.
        Trans.SaveChanges(objEntity);
        _Entity.DATA_STATUS_CODE = "Verified";
        return _Entity;
      }
    }
    //**************************************************************
    //*** End_of_AddNew ***
    //**************************************************************

    //**************************************************************
    //*** Begin_of_Update ***
    //**************************************************************    
    public UID02802CE Update(UID02802CE _Entity) {
      //-----------------------------------
      if (!_DocsPermission.AccessRight("UID02802C", ZZLOGON_ID, "UPDATE")) {
        // A missing UPDATE right returns before any validation.
        _Entity.Exceptions.Add(new LogisticException("UID02802C", "NotUpdateRight", ""));
        return _Entity;
      }
      //-----------------------------------

      _Entity.ATVT_CODE = "UPDATE";

      // An empty key is recorded without returning early, so Verify's required-field errors are
      // added alongside it.
      if (_Entity.VQT_DMI == "") {
        _Entity.Exceptions.Add(new LogisticException("VQT_DMI", "DataMiss", ""));
      }

      _Entity = Verify(_Entity);
      if (_Entity.Exceptions.Count > 0) {
        return _Entity;
      }

      // Looks up the row by key within the user's update permissions, so a row outside them is
      // reported as DataNotFd rather than changed.
      objRetrieveEntity = new CriteriaRetrieve(typeof(Ixlelin.Entity.VQTMITMEntity));
      objCondition = objRetrieveEntity.NewCondition();
      objCondition.Equals("VQT_DMI", _Entity.VQT_DMI);
      _DataPermission.UpdateCondition(objCondition);

      EntityObject _EntityObject = Trans.RetrieveEntity(objRetrieveEntity);
      if (_EntityObject != null) {
        Ixlelin.Entity.VQTMITMEntity objEntity = (Ixlelin.Entity.VQTMITMEntity) _EntityObject;

        // The row is changed only when the load reports Verified; ZCHG stamps are set, while ZADD
        // stamps and security codes keep their stored values.
        if (objEntity.Verified) {
          objEntity.ZCHG_DATE = DateTime.Now;
          objEntity.ZCHG_USER = ZZLOGON_ID;

          objEntity.VQT_NO = _Entity.VQT_NO;
          objEntity.VQT_DMI = _Entity.VQT_DMI;
          objEntity.MITEM_AMT = _Entity.MITEM_AMT;
          objEntity.MITEM_NAME01 = _Entity.MITEM_NAME01;
          objEntity.MITEM_NAME02 = _Entity.MITEM_NAME02;

          Trans.SaveChanges(objEntity);

          // Stamps are copied back after saving, so the screen shows the values just written.
          _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
          _Entity.UZADD_USER = objEntity.ZADD_USER;
          _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
          _Entity.UZCHG_USER = objEntity.ZCHG_USER;
          _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
          _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
          _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
          _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
          _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
          _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

          _Entity.DATA_STATUS_CODE = "Verified";
        } else {
          // Both an unverified load and no result give the same DataNotFd exception.
          _Entity.Exceptions.Add(new LogisticException("VQT_DMI", "DataNotFd", ""));
        }
      } else {
        _Entity.Exceptions.Add(new LogisticException("VQT_DMI", "DataNotFd", ""));
      }
      return _Entity;
    }
    //**************************************************************
    //*** End_of_Update ***
    //**************************************************************

    //**************************************************************
    //*** Begin_of_Delete ***
    //**************************************************************
    public UID02802CE Delete(UID02802CE _Entity) {
      //-----------------------------------
      if (!_DocsPermission.AccessRight("UID02802C", ZZLOGON_ID, "DELETE")) {
        // A missing DELETE right returns before the key is checked.
        _Entity.Exceptions.Add(new LogisticException("UID02802C", "NotDeleteRight", ""));
        return _Entity;
      }
      //-----------------------------------

      _Entity.ATVT_CODE = "DELETE";

      // Unlike Update, Delete skips Verify and needs only the key.
      if (_Entity.VQT_DMI == "") {
        _Entity.Exceptions.Add(new LogisticException("VQT_DMI", "DataMiss", ""));
        return _Entity;
      }

      objRetrieveEntity = new CriteriaRetrieve(typeof(Ixlelin.Entity.VQTMITMEntity));
      objCondition = objRetrieveEntity.NewCondition();
      objCondition.Equals("VQT_DMI", _Entity.VQT_DMI);
      // Delete permission conditions narrow the lookup, so rows the user may not delete are
      // reported as DataNotFd.
      _DataPermission.DeleteCondition(objCondition);

      EntityObject _EntityObject = Trans.RetrieveEntity(objRetrieveEntity);
      if (_EntityObject != null) {
        // A successful delete leaves Exceptions empty and DATA_STATUS_CODE unchanged.
        if (_EntityObject.Verified) {
          Trans.DeleteEntity(_EntityObject);
        } else {
          _Entity.Exceptions.Add(new LogisticException("VQT_DMI", "DataNotFd", ""));
          return _Entity;
        }
      } else {
        _Entity.Exceptions.Add(new LogisticException("VQT_DMI", "DataNotFd", ""));
      }
      return _Entity;
    }
    //**************************************************************
    //*** End_of_Delete ***
    //**************************************************************

    //**************************************************************
    //*** Begin_of_UserDefine ***
    //**************************************************************
    public UID02802CE UserDefine(XEventArgs objEventArgs, UID02802CE _Entity) {
      // Hook for screen-specific actions; returns the entity unchanged whatever objEventArgs
      // holds.
      return _Entity;
    }
    //**************************************************************
    //*** End_of_UserDefine ***
    //**************************************************************

    //**************************************************************
    //*** End_of_Business logic Layer ***
    //**************************************************************
  }
}
