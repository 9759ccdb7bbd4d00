<%@ Page Language="C#" AutoEventWireup="true" EnableViewState="false" %>
<script runat="server">
  // Screen UID02802C: the controller reads the request, runs its event and renders the window.
  private Ixlelin.UserPanel.UID02802CUI objUID02802CUI = new Ixlelin.UserPanel.UID02802CUI();

  protected void Page_Load(object sender, EventArgs e) {
    objUID02802CUI.OnInit(Context);
    objUID02802CUI.Process();
  }

  protected override void Render(HtmlTextWriter objTextWriter) {
    objUID02802CUI.Render(objTextWriter);
  }
</script>
