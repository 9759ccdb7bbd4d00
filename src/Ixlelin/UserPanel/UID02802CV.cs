/*
 * Builds one data-entry view over a single entity with a VQT number, a hidden DMI value, an amount
 * and two names, and renders it as a form plus a paged grid. OnInit reads status values from the
 * HTTP context and creates the shared StreamContext. It then assembles tabs, captions, a
 * quick-lookup option list, the fixed controls, controls for custom-defined fields,
 * permission-gated audit captions and the grid, and hands them all to one Window. setValue copies
 * control text into the entity, and getValue copies the entity back into the controls and into a
 * shared panel slot. Render builds the basic toolbar, writes view status and stage back into the
 * status data, and filters the grid by a VQT number taken from the panel set and by the lookup
 * text. Trans, oXForm and the status data are only set up in OnInit, so OnInit must run before the
 * other methods.
 */
using System;
namespace Ixlelin.UserPanel {
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Dot.StreamObject;
	using Ixlelin.Framework;
	using Ixlelin.Framework.UI;
	using Ixlelin.Framework.Util;
	using Ixlelin.Framework.Workflow;
	using Ixlelin.Entity;
	using Ixlelin.Framework.Business;

	/// <summary>
	/// UID02802CV
	/// </summary>
	public class UID02802CV {
		 /// <summary>
		 /// Tag passed to ZZTrace in OnInit and in Render's lookup branch.
		 /// </summary>
		 private const string ZFILE_NAME = "UID02802CV";
		 /// <summary>
		 /// Handed to the grid panel as ZZMUKI_EDITION in OnInit.
		 /// </summary>
		 private const string IXLELIN_EDITION = "MIN";
		 //
		 private UID02802CE _UID02802CEntity = new UID02802CE();

		 /// <summary>
		 /// Nothing is built here; every control, Trans and the window wiring are set up in OnInit.
		 /// </summary>
		 public UID02802CV() {
		 }

		 public string ZZLookup {
		   // Search text for the grid lookup; Render applies it only when both this and
		   // ZZWebOption are non-empty.
		   get { return _WebLookup.Text; }
		   set { _WebLookup.Text = value; }
		 }

		 public string ZZWebOption {
		   // Selected lookup key: a single "TABLE.COLUMN", the key ZZLOOKUP_ANY_COLUMN, or a
		   // ";"-separated column list, each handled by its own branch in Render.
		   get { return _WebOption.Text; }
		   set { _WebOption.Text = value; }
		 }

		 public UID02802CE Entity {
		   // The object that setValue fills and getValue reads; Render also takes DATA_STATUS_CODE
		   // and PK_DATA from it, so swapping it changes what the toolbar and the grid pointer
		   // see.
		   get { return _UID02802CEntity; }
		   set { _UID02802CEntity = value; }
		 }

		 #region .Control By Document.
		 /// <summary>
		 /// Created in OnInit; it stays null until then.
		 /// </summary>
		 private Ixlelin.Framework.UI.XForm oXForm;
		 /// <summary>
		 /// Created in OnInit from DbName and then shared with the converter, permissions, tabs,
		 /// window, lookup, grid and toolbar builders, so they all work through one context.
		 /// </summary>
		 private Dot.StreamObject.StreamContext Trans;
		 //
		 // Panels
		 public Ixlelin.Framework.UI.WebPanels ZZPanels {
			// Returns whatever OnInit stored from dbTab, not the instance created at the field.
			get { return objWebPanels; }
			set { objWebPanels = value; }
		 }

		 /// <summary>
		 /// OnInit replaces this instance with the panels built by dbTab, so values set on it
		 /// before OnInit are lost.
		 /// </summary>
		 private Ixlelin.Framework.UI.WebPanels objWebPanels = new WebPanels();
		 //
		 private Ixlelin.Framework.Business.XEventArgs objXEventArgs = new XEventArgs();
		 /// <summary>
		 /// Its AccessRight result decides whether the security and audit captions join the form.
		 /// </summary>
		 private Ixlelin.Framework.ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		 /// <summary>
		 /// Keyed status store; OnInit binds it to the HTTP context before any key is read, and
		 /// Render writes the view status and stage back before giving it to the window.
		 /// </summary>
		 private Ixlelin.Framework.UI.XStatus _STATUS_DATA = new XStatus();
		 private Ixlelin.Framework.UI.WebLookup _WebLookup = new WebLookup();
		 private Ixlelin.Framework.UI.WebOption _WebOption = new WebOption();
		 // Tool Bar. 
		 private Ixlelin.Framework.UI.Window oWindow = new Window();
		 /// <summary>
		 /// Render overwrites this with the buttons produced by dbToolbar.
		 /// </summary>
		 private Ixlelin.Framework.UI.WebBTNS objWebBTNS = new WebBTNS();
		 //
		 private Ixlelin.Framework.UI.WebCellsPanel _WebCellsPanel = new WebCellsPanel();
		 //
		 private Ixlelin.Framework.Util.XConvert _Convert = new XConvert();
		 private Ixlelin.Framework.ZZCaptions _Captions = new ZZCaptions();
		 /// <summary>
		 /// Public list that Render passes to the window.
		 /// </summary>
		 public System.Collections.Generic.List<Dot.StreamObject.LogisticException> Exceptions = new System.Collections.Generic.List<Dot.StreamObject.LogisticException>();
		 //
		 // Controls By Document.
		 private Ixlelin.Framework.UI.WebTextBox objVQTMITM_VQT_NO = new WebTextBox();
		 /// <summary>
		 /// Configured as HIDDEN in OnInit; setValue can also fill its entity value from a request
		 /// parameter.
		 /// </summary>
		 private Ixlelin.Framework.UI.WebTextBox objVQTMITM_VQT_DMI = new WebTextBox();
		 /// <summary>
		 /// Amount box set up in OnInit with 2 decimal places.
		 /// </summary>
		 private Ixlelin.Framework.UI.WebFloatBox objVQTMITM_MITEM_AMT = new WebFloatBox();
		 private Ixlelin.Framework.UI.WebTextBox objVQTMITM_MITEM_NAME01 = new WebTextBox();
		 private Ixlelin.Framework.UI.WebTextBox objVQTMITM_MITEM_NAME02 = new WebTextBox();
		 /// <summary>
		 /// Collects one control per custom-defined field as OnInit creates it, alongside adding it
		 /// to oXForm.
		 /// </summary>
		 private System.Collections.Generic.List<Ixlelin.Framework.Business.AComponent> _ZZCDFComponents = new System.Collections.Generic.List<AComponent>();
		 //
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_USECURITY_CODE1 = new WebCaption();
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_USECURITY_CODE2 = new WebCaption();
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_USECURITY_CODE3 = new WebCaption();
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_USECURITY_CODE4 = new WebCaption();
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_USECURITY_CODE5 = new WebCaption();
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_USECURITY_CODE6 = new WebCaption();
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_UZADD_DATE = new WebCaption();
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_UZADD_USER = new WebCaption();
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_UZCHG_DATE = new WebCaption();
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_UZCHG_USER = new WebCaption();
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_USECURITY_RIGHT = new WebCaption();

		 /// <summary>
		 /// Its text is set in Render from ZZVIEW_STAGEU_CODE rather than from the entity.
		 /// </summary>
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_USTAGE_CODE = new Ixlelin.Framework.UI.WebCaption();

		 /// <summary>
		 /// Hidden box whose Index 102002 falls between the VQT_NO box (102000) and the DMI box
		 /// (103000); it is added whatever the permission result.
		 /// </summary>
		 private Ixlelin.Framework.UI.WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();

		 /// <summary>
		 /// Shows the fixed text "UID02802C" and is added without the permission check.
		 /// </summary>
		 private Ixlelin.Framework.UI.WebCaption objVQTMITM_XUID_CODE = new Ixlelin.Framework.UI.WebCaption();
		 //
		 // Object By Master Variables.
		 private string _ATVT_CODE = "";
		 /// <summary>
		 /// Key passed to captions, tabs, permissions, custom fields, dependencies, the grid and
		 /// toolbars; OnInit sets it again to the same value.
		 /// </summary>
		 private string UID_CODE = "UID02802C";
		 private string _DbName = "";
		 /// <summary>
		 /// Starts as "NONE"; the toolbar builders in Render read the entity's DATA_STATUS_CODE,
		 /// not this field.
		 /// </summary>
		 private string _DATA_STATUS_CODE = "NONE";
		 private string _LOGON_LANG = "";
		 /// <summary>
		 /// Key into XLiveManagement that OnInit uses to look up the logon ID and the fallback
		 /// language.
		 /// </summary>
		 private string _ZZLiveBlock = "";
		 private string _ZZEventOpts = "";
		 private string _ZZVIEW_STATUS_CODE = "";
		 private string _ZZVIEW_STAGEU_CODE = "";
		 private string _ZZEventStatus = "";
		 private string _ZZEventStage = "";
		 private string _ZZEventArgs = "";
		 private string _ZZLOGON_ID = "";

		 //
		 public string ZZLiveBlock {
		   // Filled from status data in OnInit and copied to the converter and the window.
		   get { return _ZZLiveBlock; }
		   set { _ZZLiveBlock = value; }
		 }
		 //
		 public string ZZLOGON_ID {
		   // Set in OnInit from the live block; it is the user passed to the permission check.
		   get { return _ZZLOGON_ID; }
		   set { _ZZLOGON_ID = value; }
		 }

		 //
		 public string ZZEventOpts {
		   get { return _ZZEventOpts; }
		   set { _ZZEventOpts = value; }
		 }
		 //
		 public string ZZVIEW_STATUS_CODE {
		   // Read from status data in OnInit and written back to it in Render.
		   get { return _ZZVIEW_STATUS_CODE; }
		   set { _ZZVIEW_STATUS_CODE = value; }
		 }
		 //
		 public string ZZVIEW_STAGEU_CODE {
		   // Stage shown in the USTAGE caption and stored in panel "UID02802C"/"stage" during
		   // Render.
		   get { return _ZZVIEW_STAGEU_CODE; }
		   set { _ZZVIEW_STAGEU_CODE = value; }
		 }
		 //
		 public string ZZEventStatus {
		   get { return _ZZEventStatus; }
		   set { _ZZEventStatus = value; }
		 }
		 //
		 public string ZZEventStage {
		   get { return _ZZEventStage; }
		   set { _ZZEventStage = value; }
		 }
		 //
		 public string ZZEventArgs {
		   get { return _ZZEventArgs; }
		   // Passed unchanged to the grid panel in Render.
		   set { _ZZEventArgs = value; }
		 }
		 //
		 public string LOGON_LANG {
		   // Taken from status data first; OnInit falls back to the live block only when this is
		   // empty.
		   get { return _LOGON_LANG; }
		   set { _LOGON_LANG = value; }
		 }
		 //
		 public string ATVT_CODE {
		   get { return _ATVT_CODE; }
		   set { _ATVT_CODE = value; }
		 }
		 //
		 public string DATA_STATUS_CODE {
		   get { return _DATA_STATUS_CODE; }
		   set { _DATA_STATUS_CODE = value; }
		 }
		 public string DbName {
		   get { return _DbName; }
		   set { _DbName = value; }
		 }
		 //
		 /// <summary>
		 /// 重寫數值到物件屬性上.
		 /// </summary>
		 public void setValue() {
			// Converts each control's text through XConvert into the entity field of the same
			// name.
			_UID02802CEntity.VQT_NO = _Convert.ToString(this.objVQTMITM_VQT_NO.Text);
			_UID02802CEntity.VQT_DMI = _Convert.ToString(this.objVQTMITM_VQT_DMI.Text);
			// On a first request (IsPostBack empty), a non-empty request value lnk_VQTMITM_VQT_DMI
			// replaces the DMI just read from the box, so a blank box plus lnk_VQTMITM_VQT_DMI=X
			// gives VQT_DMI = X; on postbacks the box value stands.
			if (_STATUS_DATA["IsPostBack"] == "") {
			   if (ZZGeneral.XRequest("lnk_VQTMITM_VQT_DMI") != "") {
				  _UID02802CEntity.VQT_DMI = ZZGeneral.XRequest("lnk_VQTMITM_VQT_DMI");
			   }
			}
			// The amount is parsed with XConvert.ToDecimal, unlike the text fields around it.
			_UID02802CEntity.MITEM_AMT = _Convert.ToDecimal(this.objVQTMITM_MITEM_AMT.Text);
			_UID02802CEntity.MITEM_NAME01 = _Convert.ToString(this.objVQTMITM_MITEM_NAME01.Text);
			_UID02802CEntity.MITEM_NAME02 = _Convert.ToString(this.objVQTMITM_MITEM_NAME02.Text);
		 }
		 //
		 public void getValue() {
			// Publishes DMI into panel "UID02802C" key XVQT_DMI, the same panel set from which
			// Render reads XVQT_NO under "UID02802A".
			objWebPanels["UID02802C","XVQT_DMI"] = _Convert.ToString(_UID02802CEntity.VQT_DMI);
			//
			objVQTMITM_VQT_NO.Text = _Convert.ToString( _UID02802CEntity.VQT_NO );
			objVQTMITM_VQT_DMI.Text = _Convert.ToString( _UID02802CEntity.VQT_DMI );
			objVQTMITM_MITEM_AMT.Text = _Convert.ToString( _UID02802CEntity.MITEM_AMT );
			objVQTMITM_MITEM_NAME01.Text = _Convert.ToString( _UID02802CEntity.MITEM_NAME01 );
			objVQTMITM_MITEM_NAME02.Text = _Convert.ToString( _UID02802CEntity.MITEM_NAME02 );
			//
			objVQTMITM_USECURITY_CODE1.Text = _UID02802CEntity.USECURITY_CODE1;
			objVQTMITM_USECURITY_CODE2.Text = _UID02802CEntity.USECURITY_CODE2;
			objVQTMITM_USECURITY_CODE3.Text = _UID02802CEntity.USECURITY_CODE3;
			objVQTMITM_USECURITY_CODE4.Text = _UID02802CEntity.USECURITY_CODE4;
			objVQTMITM_USECURITY_CODE5.Text = _UID02802CEntity.USECURITY_CODE5;
			objVQTMITM_USECURITY_CODE6.Text = _UID02802CEntity.USECURITY_CODE6;
			objVQTMITM_USECURITY_RIGHT.Text = _UID02802CEntity.USECURITY_RIGHT.ToString();
			objVQTMITM_UZADD_DATE.Text = _UID02802CEntity.UZADD_DATE;
			objVQTMITM_UZADD_USER.Text = _UID02802CEntity.UZADD_USER;
			objVQTMITM_UZCHG_DATE.Text = _UID02802CEntity.UZCHG_DATE;
			objVQTMITM_UZCHG_USER.Text = _UID02802CEntity.UZCHG_USER;
		 }

		 public void OnInit(HttpContext objHttpContext) {
			this.UID_CODE = "UID02802C";
			this.DbName = ZZGeneral.DbName();
			//
			_STATUS_DATA.OnInit(objHttpContext);
			// Identifies this view and its SQL code in the status data that the window later
			// receives.
			_STATUS_DATA["ZZXUID_CODE"] = this.UID_CODE;
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02802C";
			ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
			LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage = _STATUS_DATA["ZZEventStage"];
			ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
			//
			Trans = new StreamContext(DbName);

			// Debug trace of a fixed marker string.
			ZZTrace.Debug(ZFILE_NAME, "...123456...---");

			// Shared live-session holder; its DbName is set before the block is read.
			XLiveManagement oXLiveManagement = XLiveManagement.getInstance();
			oXLiveManagement.DbName = this.DbName;
			this.ZZLOGON_ID = oXLiveManagement[ZZLiveBlock].getValue("LOGON_ID");
			if (LOGON_LANG == "") {
				LOGON_LANG = oXLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
			}
			//
			_Convert.ZZLiveBlock = ZZLiveBlock;
			// The converter needs the live block and Trans before getValue or setValue use it.
			_Convert.Trans = Trans;
			//
			_Captions = new ZZCaptions();
			_Captions.DbName = DbName;
			//
			_DocsPermission.Trans = Trans;
			// Tabs.
			dbTab oWebTab = new dbTab();
			oWebTab.UID_CODE = this.UID_CODE;
			oWebTab.Trans = Trans;
			oWebTab.Create();
			this.objWebPanels = oWebTab.Panels;
			oWindow.AddPanels(this.objWebPanels);
			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;
			ZZSetting oSetting = new ZZSetting();
			oSetting.Trans = this.Trans;
			//
			// --放置---Caption Sql Data--
			_Captions.LoadCaption();
			//
			// Lookup WebOption Defintion.
			_WebOption.Name = "Txt_Quick_Field";
			_WebOption.STATUS_CODE = "VIEW";
			_WebOption.VIEW_STATUS_CODE = "VIEW";
			// Setting ZZLOOKUP_ANY_COLUMN with default "YES"; when true, an any-column option is
			// added first and the option's STATUS_CODE and VIEW_STAGEU_CODE become HIDDEN, while
			// VIEW_STATUS_CODE stays VIEW.
			bool ZZ_SHOW_ANY_LOOKUP_COLUMN = oSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
			if (ZZ_SHOW_ANY_LOOKUP_COLUMN == true) {
				_WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(this.UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
				//
				_WebOption.STATUS_CODE = "HIDDEN";
				_WebOption.VIEW_STAGEU_CODE = "HIDDEN";
			}
			// Option keys are "TABLE.COLUMN" strings; the chosen key comes back to Render through
			// _WebOption.Text.
			_WebOption.Add("VQTMITM.VQT_NO", _Captions.Caption(this.UID_CODE, "lbl_VQT_NO"));
			_WebOption.Add("VQTMITM.VQT_DMI", _Captions.Caption(this.UID_CODE, "lbl_VQT_DMI"));
			_WebOption.Add("VQTMITM.MITEM_NAME01", _Captions.Caption(this.UID_CODE, "lbl_MITEM_NAME01"));
			_WebOption.Add("VQTMITM.MITEM_NAME02", _Captions.Caption(this.UID_CODE, "lbl_MITEM_NAME02"));
			// 
			// Lookup.
			_WebLookup.UGET_CODE = "QDD02802C";
			_WebLookup.Trans = Trans;
			_WebLookup.DbName = DbName;
			_WebLookup.XWebOption = _WebOption;
			oWindow.AddLookUp(_WebLookup);
			//--
			XDepend oXDepend = new XDepend();
			oXDepend.UID_CODE = this.UID_CODE;
			oXDepend.Trans = Trans;
			//
			//
			ZZCDF oZZCDF = new ZZCDF();
			oZZCDF.UID_CODE = this.UID_CODE;
			oZZCDF.Trans = Trans;

			oXForm = new XForm();
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName = this.DbName;
			// Each fixed control gets name, length, decimals, status code, compulsory flag,
			// caption, and an Index in steps of 1000 from 102000 to 106000.
			objVQTMITM_VQT_NO.Name = "Txt_VQTMITM_VQT_NO";
			objVQTMITM_VQT_NO.OnBlurEvents = "";
			objVQTMITM_VQT_NO.Length = 12;
			objVQTMITM_VQT_NO.Height = 0;
			objVQTMITM_VQT_NO.Decimal_Point = 0;
			objVQTMITM_VQT_NO.STATUS_CODE = "";
			objVQTMITM_VQT_NO.Compulsory = false;
			objVQTMITM_VQT_NO.Caption = _Captions.Caption(this.UID_CODE, "lbl_VQT_NO");
			objVQTMITM_VQT_NO.COLSPAN = 1;
			objVQTMITM_VQT_NO.ROWSPAN = 1;
			objVQTMITM_VQT_NO.Index = 102000;
			objVQTMITM_VQT_NO.NEW_LINE = true;
			objVQTMITM_VQT_NO.NEW_CELL = true;
			objVQTMITM_VQT_NO.LINE_REVEAL = false;
			oXForm.AddObject(objVQTMITM_VQT_NO);
			objVQTMITM_VQT_DMI.Name = "Txt_VQTMITM_VQT_DMI";
			objVQTMITM_VQT_DMI.OnBlurEvents = "";
			objVQTMITM_VQT_DMI.Length = 15;
			objVQTMITM_VQT_DMI.Height = 0;
			objVQTMITM_VQT_DMI.Decimal_Point = 0;
			// DMI is kept on the form but hidden; its value still round-trips through setValue and
			// getValue.
			objVQTMITM_VQT_DMI.STATUS_CODE = "HIDDEN";
			objVQTMITM_VQT_DMI.Compulsory = false;
			objVQTMITM_VQT_DMI.Caption = _Captions.Caption(this.UID_CODE, "lbl_VQT_DMI");
			objVQTMITM_VQT_DMI.COLSPAN = 1;
			objVQTMITM_VQT_DMI.ROWSPAN = 1;
			objVQTMITM_VQT_DMI.Index = 103000;
			objVQTMITM_VQT_DMI.NEW_LINE = true;
			objVQTMITM_VQT_DMI.NEW_CELL = true;
			objVQTMITM_VQT_DMI.LINE_REVEAL = false;
			oXForm.AddObject(objVQTMITM_VQT_DMI);
			objVQTMITM_MITEM_AMT.Name = "Txt_VQTMITM_MITEM_AMT";
			objVQTMITM_MITEM_AMT.OnBlurEvents = "";
			objVQTMITM_MITEM_AMT.Length = 18;
			objVQTMITM_MITEM_AMT.Height = 0;
			objVQTMITM_MITEM_AMT.Decimal_Point = 2;
			// Amount and both names carry "ADDNEW,UPDATE"; VQT_NO has an empty status code.
			objVQTMITM_MITEM_AMT.STATUS_CODE = "ADDNEW,UPDATE";
			// Amount and NAME01 are compulsory, NAME02 is not.
			objVQTMITM_MITEM_AMT.Compulsory = true;
			objVQTMITM_MITEM_AMT.Caption = _Captions.Caption(this.UID_CODE, "lbl_MITEM_AMT");
			objVQTMITM_MITEM_AMT.COLSPAN = 1;
			objVQTMITM_MITEM_AMT.ROWSPAN = 1;
			objVQTMITM_MITEM_AMT.Index = 104000;
			objVQTMITM_MITEM_AMT.NEW_LINE = true;
			objVQTMITM_MITEM_AMT.NEW_CELL = true;
			objVQTMITM_MITEM_AMT.LINE_REVEAL = false;
			oXForm.AddObject(objVQTMITM_MITEM_AMT);
			objVQTMITM_MITEM_NAME01.Name = "Txt_VQTMITM_MITEM_NAME01";
			objVQTMITM_MITEM_NAME01.OnBlurEvents = "";
			objVQTMITM_MITEM_NAME01.Length = 30;
			objVQTMITM_MITEM_NAME01.Height = 0;
			objVQTMITM_MITEM_NAME01.Decimal_Point = 0;
			objVQTMITM_MITEM_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
			objVQTMITM_MITEM_NAME01.Compulsory = true;
			objVQTMITM_MITEM_NAME01.Caption = _Captions.Caption(this.UID_CODE, "lbl_MITEM_NAME01");
			objVQTMITM_MITEM_NAME01.COLSPAN = 1;
			objVQTMITM_MITEM_NAME01.ROWSPAN = 1;
			objVQTMITM_MITEM_NAME01.Index = 105000;
			objVQTMITM_MITEM_NAME01.NEW_LINE = true;
			objVQTMITM_MITEM_NAME01.NEW_CELL = true;
			objVQTMITM_MITEM_NAME01.LINE_REVEAL = false;
			oXForm.AddObject(objVQTMITM_MITEM_NAME01);
			objVQTMITM_MITEM_NAME02.Name = "Txt_VQTMITM_MITEM_NAME02";
			objVQTMITM_MITEM_NAME02.OnBlurEvents = "";
			objVQTMITM_MITEM_NAME02.Length = 30;
			objVQTMITM_MITEM_NAME02.Height = 0;
			objVQTMITM_MITEM_NAME02.Decimal_Point = 0;
			objVQTMITM_MITEM_NAME02.STATUS_CODE = "ADDNEW,UPDATE";
			objVQTMITM_MITEM_NAME02.Compulsory = false;
			objVQTMITM_MITEM_NAME02.Caption = _Captions.Caption(this.UID_CODE, "lbl_MITEM_NAME02");
			objVQTMITM_MITEM_NAME02.COLSPAN = 1;
			objVQTMITM_MITEM_NAME02.ROWSPAN = 1;
			objVQTMITM_MITEM_NAME02.Index = 106000;
			objVQTMITM_MITEM_NAME02.NEW_LINE = true;
			objVQTMITM_MITEM_NAME02.NEW_CELL = true;
			objVQTMITM_MITEM_NAME02.LINE_REVEAL = false;
			oXForm.AddObject(objVQTMITM_MITEM_NAME02);
			//
			// Custom fields.
			oZZCDF.Process();
			// One control per custom field: type code "D" gives a date box, "L" a check box, "N" a
			// float box, and any other code a text box.
			foreach (VContexts oZZCDFItem in oZZCDF.ZZCDFS) {
			   AComponent oWebCom;
			   if (oZZCDFItem.getValue("CDF_TP_CODE") == "D") {
				  oWebCom = new WebDateBox();

			   } else if (oZZCDFItem.getValue("CDF_TP_CODE") == "L") {
				  oWebCom = new WebCheckBox();

			   } else if (oZZCDFItem.getValue("CDF_TP_CODE") == "N") {
				  oWebCom = new WebFloatBox();

			   } else {
				  oWebCom = new WebTextBox();
			   }

			   // Control name is "Txt_CDF_" plus CDF_CODE, so a code like AB1 becomes Txt_CDF_AB1.
			   oWebCom.Name = "Txt_CDF_" + oZZCDFItem.getValue("CDF_CODE");
			   oWebCom.Length = oZZCDFItem.getInteger("CDF_LENGTH");
			   oWebCom.Height = 1;
			   oWebCom.Decimal_Point = oZZCDFItem.getInteger("DECIMAL_POINT");
			   oWebCom.STATUS_CODE = oZZCDFItem.getValue("STATUS_CODE");
			   // Compulsory is the inverse of COLUMN_NULLABLE: a nullable column gives an optional
			   // control.
			   oWebCom.Compulsory = ! oZZCDFItem.getBoolean("COLUMN_NULLABLE");
			   // A non-empty LABEL_ID is looked up as a caption; otherwise CDF_NAME01 is shown
			   // as-is.
			   if (oZZCDFItem.getValue("LABEL_ID") != "") {
				  oWebCom.Caption = _Captions.Caption(this.UID_CODE, oZZCDFItem.getValue("LABEL_ID"));
			   } else {
				  oWebCom.Caption = oZZCDFItem.getValue("CDF_NAME01");
			   }
			   oWebCom.COLSPAN = 1;
			   oWebCom.ROWSPAN = 1;
			   // Index comes from ORDINAL rather than from the 1000-step scheme of the fixed
			   // controls.
			   oWebCom.Index = oZZCDFItem.getInteger("ORDINAL");
			   oWebCom.NEW_LINE = true;
			   oWebCom.NEW_CELL = true;
			   oWebCom.LINE_REVEAL = false;
			   //
			   _ZZCDFComponents.Add(oWebCom);
			   oXForm.AddObject(oWebCom);
			}
			//
			if (_DocsPermission.AccessRight(this.UID_CODE, this.ZZLOGON_ID, "SECURITY_CODE") == true) {
			   // NEW_LINE is set true on codes 1, 3 and 5, RIGHT, ADD_DATE and CHG_DATE; the
			   // others keep their default, and USTAGE is set false.
			   this.objVQTMITM_USECURITY_CODE1.NEW_LINE = true;
			   this.objVQTMITM_USECURITY_CODE1.Name = "Txt_VQTMITM_USECURITY_CODE1";
			   this.objVQTMITM_USECURITY_CODE1.Caption = _Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE1");
			   oXForm.AuthObject(this.objVQTMITM_USECURITY_CODE1);
			   //
			   this.objVQTMITM_USECURITY_CODE2.Name = "Txt_VQTMITM_USECURITY_CODE2";
			   this.objVQTMITM_USECURITY_CODE2.Caption = _Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE2");
			   oXForm.AuthObject(this.objVQTMITM_USECURITY_CODE2);
			   //
			   this.objVQTMITM_USECURITY_CODE3.NEW_LINE = true;
			   this.objVQTMITM_USECURITY_CODE3.Name = "Txt_VQTMITM_USECURITY_CODE3";
			   this.objVQTMITM_USECURITY_CODE3.Caption = _Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE3");
			   oXForm.AuthObject(this.objVQTMITM_USECURITY_CODE3);
			   //
			   this.objVQTMITM_USECURITY_CODE4.Name = "Txt_VQTMITM_USECURITY_CODE4";
			   this.objVQTMITM_USECURITY_CODE4.Caption = _Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE4");
			   oXForm.AuthObject(this.objVQTMITM_USECURITY_CODE4);
			   //
			   this.objVQTMITM_USECURITY_CODE5.NEW_LINE = true;
			   this.objVQTMITM_USECURITY_CODE5.Name = "Txt_VQTMITM_USECURITY_CODE5";
			   this.objVQTMITM_USECURITY_CODE5.Caption = _Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE5");
			   oXForm.AuthObject(this.objVQTMITM_USECURITY_CODE5);
			   //
			   this.objVQTMITM_USECURITY_CODE6.Name = "Txt_VQTMITM_USECURITY_CODE6";
			   this.objVQTMITM_USECURITY_CODE6.Caption = _Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE6");
			   oXForm.AuthObject(this.objVQTMITM_USECURITY_CODE6);
			   //
			   this.objVQTMITM_USECURITY_RIGHT.NEW_LINE = true;
			   this.objVQTMITM_USECURITY_RIGHT.Name = "Txt_VQTMITM_USECURITY_RIGHT";
			   this.objVQTMITM_USECURITY_RIGHT.Caption = _Captions.Caption(this.UID_CODE, "lbl_USECURITY_RIGHT");
			   oXForm.AuthObject(this.objVQTMITM_USECURITY_RIGHT);

			   // --
			   this.objVQTMITM_USTAGE_CODE.NEW_LINE = false;
			   this.objVQTMITM_USTAGE_CODE.Name = "Txt_VQTMITM_USTAGE_CODE";
			   this.objVQTMITM_USTAGE_CODE.Caption = _Captions.Caption(this.UID_CODE, "lbl_USTAGE_CODE");
			   oXForm.AuthObject(this.objVQTMITM_USTAGE_CODE);
			   // ----------
			   this.objVQTMITM_UZADD_DATE.NEW_LINE = true;
			   this.objVQTMITM_UZADD_DATE.Name = "Txt_VQTMITM_UZADD_DATE";
			   this.objVQTMITM_UZADD_DATE.Caption = _Captions.Caption(this.UID_CODE, "lbl_UZADD_DATE");
			   oXForm.AuthObject(this.objVQTMITM_UZADD_DATE);
			   //
			   this.objVQTMITM_UZADD_USER.Name = "Txt_VQTMITM_UZADD_USER";
			   this.objVQTMITM_UZADD_USER.Caption = _Captions.Caption(this.UID_CODE, "lbl_UZADD_USER");
			   oXForm.AuthObject(this.objVQTMITM_UZADD_USER);
			   //
			   this.objVQTMITM_UZCHG_DATE.NEW_LINE = true;
			   this.objVQTMITM_UZCHG_DATE.Name = "Txt_VQTMITM_UZCHG_DATE";
			   this.objVQTMITM_UZCHG_DATE.Caption = _Captions.Caption(this.UID_CODE, "lbl_UZCHG_DATE");
			   oXForm.AuthObject(this.objVQTMITM_UZCHG_DATE);
			   //
			   this.objVQTMITM_UZCHG_USER.Name = "Txt_VQTMITM_UZCHG_USER";
			   this.objVQTMITM_UZCHG_USER.Caption = _Captions.Caption(this.UID_CODE, "lbl_UZCHG_USER");
			   oXForm.AuthObject(this.objVQTMITM_UZCHG_USER);
			}
			//
			// -----
			this.objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
			this.objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(this.UID_CODE, "lbl_UXDIR_CODE");
			this.objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			this.objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			this.objDATA_VFS_UXDIR_CODE.Index = 102002;
			this.objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
			this.oXForm.AddObject(this.objDATA_VFS_UXDIR_CODE);

			objVQTMITM_XUID_CODE.NEW_LINE = true;
			objVQTMITM_XUID_CODE.Name = "Txt_VQTMITM_XUID_CODE";
			objVQTMITM_XUID_CODE.Caption = _Captions.Caption(this.UID_CODE, "lbl_XUID_CODE");
			objVQTMITM_XUID_CODE.Text = "UID02802C";
			// The XUID caption is attached for every user, outside the permission block.
			oXForm.AuthObject( this.objVQTMITM_XUID_CODE );
			// -------
			//
			oXDepend.Process();
			oXForm.AddXDepend(oXDepend.Depends);
			oWindow.AddWebForm(oXForm);
			//--									
			_WebCellsPanel.ZZMUKI_EDITION = UID02802CV.IXLELIN_EDITION;
			_WebCellsPanel.Name = "Wxf";
			_WebCellsPanel.UID_CODE = UID_CODE;
			_WebCellsPanel.USQL_CODE = "QID02802C";
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender = true;
			_WebCellsPanel.DbName = DbName;
			_WebCellsPanel.PageSize = 15;
			_WebCellsPanel.OnInit(objHttpContext);
			//
			_WebCellsPanel.WxfLook_Up = true;
			if (_WebCellsPanel.USQL_CODE != "") {
			   oWindow.AddWxfPanel(_WebCellsPanel);
			}
			//--
			oWindow.DbName = DbName;
			// Window initialisation comes last, after panels, lookup, form and grid have been
			// added.
			oWindow.OnInit(objHttpContext);
		 }
		 //
		 public void Render(HtmlTextWriter objTextWriter) {
			// 設定.頁面按鈕.
			objWebPanels.setValue("UID02802C", "view_status", _WebCellsPanel.VIEW_STATUS);
			// Stores the current stage in panel "UID02802C" next to the grid's view status set
			// just before.
			objWebPanels["UID02802C", "stage"] = ZZVIEW_STAGEU_CODE;
			//
			dbToolbar dbToolbar = new dbToolbar();
			// Builds the BASIC buttons from the entity's data status; the result replaces
			// objWebBTNS and is the toolbar handed to the window.
			dbToolbar.BTNS_CODE = "BASIC;";
			dbToolbar.UID_CODE = this.UID_CODE;
			dbToolbar.Trans = this.Trans;
			dbToolbar.DATA_STATUS_CODE = _UID02802CEntity.DATA_STATUS_CODE;
			dbToolbar.Process();
			this.objWebBTNS = dbToolbar.XWebBTNS;

			// All Toolbar BTNS_FUNS;
			ZZBTNS ZZBTNS_FUNS = new ZZBTNS();
			// Builds the FUNS class of buttons with the same UID, Trans and entity data status.
			ZZBTNS_FUNS.BTNS_CODE = "UID02802C_FUNS;" + "Basic_VFS";
			ZZBTNS_FUNS.UID_CODE = this.UID_CODE;
			ZZBTNS_FUNS.BTN_CLASS_CODE = "FUNS";
			ZZBTNS_FUNS.Trans = this.Trans;
			ZZBTNS_FUNS.DATA_STATUS_CODE = _UID02802CEntity.DATA_STATUS_CODE;
			ZZBTNS_FUNS.Process();
			if (ZZBTNS_FUNS.BTNS != null) {
			}
			// All Toolbar BTNS_PRINT
			ZZBTNS ZZBTNS_PRINT = new ZZBTNS();
			// Builds the PRINT class of buttons, which also receives the current view stage.
			ZZBTNS_PRINT.BTNS_CODE = "ADVANCE;" + "UID02802C";
			ZZBTNS_PRINT.UID_CODE = this.UID_CODE;
			ZZBTNS_PRINT.BTN_CLASS_CODE = "PRINT";
			ZZBTNS_PRINT.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
			ZZBTNS_PRINT.Trans = this.Trans;
			ZZBTNS_PRINT.DATA_STATUS_CODE = _UID02802CEntity.DATA_STATUS_CODE;
			ZZBTNS_PRINT.Process();
			if (ZZBTNS_PRINT.BTNS != null) {
			}
			//
			oWindow.AddToolBar(objWebBTNS);
			//
			objVQTMITM_USTAGE_CODE.Text = this.ZZVIEW_STAGEU_CODE;
			// --
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			// View status and stage go back into the status data, under the same keys OnInit
			// reads, and onto the window.
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			// ---------
			_WebCellsPanel.Trans = Trans;
			// The grid gets the same view status and stage as the window.
			_WebCellsPanel.VIEW_STATUS_CODE = this.ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
			// -----------------
			_WebCellsPanel.ZZEventArgs = this.ZZEventArgs;
			//
			_WebCellsPanel.Pointer_Value = _UID02802CEntity.PK_DATA;
			// The grid is first limited to rows whose VQTMITM.VQT_NO equals panel "UID02802A" key
			// XVQT_NO; a lookup filter is added only when both the option and the lookup text are
			// non-empty.
			if (_WebCellsPanel.USQL_CODE != "") {
			   _WebCellsPanel.AddSimpleWhereClause("VQTMITM", "VQT_NO", this.objWebPanels["UID02802A", "XVQT_NO"]);
			   if (_WebOption.Text != "" && _WebLookup.Text != "") {
				  // Four-column list with a leading ";",
				  // ";VQTMITM.VQT_NO;VQTMITM.VQT_DMI;VQTMITM.MITEM_NAME01;VQTMITM.MITEM_NAME02",
				  // used when ZZLOOKUP_ANY_COLUMN is picked.
				  string _fldLookup = "";
				  _fldLookup += ";VQTMITM." + "VQT_NO";
				  _fldLookup += ";VQTMITM." + "VQT_DMI";
				  _fldLookup += ";VQTMITM." + "MITEM_NAME01";
				  _fldLookup += ";VQTMITM." + "MITEM_NAME02";
				  // Logs the option text through the error channel on every lookup.
				  ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
				  // An option containing ";" is treated as its own column list; the exact key
				  // ZZLOOKUP_ANY_COLUMN uses the list above; otherwise one column is searched,
				  // e.g. "VQTMITM.MITEM_NAME01" with "abc" gives AddXWhereClause("",
				  // "VQTMITM.MITEM_NAME01", "abc").
				  if (_WebOption.Text.IndexOf(";") >= 0) {
					 _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);

				  } else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN") {
					 _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _fldLookup, _WebLookup.Text);

				  } else {
					 _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
				  }
			   }
			}
			// Runs after all where clauses are added, so the filters apply to this pass.
			_WebCellsPanel.Process();
			//
			this.oWindow.WindowsStatus = this._STATUS_DATA;
			this.oWindow.UID_CODE = "UID02802C";
			this.oWindow.Template = "";
			this.oWindow.Trans = this.Trans;
			this.oWindow.Exceptions = this.Exceptions;
			oWindow.Render(objTextWriter);
		 }

		 #endregion
	}
} // End Of Namespace Ixlelin.UserPanel
