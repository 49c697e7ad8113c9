<%@ Page Language="C#" Inherits="Welririx.Billing.PaymentArrangementTemplate" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <wx:NavigationBar id="NvArrangementTemplate" runat="server">
    <wx:Button id="btnSave" runat="server" Text="Save" Handler="Save" />
    <wx:Button id="btnEdit" runat="server" Text="Edit" Handler="InfoEditButtonClicked" />
    <wx:Button id="btnSpace" runat="server" Text=" " Enabled="false" />
    <wx:Button id="btnClose" runat="server" Text="Close" Handler="Close" />
  </wx:NavigationBar>
  <wx:GroupArea id="gaTemplateSetup" runat="server" GroupingText="Template">
    Name <wx:EditBox id="ebTemplateName" runat="server" DataField="ID" />
    Type <wx:DropDownBox id="ddType" runat="server" Handler="OnSelectArrangeType" />
    <wx:UserControlContainer id="uccArrangementType" runat="server" />
  </wx:GroupArea>
  <wx:GroupArea id="gaDownPayment" runat="server" GroupingText="Down payment">
    Amount <wx:EditBox id="ebDownPayment" runat="server" DataField="DownPaymentAmount" />
    Due in <wx:EditBox id="ebDueIn" runat="server" DataField="DownPaymentDueDays" />
    <wx:Label id="lblDays" runat="server" Text="days" />
  </wx:GroupArea>
  <wx:CheckBox id="chkPayOldestFirst" runat="server" Text="Pay oldest first" DataField="isPayOldestFirst"
    Handler="OnSelectPayOldestFirst" />
  <wx:CheckBox id="chkIncludeCurrent" runat="server" Text="Include current" DataField="isIncludeCurrent"
    Handler="OnSelectIncludeCurrent" />
  <wx:CheckBox id="chkDefaultTemplate" runat="server" Text="Default template" DataField="isDefaultTemplate" />
</form>
</body>
</html>
