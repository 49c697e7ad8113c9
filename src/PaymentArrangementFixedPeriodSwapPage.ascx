<%@ Control Language="C#" Inherits="Welririx.Billing.PaymentArrangementFixedPeriodSwapPage" %>
<wx:GroupArea id="gaFixedPeriodSwap" runat="server" GroupingText="Fixed period">
  <wx:RadioButton id="rbPayments" runat="server" GroupName="FixedPeriod" Text="Payments"
    Handler="OnSelectPayments" />
  <wx:EditBox id="ebPayments" runat="server" DataField="NumberOfPayments" />
  <wx:DropDownBox id="ddFPFrequency" runat="server" DataField="Frequency" Handler="OnSelectPaymentsFrequency" /><br />
  <wx:RadioButton id="rbPaymentAmount" runat="server" GroupName="FixedPeriod" Text="Payment amount"
    Handler="OnSelectPaymentAmount" />
  <wx:EditBox id="ebPaymentAmount" runat="server" DataField="ArrangedPaymentAmount" />
  <wx:DropDownBox id="ddAmountFrequency" runat="server" DataField="Frequency"
    Handler="OnSelectPaymentAmountFrequency" /><br />
  <wx:RadioButton id="rbFullAmount" runat="server" GroupName="FixedPeriod" Text="Full amount due by"
    Handler="OnSelectFullAmountDueBy" />
  <wx:EditBox id="ebDueBy" runat="server" DataField="DueByDays" /> days
</wx:GroupArea>
