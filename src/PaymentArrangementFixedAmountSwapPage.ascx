<%@ Control Language="C#" Inherits="Welririx.Billing.PaymentArrangementFixedAmountSwapPage" %>
<wx:GroupArea id="gaFixedPeriodSwap" runat="server" GroupingText="Fixed amount">
  Amount <wx:EditBox id="ebFixedAmount" runat="server" DataField="ArrangedPaymentAmount" />
  <wx:DropDownBox id="ddFrequency" runat="server" DataField="Frequency" /><br />
  <wx:CheckBox id="chkPaymentsOnly" runat="server" Text="Payments only" DataField="isPaymentsOnly"
    Handler="OnSelectPaymentOnly" />
  <wx:RadioButton id="rbAverage" runat="server" GroupName="Averaging" Text="Average" />
  <wx:RadioButton id="rbMinimum" runat="server" GroupName="Averaging" Text="Minimum" DataField="isPaymentAveraged" />
</wx:GroupArea>
