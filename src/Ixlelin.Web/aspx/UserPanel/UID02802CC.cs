/*
 * Drives one edit panel, "UID02802C", over rows of table VQTMITM, and defines the entity that
 * carries one row plus its status, audit and security fields. OnInit copies the database name,
 * event arguments, view status and logon id from the view object. Process then opens a writeable
 * StreamContext, gives it and the live column block to the model, initializes the model and calls
 * base.Process. Each On* handler passes the view's entity to the model, and the result goes back
 * to the view only on success. Render asks the view for its values and writes it out.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

// ------------------------------------------------------------
// DEFINE CONTROLLER
// ------------------------------------------------------------
namespace Ixlelin.UserPanel
{
	// [ZERO LINE DISPLAY SECTION
	public class UID02802CUI : BaseAction
	{
		/// <summary>
		/// Tag passed to every ZZTrace call, so log lines from this controller can be picked out.
		/// </summary>
		private const string ZFILE_NAME = "UID02802CC";
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// One instance per controller, shared by OnRetrieve and OnUserDef, so keys and codes set
		/// by an earlier call stay set for a later one.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs() ;
		/// <summary>
		/// Model used by every handler; Process must give it Trans and ZZLiveBlock and call
		/// Initialize before any handler touches it.
		/// </summary>
		private UID02802CM _UID02802CM = new UID02802CM() ;
		private Ixlelin.Framework.UI.WebLookup objWebLookup = new Ixlelin.Framework.UI.WebLookup();
	private Ixlelin.Framework.UI.WebOption objWebOption = new Ixlelin.Framework.UI.WebOption();
	/// <summary>
	/// Its VIEW_STATUS is filled only in the ACTIVETAB branch of OnRetrieve.
	/// </summary>
	private Ixlelin.Framework.UI.WebCellsPanel oWebWxfPanel = new Ixlelin.Framework.UI.WebCellsPanel();
		private Ixlelin.Framework.ZZCaptions _Captions = new Ixlelin.Framework.ZZCaptions() ;
		/// <summary>
		/// View object: it supplies the entity and request values (ZZLookup, ZZWebOption,
		/// ZZEventOpts, ZZPanels) and receives results, statuses and exceptions.
		/// </summary>
		private UID02802CV _UID02802CV = new UID02802CV() ;
		public UID02802CUI()
		{
		}

		//
		// MAIN TRANSACTION
		//
		public override void OnRetrieve(string cDefined_Code)
		{
			// Sets up retrieval by code: LOOKUP builds search data, PICKUP takes a key from the
			// event options, and ACTIVETAB restores the last lookup saved in ZZPanels. Any other
			// code, such as "NEXT" from OnDelete, adds nothing beyond the parent key set below.
			_XEventArgs.UDEF_CODE = cDefined_Code ;
			UID02802CE entity = _UID02802CV.Entity ;
		//START PARENT SECTION
		// PARENT KEY DATA
		if(cDefined_Code == "LOOKUP")
		{
			// An empty option searches column VQT_DMI by default, yet the empty option is what
			// gets saved as the panel column.
			if(_UID02802CV.ZZWebOption != "")
			{
					if(_UID02802CV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
					{
			_XEventArgs.Data["LOOKUP_DATA"] = _UID02802CV.ZZLookup ;
			_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02802CV.ZZWebOption ;
			// Saving lookup text and column under "UID02802C" lets a later ACTIVETAB call restore
			// the same search.
			_UID02802CV.ZZPanels["UID02802C", "lookup"] = _UID02802CV.ZZLookup ;
			_UID02802CV.ZZPanels["UID02802C", "column"] = _UID02802CV.ZZWebOption ;
						
					} else {
					    // The any-column marker is expanded to
					    // ";VQTMITM.VQT_NO;VQTMITM.VQT_DMI;VQTMITM.MITEM_NAME01;VQTMITM.MITEM_NAME02",
					    // with a leading semicolon. The panel keeps the marker rather than this
					    // list, so a restored search builds the list again.
					    string _fldLookup = "" ;
						_fldLookup      += ";" + "VQTMITM.VQT_NO" ;
						_fldLookup      += ";" + "VQTMITM.VQT_DMI" ;
						_fldLookup      += ";" + "VQTMITM.MITEM_NAME01" ;
						_fldLookup      += ";" + "VQTMITM.MITEM_NAME02" ;
			_XEventArgs.Data["LOOKUP_DATA"] = _UID02802CV.ZZLookup ;
			_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _fldLookup ;
			_UID02802CV.ZZPanels["UID02802C", "lookup"] = _UID02802CV.ZZLookup ;
			_UID02802CV.ZZPanels["UID02802C", "column"] = "ZZLOOKUP_ANY_COLUMN" ;
						
					}
			}
			else
			{
			_XEventArgs.Data["LOOKUP_DATA"] = _UID02802CV.ZZLookup ;
			_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "VQT_DMI" ;
			_UID02802CV.ZZPanels["UID02802C", "lookup"] = _UID02802CV.ZZLookup ;
			_UID02802CV.ZZPanels["UID02802C", "column"] = _UID02802CV.ZZWebOption ;
			} // end of if _UID02802CV.ZZWebOption != ""
		}
		else if(cDefined_Code == "PICKUP")
		{
			// ZZEventOpts is split into pairs on '|', with '=' between key and value and Base64
			// decoding switched on; only the VQT_DMI entry is read.
			Spliter sp = new Spliter(_UID02802CV.ZZEventOpts) ;
			sp.Separator = '|' ;
			sp.Separatorb = '=' ;
			sp.DecodeBase64 = true ;
			sp.Split() ;
			// SET RETURN DATA TO ENTITY
			entity.VQT_DMI = sp["VQT_DMI"] ;
		} 
		// TAB ACTIVE SELECTED
		else if(cDefined_Code == "ACTIVETAB") 
		{
			// SET LAST LOOKUP SELECTED
			_UID02802CV.ZZLookup = _UID02802CV.ZZPanels["UID02802C", "lookup"] ;
			// The restored column may be the any-column marker, which the next LOOKUP expands
			// again.
			_UID02802CV.ZZWebOption = _UID02802CV.ZZPanels["UID02802C", "column"] ;
			_UID02802CV.ZZEventStage = _UID02802CV.ZZPanels["UID02802C", "stage"] ;
			oWebWxfPanel.VIEW_STATUS = _UID02802CV.ZZPanels.getVContexts("UID02802C","view_status") ;
			entity.VQT_NO = _UID02802CV.ZZPanels["UID02802A", "XVQT_NO"] ;
			}
		// Runs for every code, so the parent number stored under panel "UID02802A" always replaces
		// the entity's VQT_NO before the model retrieves.
		entity.VQT_NO = _UID02802CV.ZZPanels["UID02802A", "XVQT_NO"] ;
		//END PARENT SECTION
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 "); 
			// APPLY RETRIEVE OF DATA
			UID02802CE _entity = _UID02802CM.Retrieves(_XEventArgs, entity) ;
			// Logs the model's status and each returned exception, for tracing only.
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _entity.DATA_STATUS_CODE) ;
			foreach(LogisticException logEx in _entity.Exceptions)
			ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + logEx.Name + " - " + logEx.Logistic + " - " + logEx.Refx) ;
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + _entity.Exceptions.Count) ;

			// SENDING VALUE TO DETAIL PANEL
			ZZTrace.Debug(ZFILE_NAME, _entity.VQT_DMI) ;

			// Both branches keep the retrieved entity only when the model marks it "Verified"; the
			// entity starts as "Unproven", so any other result leaves the view's entity unchanged.
			if(cDefined_Code == "LOOKUP")
			{
				if(_entity.DATA_STATUS_CODE == "Verified")
				{
				_UID02802CV.Entity = _entity ;
				_UID02802CV.ZZVIEW_STATUS_CODE = _UID02802CV.ZZEventStatus ;
				_UID02802CV.ZZVIEW_STAGEU_CODE = _UID02802CV.ZZEventStage ;
			}
			}
			else
			{
			// SUCCESS TRANSACTION
			if(_entity.DATA_STATUS_CODE == "Verified")
				{
			// SENDING VALUE TO DETAIL PANEL
			_UID02802CV.Entity = _entity;
			_UID02802CV.ZZVIEW_STATUS_CODE = _UID02802CV.ZZEventStatus ;
			_UID02802CV.ZZVIEW_STAGEU_CODE = _UID02802CV.ZZEventStage ;
				}
			}
			// Exceptions are copied whatever the status, so a failed retrieve still reports its
			// errors to the view.
			_UID02802CV.Exceptions = _entity.Exceptions ;
		}

		//
		// MAIN REVISION
		//
		public override void OnDefault()
		{
			// Asks the model for default values, then commits and shows them only when no
			// exceptions come back.
			UID02802CE entity = _UID02802CM.Default(_UID02802CV.Entity) ;
			if(entity.Exceptions.Count == 0)
			{
				// SUCCESS TRANSACTION
				Trans.Commit() ;
				// SENDING VALUE TO DETAIL PANEL
				_UID02802CV.Entity = entity ;
				_UID02802CV.ZZVIEW_STATUS_CODE = _UID02802CV.ZZEventStatus ;
				_UID02802CV.ZZVIEW_STAGEU_CODE = _UID02802CV.ZZEventStage ;
			}
			_UID02802CV.Exceptions = entity.Exceptions ;
		}

		//
		// MAIN UPDATION
		//
		public override void OnUpdate()
		{
			// Commits only when the model returns no exceptions. Otherwise the view keeps its old
			// entity, and the transaction is closed in Process without commit or rollback.
			UID02802CE entity = _UID02802CM.Update(_UID02802CV.Entity) ;
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + entity.DATA_STATUS_CODE) ;
			foreach(LogisticException logEx in entity.Exceptions)
			ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + logEx.Name + " - " + logEx.Logistic + " - " + logEx.Refx) ;
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + entity.Exceptions.Count) ;
			if(entity.Exceptions.Count == 0)
			{
				// SUCCESS TRANSACTION
				Trans.Commit() ;
				// SENDING VALUE TO DETAIL PANEL
				_UID02802CV.Entity = entity ;
				_UID02802CV.ZZVIEW_STATUS_CODE = _UID02802CV.ZZEventStatus ;
				_UID02802CV.ZZVIEW_STAGEU_CODE = _UID02802CV.ZZEventStage ;
			}
			_UID02802CV.Exceptions = entity.Exceptions ;
		}

		//
		// MAIN INSERTION
		//
		public override void OnAddNew ()
		{
			// Same commit-on-no-exceptions rule as OnUpdate, applied to a new row.
			UID02802CE entity = _UID02802CM.AddNew(_UID02802CV.Entity) ;
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + entity.DATA_STATUS_CODE) ;
			foreach(LogisticException logEx in entity.Exceptions)
			ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + logEx.Name + " - " + logEx.Logistic + " - " + logEx.Refx) ;
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + entity.Exceptions.Count) ;
			if(entity.Exceptions.Count == 0)
			{
				// SUCCESS TRANSACTION
				Trans.Commit() ;
				// SENDING VALUE TO DETAIL PANEL
				_UID02802CV.Entity = entity ;
				_UID02802CV.ZZVIEW_STATUS_CODE = _UID02802CV.ZZEventStatus ;
				_UID02802CV.ZZVIEW_STAGEU_CODE = _UID02802CV.ZZEventStage ;
			}
			_UID02802CV.Exceptions = entity.Exceptions ;
		}

		//
		// MAIN DELETION
		//
		public override void OnDelete() 
		{
			// After a clean delete, the transaction is committed before the retrieve so that the
			// retrieve runs after the deletion.
			UID02802CE entity = _UID02802CM.Delete(_UID02802CV.Entity) ;
			if(entity.Exceptions.Count == 0)
			{
				Trans.Commit() ;
				// "NEXT" matches none of the named codes, so only the parent VQT_NO is set before
				// retrieving; the view's entity is replaced only if that retrieve is Verified.
				OnRetrieve("NEXT") ;
				_UID02802CV.ZZVIEW_STATUS_CODE = _UID02802CV.ZZEventStatus ;
				_UID02802CV.ZZVIEW_STAGEU_CODE = _UID02802CV.ZZEventStage ;
			}
			// Overwrites the exceptions OnRetrieve just stored, so the view shows the delete's
			// errors, not the follow-up retrieve's.
			_UID02802CV.Exceptions = entity.Exceptions ;
		}

		//
		// MAIN USER DEFINED
		//
		public override void OnUserDef(string cAction_Code, string cDefined_Code)
		{
			// Unlike the other handlers, this one never commits; it only copies the result to the
			// view when there are no exceptions.
			_XEventArgs.UDEF_CODE = cDefined_Code ;
			_XEventArgs.Events = cAction_Code ;
			// Reads the view status before a successful result replaces it below.
			_XEventArgs.STATUS_CODE = _UID02802CV.ZZVIEW_STATUS_CODE ;
			_XEventArgs.Sender = "UID02802C" ;
			UID02802CE entity = _UID02802CM.UserDefine(_XEventArgs, _UID02802CV.Entity) ;

			if(entity.Exceptions.Count == 0)
			{
				// SENDING VALUE TO DETAIL PANEL
				_UID02802CV.Entity = entity ;
				_UID02802CV.ZZVIEW_STATUS_CODE = _UID02802CV.ZZEventStatus ;
				_UID02802CV.ZZVIEW_STAGEU_CODE = _UID02802CV.ZZEventStage ;
				ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code) ;
			}
			_UID02802CV.Exceptions = entity.Exceptions ;
		}

		//
		//	START PROCESS
		//
		public override void Process()
		{
			try
			{
				// A new transaction for each request; every handler uses Trans, so handlers depend
				// on this having run first.
				Trans = new StreamContext(DbName) ;
				// SET THIS INSTANTION TO CREATE VALID WRITE DATABASE TRANSACTION 
				Trans.Writeable = true ;
				// ASSIGNING TRANSACTION OBJECT TO BUSINESS PROCESS VOCAB DATA
				_UID02802CM.Trans = Trans ;
				// ASSIGNING DESIGN OF COLUMNS DATA
				_UID02802CM.ZZLiveBlock = _UID02802CV.ZZLiveBlock ;
				// Called only after Trans and ZZLiveBlock are assigned, which the model needs.
				_UID02802CM.Initialize() ;

				base.Process() ;
				ZZTrace.Debug(ZFILE_NAME, "Process") ;
			}
			catch(LogisticException ex)
			{
				// Business exceptions reach the view as thrown; any other exception becomes a
				// generic "SysError" entry below.
				_UID02802CV.Exceptions.Add(ex) ;
				ZZTrace.Error(ZFILE_NAME, ex) ;
				try
				{
					// ROLLBACK IF HAVE ERROR
					Trans.RollBack() ;
				}
				catch(Exception rb)
				{
					// A failed rollback is only logged, so the original error stays the one shown;
					// in the generic branch it is ignored entirely.
					ZZTrace.Error(ZFILE_NAME, rb) ;
				}
			}
			catch(Exception ex)
			{
				_UID02802CV.Exceptions.Add(new LogisticException("UID02802C", "SysError", "")) ;
				ZZTrace.Error(ZFILE_NAME, ex) ;
				try
				{
					// ROLLBACK IF HAVE ERROR
					Trans.RollBack() ;
				}
				catch(Exception)
				{
				}
			}
			finally
			{
				// CLOSE TRANSACTION DATABASE
				Trans.Close() ;
				// Close runs on success and on failure alike.
				ZZTrace.Debug(ZFILE_NAME, "Finally") ;
			}
		}

		/// <summary>
		/// Must run before Process, which needs DbName from here.
		/// </summary>
		public override void OnInit(HttpContext objHttpContext)
		{
			_UID02802CV.OnInit(objHttpContext) ;
			DbName = _UID02802CV.DbName ;
			ZZEventArgs = _UID02802CV.ZZEventArgs ;
			ZZVIEW_STATUS_CODE = _UID02802CV.ZZVIEW_STATUS_CODE ;
			_UID02802CM.ZZLOGON_ID = _UID02802CV.ZZLOGON_ID ;
			// Called after the view's values are copied into this controller and the model.
			_UID02802CV.setValue() ;
		}

		public override void Render(HtmlTextWriter objTextWriter)
		{
			// Values are pulled into the view before it renders.
			_UID02802CV.getValue() ;
			_UID02802CV.Render(objTextWriter) ;
		}
  }

  	// [ZERO LINE ENTITY SECTION
	public class UID02802CE : EntityObject
	{
		/// <summary>
		/// Each property maps to one VQTMITM column through AttributeMapping; VQT_NO is filled from
		/// the parent panel, and VQT_DMI is the key used by PK_DATA and PICKUP.
		/// </summary>
		[AttributeMapping(TableName="VQTMITM", ColumnName="VQT_NO")]
		public string VQT_NO
		{
			get
			{
				return _VQT_NO ;
			}
			set
			{
				_VQT_NO = value ;
			}
		}
		//CHILD ATTRIBUTE

		[AttributeMapping(TableName="VQTMITM", ColumnName="VQT_DMI")]
		public string VQT_DMI
		{
			get
			{
				return _VQT_DMI;
			}
			set
			{
				_VQT_DMI = value;
			}
		}

		/// <summary>
		/// Only numeric column here; it defaults to 0 rather than an empty string.
		/// </summary>
		[AttributeMapping(TableName="VQTMITM", ColumnName="MITEM_AMT")]
		public decimal MITEM_AMT
		{
			get
			{
				return _MITEM_AMT;
			}
			set
			{
				_MITEM_AMT = value;
			}
		}

		[AttributeMapping(TableName="VQTMITM", ColumnName="MITEM_NAME01")]
		public string MITEM_NAME01
		{
			get
			{
				return _MITEM_NAME01;
			}
			set
			{
				_MITEM_NAME01 = value;
			}
		}

		[AttributeMapping(TableName="VQTMITM", ColumnName="MITEM_NAME02")]
		public string MITEM_NAME02
		{
			get
			{
				return _MITEM_NAME02;
			}
			set
			{
				_MITEM_NAME02 = value;
			}
		}




		private string _VQT_NO = "";
		private string _VQT_DMI = "";
		private decimal _MITEM_AMT = 0;
		private string _MITEM_NAME01 = "";
		private string _MITEM_NAME02 = "";

		/// <summary>
		/// Public list that the handlers test with Count == 0 to decide whether to commit and show
		/// the result.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>() ;

		public string DATA_STATUS_CODE
		{
			get
			{
				return _DATA_STATUS_CODE ;
			}
			set
			{
				_DATA_STATUS_CODE = value ;
			}
		}

		//
		// DATA ACTIVITY CODE
		//
		public string DATA_ATVT_CODE
		{
			get
			{
				return _DATA_ATVT_CODE ;
			}
			set
			{
				_DATA_ATVT_CODE = value ;
			}
		}

		//
		// ACTIVE FLAG
		//
		public string ATVT_CODE
		{
			get
			{
				return _ATVT_CODE ;
			}
			set
			{
				_ATVT_CODE = value ;
			}
		}

		//
		// POST DATA
		//
		public string P_DATA
		{
			get
			{
				return _P_DATA ;
			}
			set
			{
				_P_DATA = value ;
			}
		}

		//
		// MEMBER WXF
		//
		public Wxf Wxf
		{
			get
			{
				return _Wxf ;
			}
			set
			{
				_Wxf = value ;
			}
		}


		//
		// PRIMARY KEY DATA
		//
		public string PK_DATA
		{
			get
			{
				// Encodes only VQT_DMI, as "VQT_DMI=" plus the value; for example, VQT_DMI "A1"
				// encodes the text "VQT_DMI=A1". VQT_NO is not part of this key.
				return ZZGeneral.Base64Encoder("VQT_DMI=" + VQT_DMI) ;
			}
		}

		//
		// SECURITY
		//
		public string USECURITY_CODE1
		{
			get
			{
				return _USECURITY_CODE1 ;
			}
			set
			{
				_USECURITY_CODE1 = value ;
			}
		}

		//
		// GROUP SECURITY CODE
		//
		public string USECURITY_CODE2
		{
			get
			{
				return _USECURITY_CODE2 ;
			}
			set
			{
				_USECURITY_CODE2 = value ;
			}
		}

		//
		// USER SECURITY CODE
		//
		public string USECURITY_CODE3
		{
			get
			{
				return _USECURITY_CODE3 ;
			}
			set
			{
				_USECURITY_CODE3 = value ;
			}
		}

		//
		// USER SECURITY CODE
		//
		public string USECURITY_CODE4
		{
			get
			{
				return _USECURITY_CODE4 ;
			}
			set
			{
				_USECURITY_CODE4 = value ;
			}
		}

		//
		// USER SECURITY CODE
		//
		public string USECURITY_CODE5
		{
			get
			{
				return _USECURITY_CODE5 ;
			}
			set
			{
				_USECURITY_CODE5 = value ;
			}
		}

		//
		// USER SECURITY CODE
		//
		public string USECURITY_CODE6
		{
			get
			{
				return _USECURITY_CODE6 ;
			}
			set
			{
				_USECURITY_CODE6 = value ;
			}
		}


		public int USECURITY_RIGHT
		{
			get
			{
				return _USECURITY_RIGHT ;
			}
			set
			{
				_USECURITY_RIGHT = value ;
			}
		}

	
	

		//
		// UZADD_DATE
		//
		public string UZADD_DATE
		{
			get
			{
				return _UZADD_DATE ;
			}
			set
			{
				_UZADD_DATE = value ;
			}
		}

		//
		// UZADD_USER
		//
		public string UZADD_USER
		{
			get
			{
				return _UZADD_USER ;
			}
			set
			{
				_UZADD_USER = value ;
			}
		}

		//
		// UZCHG_DATE
		//
		public string UZCHG_DATE
		{
			get
			{
				return _UZCHG_DATE ;
			}
			set
			{
				_UZCHG_DATE = value ;
			}
		}

		//
		// UZCHG_USER
		//
		public string UZCHG_USER
		{
			get
			{
				return _UZCHG_USER ;
			}
			set
			{
				_UZCHG_USER = value ;
			}
		}

		private string _DATA_ATVT_CODE = "" ;
		/// <summary>
		/// Starts as "Unproven"; OnRetrieve keeps a result only after the model changes this to
		/// "Verified".
		/// </summary>
		private string _DATA_STATUS_CODE = "Unproven" ;
		private string _ATVT_CODE = "" ;
		private string _P_DATA = "" ;
		private Wxf _Wxf = new Wxf() ;
		private string _USECURITY_CODE1 = "" ;
		private string _USECURITY_CODE2 = "" ;
		private string _USECURITY_CODE3 = "" ;
		private string _USECURITY_CODE4 = "" ;
		private string _USECURITY_CODE5 = "" ;
		private string _USECURITY_CODE6 = "" ;
		private int _USECURITY_RIGHT = 50 ;
		private string _UZADD_DATE = "" ;
		private string _UZADD_USER = "" ;
		private string _UZCHG_DATE = "" ;
		private string _UZCHG_USER = "" ;
	}
// END LINE ENTITY SECTION
}

// END FILE UID02802CC
