<%@ Page Language="C#" Inherits="Welririx.Billing.PaymentArrangementTemplateLookup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <wx:NavigationBar id="nvPaymentArrangementTemplate" runat="server" />
  <wx:GroupArea id="gaArrangementTemplate" runat="server" GroupingText="Templates">
    <wx:Grid id="grdArrangementTemplate" runat="server" ComponentID="ArrangementTemplates"
      KeyField="ArrangementTemplateKey" NewHandler="OnClickCreateArrangementTemplate"
      OpenHandler="OnClickUpdateArrangementTemplate" DeleteHandler="OnClickDeleteArrangementTemplate">
      <wx:GridColumn id="gdArrangementTempKey" runat="server" DataField="ArrangementTemplateKey" Caption="Key" />
      <wx:GridColumn id="gdTemplateName" runat="server" DataField="ID" Caption="Template name" />
    </wx:Grid>
  </wx:GroupArea>
</form>
</body>
</html>
