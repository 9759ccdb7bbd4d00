using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework {
  // The rights of the users on the screens: ACCESS, ADDNEW, UPDATE, DELETE, SECURITY_CODE.
  public class ZZDocsPermission {
    public string ZZLiveBlock = "";
    public StreamContext Trans;

    public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRightCode) {
      return ZZGeneral.Rows(Trans, "SELECT RIGHT_CODE FROM ZZDOCS_RIGHT WHERE UID_CODE=@p0 AND LOGON_ID=@p1 AND RIGHT_CODE=@p2", cUID_CODE, cLOGON_ID, cRightCode).Count > 0;
    }
  }

  // The security codes of a user on a table: a row is for the user when it carries each code the user holds.
  public class ZZDataPermission {
    public string ZZLiveBlock = "";
    public StreamContext Trans;
    public string TABLE_NAME = "";
    public string ZZLOGON_ID = "";
    public VContexts ACCESS_AUTH = new VContexts();

    public void DataAccessRight() {
      List<VContexts> objRows = ZZGeneral.Rows(Trans, "SELECT SECURITY_CODE1, SECURITY_CODE2, SECURITY_CODE3, SECURITY_CODE4, SECURITY_CODE5, SECURITY_CODE6, SECURITY_RIGHT FROM ZZDATA_RIGHT WHERE LOGON_ID=@p0 AND TABLE_NAME=@p1", ZZLOGON_ID, TABLE_NAME);
      ACCESS_AUTH = objRows.Count == 0 ? new VContexts() : objRows[0];
    }

    public void AccessCondition(Condition objCondition) {
      for (int i = 1; i <= 6; i++) {
        string strCode = ACCESS_AUTH.getValue("SECURITY_CODE" + i);
        if (strCode != "") { objCondition.Equals("ZSECURITY_CODE" + i, strCode); }
      }
    }

    public void UpdateCondition(Condition objCondition) {
      AccessCondition(objCondition);
    }

    public void DeleteCondition(Condition objCondition) {
      AccessCondition(objCondition);
    }
  }
}
