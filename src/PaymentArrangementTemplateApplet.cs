/*
 * Runs a web form for creating and viewing a payment arrangement template and for editing its
 * field states, backed by one template component kept in the base CompList. SetDefaultValues
 * creates the component and InitView gives it a key and opens the form in a modal window.
 * InitialLoad then fills the type dropdown and renders either a loaded, read-only template or a
 * new one that starts as FixedPeriod. The select handlers change the template's ArrangementType,
 * Frequency and field enabling; a type dropdown change only opens a Yes/No box, whose callback
 * swaps the sub-view. Save and update validate the input, clear other default templates, then
 * store the template and close the modal view.
 */
using System;
using System.Web;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    /// <summary>
    /// Keeps no instance fields of its own: every handler fetches the template from CompList by
    /// m_ARRANGEMENTTEMPLATE and the persisted template ID lives in applet state. Each step's
    /// Result is merged into one with +=, and most later steps run only while IsSuccess holds, so
    /// one failure usually skips the rest of a method.
    /// </summary>
    public class PaymentArrangementTemplateApplet : InfoViewerApplet
    {
        #region Message Fields
        #region Component Monikers
        /// <summary>
        /// ArrangementTemplate moniker
        /// </summary>
        private const string m_ARRANGEMENTTEMPLATE = "ArrangementTemplate";

		/// <summary>
        /// ArrangementTemplate moniker
        /// </summary>
        private const string m_ARRANGEMENTTEMPLATEMoniker
		= "Welririx.Billing.ArrangementTemplate";
		
		/// <summary>
        /// PaymentArrangementCollection moniker
        /// </summary>
        private const string m_PAYMENTARRANGEMENTSMoniker 
			= "Welririx.Billing.PaymentArrangementCollection";

		/// <summary>
        /// ArrangementTemplateCollection moniker
        /// </summary>
        private const string m_ARRANGEMENTTEMPLATESMoniker 
			= "Welririx.Billing.ArrangementTemplateCollection";
        #endregion

        #region ComponentFields
        /// <summary>
        /// DUPLICATEArrangementTemplateID field
        /// </summary>
        private const string m_DUPLICATEARRANGEMENTTEMPLATEID 
			= "DUPLICATEArrangementTemplateID";
			        
		/// <summary>
        /// REQUIREDPayments field
        /// </summary>
        private const string m_REQUIREDPAYMENTS = "REQUIREDPayments";
		        
		/// <summary>
        /// REQUIREDPaymentAmount field
        /// </summary>
        private const string m_REQUIREDPAYMENTAMOUNT = "REQUIREDPaymentAmount";
        
        /// <summary>
        /// CHANGEArrangementtype field
        /// </summary>
        private const string m_CHANGEARRANGEMENTTYPE = "CHANGEArrangementtype";
        
        /// <summary>
        /// RequiredDownPaymentAmount field
        /// </summary>
        private const string m_REQUIREDDOWNPAYMENTAMOUNT 
			= "RequiredDownPaymentAmount";
		
		/// <summary>
        /// FixedAmount field
        /// </summary>
        private const string m_FIXEDAMOUNT = "FixedAmount";
        
        /// <summary>
        /// FixedPeriod field
        /// </summary>
        private const string m_FIXEDPERIOD = "FixedPeriod";
        #endregion
        
        #region StateVariables

        /// <summary>
        /// TemplateID state variable.
        /// </summary>
        private const string m_SVTEMPLATEID = "TemplateID";
        #endregion

        #region Widget Fields

        #region PageWidgets
        /// <summary>
        /// uccArrangementType widget
        /// </summary>
        private const string m_ARRANGEMENTTYPEUCC = "uccArrangementType";
        #endregion

        #region EditBoxWidgets
        /// <summary>
        /// ebTemplateName widget
        /// </summary>
		private const string m_TEMPLATENAMEEditBox = "ebTemplateName";

		/// <summary>
        /// ebPayments widget
        /// </summary>
		private const string m_PAYMENTSEditBox = "ebPayments";

		/// <summary>
        /// ebPaymentAmount widget
        /// </summary>
		private const string m_PAYMENTAMOUNTEditBox = "ebPaymentAmount";

		/// <summary>
        /// ebDueIn widget
        /// </summary>
		private const string m_DUEINEditBox = "ebDueIn";

		/// <summary>
        /// ebFixedAmount widget
        /// </summary>
		private const string m_FIXEDAMOUNTEditBox = "ebFixedAmount";

		/// <summary>
        /// ebDueBy widget
        /// </summary>
		private const string m_DUEBYEditBox = "ebDueBy";

		/// <summary>
        /// ebDownPayment widget
        /// </summary>
		private const string m_DOWNPAYMENTEditBox = "ebDownPayment";
        #endregion

        #region DropdownWidgets
        /// <summary>
        /// ddFrequency widget
        /// </summary>
        private const string m_FREQUENCYDropDown = "ddFrequency";

		/// <summary>
        /// ddFPFrequency widget
        /// </summary>
		private const string m_FPFREQUENCYDropDown = "ddFPFrequency";

		/// <summary>
        /// ddAmountFrequency widget
        /// </summary>
		private const string m_AMOUNTFREQUENCYDropDown = "ddAmountFrequency";
        #endregion

        #region RadioButtonWidget
        /// <summary>
        /// Payments Radio Button
        /// </summary>
        private const string m_PAYMENTSRadioButton = "rbPayments";

        /// <summary>
        /// Average Payment Amount Radio Button
        /// </summary>
        private const string m_AVERAGERadioButton = "rbAverage";

        /// <summary>
        /// Minimum Payment Amount radio Button
        /// </summary>
        private const string m_MINIMUMRadioButton = "rbMinimum";

        /// <summary>
        /// Arranged Payment Amount radio Button
        /// </summary>
        private const string m_PAYMENTAMOUNTRadioButton = "rbPaymentAmount";

        /// <summary>
        /// Full Amount due by radio Button
        /// </summary>
        private const string m_FULLAMOUNTDUEBYRadioButton = "rbFullAmount";
		#endregion

        #region CheckBoxWidget
        /// <summary>
        /// Template Type dropdown list
        /// </summary>
        private const string m_TYPEDropDown = "ddType";

		/// <summary>
        /// Pay oldest first widget.
        /// </summary>
        private const string m_PAYOLDESTFIRSTCheckBox = "chkPayOldestFirst";

		/// <summary>
        /// Includecurrent widget.
        /// </summary>
        private const string m_INCLUDECURRENTCheckBox = "chkIncludeCurrent";

		/// <summary>
        /// Defaulttemplate widget.
        /// </summary>
        private const string m_DEFAULTTEMPLATECheckBox = "chkDefaultTemplate";

		/// <summary>
        /// PaymentsOnly widget.
        /// </summary>
        private const string m_PAYMENTSONLYCheckBox = "chkPaymentsOnly";
		#endregion
		
		#region NavigationBarWidgets
		/// <summary>
        /// ArrangementTemplate navigation bar.
        /// </summary>
		private const string m_ARRANGEMENTTEMPLATENavigationBar 
			= "NvArrangementTemplate";
		#endregion

        #region Other Fields
        /// <summary>
        /// ArrangementTypeFixedPeriodSWAPPage field
        /// </summary>
        private const string m_FIXEDPERIODSWAPPage 
			= "PaymentArrangementFixedPeriodSwapPage.ascx";
			
        /// <summary>
        /// ArrangementTypeFixedAmountSWAPPage field
        /// </summary>
        private const string m_FIXEDAMOUNTSWAPPage 
			= "PaymentArrangementFixedAmountSwapPage.ascx";

        /// <summary>
        /// PaymentArrangement template page
        /// </summary>
        private const string m_PAYMENTARRANGEMENTTEMPLATEPage 
			= "PaymentArrangementTemplate.aspx";

        /// <summary>
        /// Save Button
        /// </summary>
        private const string m_SAVEButton = "btnSave";

        /// <summary>
        /// Edit Button
        /// </summary>
        private const string m_EDITButton = "btnEdit";

        /// <summary>
        /// Width for Modal Window
        /// </summary>
        private const int m_WIDTH = 500;

        /// <summary>
        /// Height for Modal Window
        /// </summary>
        private const int m_HEIGHT = 500;

        /// <summary>
        /// A connection ID for the page title.
        /// </summary>
        private const string m_PAGETITLE = "PAGETITLE";
        #endregion
        #endregion
        #endregion

        #region Result Codes
        /// <summary>
        /// Result codes used by this applet.
        /// </summary>
        public struct AppletResultCodes
        {
            /// <summary>
            /// Null component list.
            /// </summary>
            public const long NULLCompList = 0L;

            /// <summary>
            /// Null component.
            /// </summary>
            public const long NULLComponent = 1L;

            /// <summary>
            /// Control not found.
            /// </summary>
            public const long NOTFOUNDControl = 2L;
        }
        #endregion

        #region Enums
        /// <summary>
        /// MyArrangementType Enum
        /// </summary>
        public enum MyArrangementType
        {
            /// <summary>
            /// FixedAmount
            /// </summary>
            FixedAmount = 65,

            /// <summary>
            /// FixedPeriod
            /// </summary>
            FixedPeriod = 80
        }
        #endregion

        #region Properties
        /// <summary>
        /// Overides base class function to return
        /// the Page Reference for this page
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                // Builds the page address from the base PagePath and the fixed .aspx name.
                // InitView passes this to OpenModalWindow, so the modal window loads whatever
                // address this returns.
                return PagePath + "/" + m_PAYMENTARRANGEMENTTEMPLATEPage;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Nothing is set up here; the template component is created and registered later, in
        /// SetDefaultValues.
        /// </summary>
        public PaymentArrangementTemplateApplet()
        {
        }
        #endregion

        #region Function
        /// <summary>
        /// Overriding base class Apply Defaults.
        /// </summary>
        /// <returns>Updated Result object</returns>
        protected override Result SetDefaultValues()
        {
            Result objResult = Result.Success;
            // Base defaults run first, and the template is created only if they succeed.
            objResult += base.SetDefaultValues();
            if (objResult.IsSuccess)
            {
                // Creates a new, empty template for the current user through the moniker. The
                // as-cast leaves the variable null if the created object does not implement
                // IArrangementTemplate, which leads to the error branch below.
                IArrangementTemplate objArrangementTemplate =
						base.NewComponent(
						m_ARRANGEMENTTEMPLATEMoniker, base.CurrentUser)
						as IArrangementTemplate;
                if (objArrangementTemplate != null)
                {
                    // Registering under m_ARRANGEMENTTEMPLATE is what lets every other method find
                    // the template with CompList.GetByID. Without this step, all of them take
                    // their not-found branches.
                    base.CompList.Add(objArrangementTemplate, 
						m_ARRANGEMENTTEMPLATE);
                }
                else
                {
                    // A missing component is reported as an error Result with code NULLComponent
                    // rather than an exception, so callers see it only through IsSuccess.
                    objResult += new Result(this, AppletResultCodes.NULLComponent,
                    ResultSeverity.Error, m_ARRANGEMENTTEMPLATE +
					" not found in SetDefaultValues()." );
                }
            }
            return objResult;
        }

        /// <summary>
        /// Clean up state settings.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Clears the saved template ID so that a later duplicate check in
            // ValidateArrangementTemplateID does not compare against an ID kept from an earlier
            // template. The base cleanup runs after this.
            ClearStateValue(m_SVTEMPLATEID);
            // Clean up base class state settings.
            base.CleanUpStateSettings();
        }

        /// <summary>
        /// Init Arrangement Template
        /// </summary>
        /// <param name="p_iArrangementTemplateKey">Arrangement Template Key</param>
        /// <returns>Updated Result object</returns>
        public Result InitView(
                Int32 p_iArrangementTemplateKey)
        {
            Result objResult = Result.Success;
            // Looks up the component that SetDefaultValues registered; if it is absent, the key
            // cannot be stored and nothing else in this method runs.
            IArrangementTemplate objArrangementTemplate =
                    this.CompList.GetByID(
                    m_ARRANGEMENTTEMPLATE)
                    as IArrangementTemplate;

            if (objArrangementTemplate != null)
            {
                // This key decides the form's mode: RenderArrangementTemplate treats a key above
                // zero as an existing template to load, and any other key as a new template.
                objArrangementTemplate.ArrangementTemplateKey
					= p_iArrangementTemplateKey;
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
				m_ARRANGEMENTTEMPLATE + " not found in InitView().");
            }
            if (objResult.IsSuccess)
            {
                // The base info viewer is initialised with the same key and component id, but only
                // once the key has been stored on the template.
                objResult += base.InitInfoViewer(
				p_iArrangementTemplateKey, m_ARRANGEMENTTEMPLATE);
            }
            if (objResult.IsSuccess)
            {
                // The modal window's title is the localised PAGETITLE string. The window opens at
                // PageUrl with the fixed 500 by 500 size, and only if the title loaded.
                string sWindowTitle = NullDefault.StringDefault;
                objResult += ServerApplication.Strings.LoadLocalString(
                    ref sWindowTitle, this, m_PAGETITLE);
                if (objResult.IsSuccess)
                {
                    objResult += OpenModalWindow(PageUrl, m_WIDTH, m_HEIGHT, 
						sWindowTitle);
                }
            }
            return objResult;
        }

        /// <summary>
        /// Overiding base class Support.Applet.Initial Load function.
        /// </summary>
        /// <returns>Updated Result object</returns>
        protected override Result InitialLoad()
        {
            Result objResult = Result.Success;
            // objResult was just set to Success, so this first check always passes. It keeps the
            // same guarded-step shape as the steps after it.
            if (objResult.IsSuccess)
            {
                // The type dropdown is filled before rendering, so its two items already exist
                // when rendering sets its selected value.
                objResult += FillArrangementType();
            }
            if (objResult.IsSuccess)
            {
                objResult += RenderArrangementTemplate();
            }
            // base.InitialLoad runs even if filling or rendering failed, and its Result is merged
            // with theirs.
            objResult += base.InitialLoad();
            return objResult;
        }

        /// <summary>
        /// Do Payments Only OnSelect Operation
        /// </summary>
        /// <returns>Updated Result object</returns>
        public Result OnSelectPaymentOnly()
        {
            Result objResult = Result.Success;
            bool bStatus = NullDefault.BoolDefault;
            // Reads the payments-only checkbox by its decorated name and unboxes the value
            // straight to bool, so the value must come back as a boxed bool.
            bStatus = (bool)GetControlValueContaining(
				GetDecoratedName(m_PAYMENTSONLYCheckBox));
            IArrangementTemplate objArrangementTemplate =
                    CompList.GetByID(
						m_ARRANGEMENTTEMPLATE)
                    as IArrangementTemplate;
            if (objArrangementTemplate != null)
            {
                // Checking payments-only enables the average and minimum radios, and unchecking
                // disables them. The template is fetched only to confirm that it exists; none of
                // its values change here. InfoEditButtonClicked also calls this for FixedAmount
                // templates, to reapply the rule.
                if (bStatus)
                {
                    objResult += SetRadioButtonEnabledProperty(
					m_AVERAGERadioButton, true);

                    objResult += SetRadioButtonEnabledProperty(
					m_MINIMUMRadioButton, true);
                }
                else
                {
                    objResult += SetRadioButtonEnabledProperty(
                    m_AVERAGERadioButton, false);

                    objResult += SetRadioButtonEnabledProperty(
					m_MINIMUMRadioButton, false);
                }
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
				"Null Payment Arrangement object in OnClickPaymentOnly().");
            }
            return objResult;
        }

        /// <summary>
        /// Handler for ArrangeTypeWarning MessageBox.
        /// </summary>
        /// <param name="p_objYesNo">User input from MessageBoxButton.</param>
        /// <returns>Updated Result object.</returns>
        public Result OnArrangeTypeWarning(params object[] p_objYesNo)
        {
            // Runs as the Yes/No callback that DisplayMessageBox registers after the type dropdown
            // changes. Only the first argument is read; it is converted to a string and compared
            // with the literal Yes.
            Result objResult = Result.Success;

            IArrangementTemplate objArrangementTemplate =
                base.CompList.GetByID(
                m_ARRANGEMENTTEMPLATE)
                as IArrangementTemplate;
                
            if (objArrangementTemplate != null)
            {
                if (Welririx.Core.Converter.CastToString(p_objYesNo[0]).
					Equals("Yes"))
                {
                    // The reset runs before the type changes, so its branch is chosen by the old
                    // type. For example, leaving FixedAmount clears isPaymentAveraged and
                    // isPaymentsOnly, while leaving a period type resets both fixed-period
                    // frequency dropdowns to Day.
                    objResult += ResetValueForArrangeType(
					objArrangementTemplate);

                    if (objResult.IsSuccess)
                    {
                        string sArrangeType = NullDefault.StringDefault;
                        // The dropdown still holds the entry the user just picked, and the
                        // template's new type is taken from it.
                        objResult += GetDropDownSelectedValue(
						m_TYPEDropDown, out sArrangeType);

                        if (objResult.IsSuccess)
                        {
                            // Dropdown values are the string forms of MyArrangementType members,
                            // made with the same conversion as in FillArrangementType, so both
                            // places must keep using it. A value that matches neither member
                            // leaves ArrangementType unchanged, but the view is still re-rendered
                            // for that type.
                            if (sArrangeType.Equals(
								Welririx.Core.Converter.CastToString(
								MyArrangementType.FixedAmount)))
                            {
                                objArrangementTemplate.ArrangementType
									= ArrangementType.FixedAmount;
                            }
                            else if (sArrangeType.Equals(
								Welririx.Core.Converter.CastToString(
								MyArrangementType.FixedPeriod)))
                            {
                                objArrangementTemplate.ArrangementType 
									= ArrangementType.FixedPeriod;
                            }

                            // Swaps in the user control for the new type and fills its frequency
                            // lists.
                            objResult += RendersOnArrangeType(
							objArrangementTemplate);
                        }
                    }

                    // For every type other than FixedAmount, the Payments radio is checked as the
                    // starting choice and the fields are then enabled to match it.
                    if (objResult.IsSuccess
                        && objArrangementTemplate.ArrangementType 
						!= ArrangementType.FixedAmount)
                    {
                        objResult += SetRadioButtonCheckedProperty(
							m_PAYMENTSRadioButton, true);

                        if (objResult.IsSuccess)
                        {
                            objResult += SetEnabledDisabledControls();
                        }
                    }
                }
                else
                {
                    // Any answer other than Yes restores the dropdown to the template's unchanged
                    // type. FixedPeriod, PaymentAmount and Balance all map to the FixedPeriod
                    // entry, because the dropdown has only two items.
                    if (objArrangementTemplate.ArrangementType 
						!= ArrangementType.FixedAmount)
                    {
                        objResult += SetDropDownDisplayProperty(
                            m_TYPEDropDown,
                            Welririx.Core.Converter.CastToString(
                            MyArrangementType.FixedPeriod));
                    }
                    else
                    {
                        objResult += SetDropDownDisplayProperty(
                            m_TYPEDropDown,
                            Welririx.Core.Converter.CastToString(
                            MyArrangementType.FixedAmount));
                    }
                }
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
                m_ARRANGEMENTTEMPLATE + " not found in OnArrangementTypeWarning().");
            }
            return objResult;
        }

        /// <summary>
        /// OnSelect function for Payments Frequency.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public Result OnSelectPaymentsFrequency()
        {
            Result objResult = Result.Success;
            // Reads the fixed-period frequency dropdown by its plain id, not its decorated name.
            // The text is parsed as an ArrangementTimeUnit, and Enum.Parse accepts either a member
            // name or a numeric string but throws ArgumentException for anything else.
            object objFrequency = GetControlValueContaining(
					m_FPFREQUENCYDropDown);
            if (objFrequency != null)
            {
                // Only the template's Frequency is written; no control changes.
                objResult += SetArrangementTypeFrequency(
					(ArrangementTimeUnit)System.Enum.Parse(
					typeof(ArrangementTimeUnit), 
					Welririx.Core.Converter.CastToString(objFrequency)));
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
					"Null PaymentsFrequency in " +
					"OnSelectPaymentsFrequency().");
            }
            return objResult;
        }

        /// <summary>
        /// OnSelect function for Payment Amount Frequency.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public Result OnSelectPaymentAmountFrequency()
        {
            Result objResult = Result.Success;
            // Works like OnSelectPaymentsFrequency but reads the payment-amount frequency
            // dropdown. Both handlers write the same Frequency property, so the dropdown changed
            // last sets the value.
            object objFrequency = GetControlValueContaining(
					m_AMOUNTFREQUENCYDropDown);
            if (objFrequency != null)
            {
                objResult += SetArrangementTypeFrequency(
					(ArrangementTimeUnit)System.Enum.Parse(
					typeof(ArrangementTimeUnit), 
					Welririx.Core.Converter.CastToString(objFrequency)));
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
					"Null PaymentsFrequency in " +
					"OnSelectPaymentAmountFrequency().");
            }
            return objResult;
        }

        /// <summary>
        /// OnSelect function for Arrange Type.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public Result OnSelectArrangeType()
        {
            Result objResult = Result.Success;
            // The type change is not applied here. This only shows the confirmation box, and
            // OnArrangeTypeWarning does the work once the user answers.
            objResult += DisplayMessageBox(m_CHANGEARRANGEMENTTYPE);
            return objResult;
        }

        /// <summary>
        /// OnSelect function for Payments radio button.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public Result OnSelectPayments()
        {
            Result objResult = Result.Success;

            // Fields are first enabled or disabled from the radio states as they now stand on the
            // page.
            objResult += SetEnabledDisabledControls();

            if (objResult.IsSuccess)
            {
                IArrangementTemplate objArrangementTemplate =
                    base.CompList.GetByID(
                    m_ARRANGEMENTTEMPLATE)
                    as IArrangementTemplate;
                if (objArrangementTemplate != null)
                {
                    // The values are reset by the type the template had before this choice, and
                    // only then does the type become FixedPeriod. Swapping these two steps would
                    // make ResetValueForArrangeType take the FixedPeriod branch every time.
                    objResult += ResetValueForArrangeType(
						objArrangementTemplate);

                    if (objResult.IsSuccess)
                    {
                        objArrangementTemplate.ArrangementType 
							= ArrangementType.FixedPeriod;
                    }
                }
                else
                {
                    objResult += new Result(this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
					m_ARRANGEMENTTEMPLATE + " not found in " +
					"OnSelectPayments().");
                }
            }
            return objResult;
        }

        /// <summary>
        /// OnSelect function for Pay Oldest First checkbox.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public Result OnSelectPayOldestFirst()
        {
            Result objResult = Result.Success;
            bool bStatus = NullDefault.BoolDefault;
			// Reads pay-oldest-first by its decorated name; the include-current checkbox is kept
			// dependent on it.
			bStatus = (bool)GetControlValueContaining(GetDecoratedName
            (m_PAYOLDESTFIRSTCheckBox));

            // When checked, include-current is only enabled and keeps its value. When unchecked,
            // include-current is also set to false before it is disabled, so the disabled box is
            // not left checked.
            if (bStatus)
            {
                // When pay oldest first is true,
                // include current should be enabled.
				objResult += Page.AddCommand(new CmdSetControlAttribute(
                    GetDecoratedName(m_INCLUDECURRENTCheckBox), "enabled",
                    bStatus));
            }
            else
            {
                // When pay oldest first is false,
                // include current should be disabled.
                objResult += SetControlValueContaining(
					GetDecoratedName(m_INCLUDECURRENTCheckBox),false);
					
				// The disable command is queued only if clearing the include-current value
				// succeeded.
				if (objResult.IsSuccess)
				{
					objResult += Page.AddCommand(new CmdSetControlAttribute(
					    GetDecoratedName(m_INCLUDECURRENTCheckBox), "enabled",
						bStatus));
				}
            }
            return objResult;
        }

        /// <summary>
        /// OnSelect function for Include Current checkbox.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public Result OnSelectIncludeCurrent()
        {
            Result objResult = Result.Success;
            bool bStatus = NullDefault.BoolDefault;
            bStatus = (bool)GetControlValueContaining(GetDecoratedName
            (m_INCLUDECURRENTCheckBox));

            // Only checking include-current does anything; unchecking it leaves pay-oldest-first
            // as it is. Together with OnSelectPayOldestFirst, this keeps include-current from
            // staying on while pay-oldest-first is off.
            if(bStatus)
            {
                // When include current is true,
                // pay oldest first should be true.
                objResult += SetControlValueContaining(
                    GetDecoratedName(m_PAYOLDESTFIRSTCheckBox),true);
            }
            return objResult;
        }

        /// <summary>
        /// OnSelect function for Payment Amount radio button.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public Result OnSelectPaymentAmount()
        {
            Result objResult = Result.Success;

            objResult += SetEnabledDisabledControls();

            if (objResult.IsSuccess)
            {
                IArrangementTemplate objArrangementTemplate =
                    base.CompList.GetByID(
                    m_ARRANGEMENTTEMPLATE)
                    as IArrangementTemplate;
                if (objArrangementTemplate != null)
                {
                    // Same order as OnSelectPayments: reset by the previous type, then set the
                    // type, here to PaymentAmount.
                    objResult += ResetValueForArrangeType(
						objArrangementTemplate);

                    if (objResult.IsSuccess)
                    {
                        objArrangementTemplate.ArrangementType 
							= ArrangementType.PaymentAmount;
                    }
                }
                else
                {
                    objResult += new Result(this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
					m_ARRANGEMENTTEMPLATE + " not found in " +
					"OnSelectPaymentAmount().");
                }
            }
            return objResult;
        }

        /// <summary>
        /// OnSelect function for Full amount due by radio button.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public Result OnSelectFullAmountDueBy()
        {
            Result objResult = Result.Success;
            IArrangementTemplate objArrangementTemplate =
                    base.CompList.GetByID(
                    m_ARRANGEMENTTEMPLATE)
                    as IArrangementTemplate;
            if (objArrangementTemplate != null)
            {
                objResult += SetEnabledDisabledControls();
                if (objResult.IsSuccess)
                {
                    // Unlike OnSelectPayments and OnSelectPaymentAmount, the type is set before
                    // the reset. ResetValueForArrangeType therefore always takes its Balance
                    // branch and puts Day into both fixed-period frequency dropdowns, whatever the
                    // previous type was.
                    objArrangementTemplate.ArrangementType
							= ArrangementType.Balance;

                    objResult += ResetValueForArrangeType(
						objArrangementTemplate);
                }
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
				m_ARRANGEMENTTEMPLATE + 
				" not found in OnSelectFullAmountDueBy().");
            }
            return objResult;
        }
        #endregion

        #region Events

        /// <summary>
        /// Handler for the Edit button on the infoviewer applets.
        /// </summary>
        /// <param name="editID">The edit ID.</param>
        /// <returns>Updated Result object.</returns>
        public override Result InfoEditButtonClicked(string editID)
        {
            Result objResult = Result.Success;
            IArrangementTemplate objArrangementTemplate =
            base.CompList.GetByID(
            m_ARRANGEMENTTEMPLATE)
            as IArrangementTemplate;
            if (objArrangementTemplate != null)
            {
                // The base edit handling runs first, and the controls below are adjusted only if
                // it succeeds.
                objResult += base.InfoEditButtonClicked(editID);
                if (objResult.IsSuccess)
                {
                    // Non-FixedAmount templates show the FixedPeriod dropdown entry and have their
                    // fields re-enabled from the radio states. FixedAmount templates show their
                    // own entry and have the payments-only rule reapplied to the average and
                    // minimum radios.
                    if (objArrangementTemplate.ArrangementType 
						!= ArrangementType.FixedAmount)
                    {
                        objResult += SetDropDownDisplayProperty(m_TYPEDropDown,
						Welririx.Core.Converter.CastToString(
						MyArrangementType.FixedPeriod));

                        if (objResult.IsSuccess)
                        {
                            objResult += SetEnabledDisabledControls();
                        }
                    }
                    else
                    {
                        objResult += SetDropDownDisplayProperty(m_TYPEDropDown,
						Welririx.Core.Converter.CastToString(
						MyArrangementType.FixedAmount));

                        if (objResult.IsSuccess)
                        {
                            objResult += OnSelectPaymentOnly();
                        }
                    }

                    if (objResult.IsSuccess)
                    {
                        // The pay-oldest-first rule is reapplied to include-current for both
                        // types.
                        objResult += OnSelectPayOldestFirst();
                    }
                }
                if (objResult.IsSuccess)
                {
                    // Focus goes to the template name box only when the template exists and every
                    // earlier step succeeded.
                    objResult += Page.AddCommand(
                        new CmdSetFocus(m_TEMPLATENAMEEditBox));
                }
            }
            else
            {
                objResult = objResult + new Result(
					this, AppletResultCodes.NULLCompList, ResultSeverity.Error, 
					m_ARRANGEMENTTEMPLATE + 
					" not found in InfoEditButtonClicked().");
            }
            return objResult;
        }

        /// <summary>
        /// Overiding base class DefaultUpdateRule
        /// </summary>
        /// <returns>Updated Result object</returns>
        public override Result DefaultUpdateRule()
        {
            Result objResult = Result.Success;
            bool bProceedFurther = true;
            // If page control validation fails, nothing is checked or stored and the method still
            // returns Success.
            if (this.ValidatePageControls())
            {
                // bProceedFurther starts true and is set to false by any failed input check; that
                // check shows its message at the field instead of making the Result fail.
                objResult += ValidateUserInput(ref bProceedFurther);

                if (bProceedFurther)
                {
                    // Before the base update stores this template, any other template marked as
                    // default is unmarked, if this one is marked default.
                    objResult += CheckDefaultTemplate();
                    if (objResult.IsSuccess)
                    {
                        objResult += base.DefaultUpdateRule();
                        if (objResult.IsSuccess)
                        {
                            // The modal view closes with Save only after the base update
                            // succeeded.
                            objResult += CloseModalView(false, "Save");
                        }
                    }
                }
            }
            return objResult;
        }

        /// <summary>
        /// Overiding baseclass DefaultSaveRule function.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public override Result DefaultSaveRule()
        {
            Result objResult = Result.Success;
            bool bProceedFurther = true;
            if (this.ValidatePageControls())
            {
                objResult += ValidateUserInput(ref bProceedFurther);

                if (bProceedFurther)
                {
                    IArrangementTemplate objArrangementTemplate =
                        base.CompList.GetByID(
                        m_ARRANGEMENTTEMPLATE)
                        as IArrangementTemplate;
                    if (objArrangementTemplate != null)
                    {
                        objResult += CheckDefaultTemplate();
                        if (objResult.IsSuccess)
                        {
                            // Only a template whose key still equals NullDefault.IntDefault is
                            // added. A template with a key is not written by this method, though
                            // CheckDefaultTemplate may already have updated other templates.
                            if(objArrangementTemplate.ArrangementTemplateKey 
								== NullDefault.IntDefault)
                            {
                                objResult += objArrangementTemplate.Add();
                            }

                            if (objResult.IsSuccess)
                            {
                                // The view closes whenever the default check passed and, for a new
                                // template, the add succeeded.
                                objResult += CloseModalView(false, "Save");
                            }
                        }
                    }
                    else
                    {
                        objResult += new Result(this, AppletResultCodes.NULLCompList, 
						ResultSeverity.Error, 
						m_ARRANGEMENTTEMPLATE +
						" not found in DefaultSaveRule().");
                    }
                }
            }
            return objResult;
        }
        #endregion

        #region Helper functions
        /// <summary>
        /// Display popup message.
        /// </summary>
        /// <param name="p_sMsgID">Message box Welririx string id.</param>
        /// <param name="p_sControlName">Control ID.</param>
        /// <returns>Updated Result object.</returns>
        private Result DisplayPopupMessage(
            string p_sMsgID,
            String p_sControlName)
        {
            Result objResult = Result.Success;
            string sMessage = NullDefault.StringDefault;

            // When the string service is absent, no lookup happens and sMessage keeps its initial
            // value.
            if (ServerApplication.Strings != null)
            {
                objResult += ServerApplication.Strings.LoadLocalString(
                    ref sMessage, this, p_sMsgID);
            }
            // A message is shown only if the lookup succeeded and the text is longer than
            // NullDefault.IntDefault characters; otherwise no command is queued and Success is
            // returned.
            if (objResult.IsSuccess
                && sMessage != null
                && sMessage.Length > NullDefault.IntDefault)
            {
                // The text is attached to the named control as a validation message. Callers pass
                // either a plain or a decorated control id.
                objResult += Page.AddCommand(
                    new CmdSetValidationMsg(p_sControlName, sMessage));
            }
            return objResult;
        }

        /// <summary>
        /// Display MessageBox.
        /// </summary>
        /// <param name="p_sMsgID">Message box Welririx string id.</param>
        /// <returns>Updated Result object.</returns>
        private Result DisplayMessageBox(
            string p_sMsgID)
        {
            Result objResult = Result.Success;
            string sMessage = NullDefault.StringDefault;

            if (ServerApplication.Strings != null)
            {
                objResult += ServerApplication.Strings.LoadLocalString(
                    ref sMessage, this, p_sMsgID);
            }
            // Uses the same length test as DisplayPopupMessage, so a message id with no usable
            // text opens no box and leaves the type change unconfirmed.
            if (objResult.IsSuccess
                && sMessage != null
                && sMessage.Length > NullDefault.IntDefault)
            {
                string sWindowTitle = NullDefault.StringDefault;
                // The box title is the same PAGETITLE string that InitView uses for the modal
                // window.
                objResult += ServerApplication.Strings.LoadLocalString(
                    ref sWindowTitle, this, m_PAGETITLE);
                if (objResult.IsSuccess)
                {
                    // Opens a Yes/No box with No as the default button and OnArrangeTypeWarning as
                    // the callback. This is the only place that callback is wired, so a type
                    // dropdown change takes effect only through the user's answer.
                    objResult += OpenMessageBox(sMessage, 
					CmdShowMessageBox.MessageBoxType.YesNo, 
                    sWindowTitle, NullDefault.StringDefault,
					new EventDelegate(OnArrangeTypeWarning),
					CmdShowMessageBox.MessageBoxButton.No);
                }
            }
            return objResult;
        }

        /// <summary>
        /// Add ArrangementType to DropDownBox.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        private Result FillArrangementType()
        {
            Result objResult = Result.Success;
            string sValue = NullDefault.StringDefault;
            // The type dropdown is found by its plain id in this applet's control tree; if it is
            // not found, an error Result with NOTFOUNDControl is added.
            Control objControl = FindControl(m_TYPEDropDown);
            if (objControl != null)
            {
                DropDownBox objTypeDropDown = objControl as DropDownBox;
                // Adds two items, each with a localised label and the string form of a
                // MyArrangementType member as its value. sValue is reused for both labels, and
                // each item is added whether or not its label lookup succeeded.
                objResult += ServerApplication.Strings.LoadLocalString(
                    ref sValue, this, m_FIXEDAMOUNT);

                objTypeDropDown.Items.Add(
                    new DropDownItem(sValue,
                    Welririx.Core.Converter.CastToString(
                    MyArrangementType.FixedAmount)));

                objResult += ServerApplication.Strings.LoadLocalString(
                    ref sValue, this, m_FIXEDPERIOD);
                objTypeDropDown.Items.Add(new DropDownItem(sValue,
                    Welririx.Core.Converter.CastToString(
                        MyArrangementType.FixedPeriod)));
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error,
                "ddArrangementType not found in FillArrangementType().");
            }
            return objResult;
        }

        /// <summary>
        /// Check or uncheck default template.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        private Result CheckDefaultTemplate()
        {
            Result objResult = Result.Success;
            // A new collection component is created on each call, just to find the templates
            // currently marked as default.
            IArrangementTemplateCollection objArrangementTemplates =
            NewComponent(m_ARRANGEMENTTEMPLATESMoniker, base.CurrentUser)
            as IArrangementTemplateCollection;
            
			IArrangementTemplate objArrangementTemplate =
            base.CompList.GetByID(
            m_ARRANGEMENTTEMPLATE)
            as IArrangementTemplate;
            if (objArrangementTemplates != null 
				&& objArrangementTemplate != null)
            {
                // If this template is not marked default, nothing is loaded and the existing
                // defaults stay as they are.
                if (objArrangementTemplate.isDefaultTemplate)
                {
                    // Loads through LoadArrangementTemplateDefault with true and this template's
                    // key. Every template it returns is then unmarked and updated.
                    objResult += objArrangementTemplates.
					    LoadArrangementTemplateDefault(
						true, objArrangementTemplate.ArrangementTemplateKey);

                    if (objResult.IsSuccess && 
						objArrangementTemplates.Count > 0)
                    {
					    foreach (IArrangementTemplate objTemplate 
							in objArrangementTemplates)
					    {
                            // The loop stops after the first failed Update. For example, with
                            // three loaded templates and the second update failing, the first is
                            // already stored unmarked, the failure is recorded, and the third is
                            // not touched.
                            if (!objResult.IsSuccess)
                            {
                                break;
                            }

						    objTemplate.isDefaultTemplate = false;
						    objResult += objTemplate.Update();
					    }
                    }
                }
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
			    "ArrangementTemplates, " +
				m_ARRANGEMENTTEMPLATE + 
				" not found in CheckDefaultTemplate().");
            }
            return objResult;
        }

        /// <summary>
        /// Add Frequency enum to DropDownBox.
        /// </summary>
        /// <param name="p_ControlID">Control name.</param>
        private Result FillFrequency(string p_ControlID)
        {
            Result objResult = Result.Success;
            // The as-cast gives null both for a missing control and for a control of another type;
            // either way an error Result with NOTFOUNDControl is added.
            DropDownBox objFrequency = FindControl(p_ControlID) as DropDownBox;
            if (objFrequency != null)
            {
                // Adds Day, Month, Quarter, Year and Biweekly in that order, with the same string
                // as label and value. Nested is not offered. Because Enum.Parse accepts member
                // names and numeric strings, either form of CastToString output parses back in the
                // frequency handlers.
                objFrequency.Items.Add(
                    new DropDownItem(Welririx.Core.Converter.CastToString(
                    ArrangementTimeUnit.Day),
                    Welririx.Core.Converter.CastToString(
                    ArrangementTimeUnit.Day)));

                objFrequency.Items.Add(
                    new DropDownItem(Welririx.Core.Converter.CastToString(
                    ArrangementTimeUnit.Month),
                    Welririx.Core.Converter.CastToString(
                    ArrangementTimeUnit.Month)));

                objFrequency.Items.Add(
                    new DropDownItem(Welririx.Core.Converter.CastToString(
                    ArrangementTimeUnit.Quarter),
                    Welririx.Core.Converter.CastToString(
                    ArrangementTimeUnit.Quarter)));

                objFrequency.Items.Add(
                    new DropDownItem(Welririx.Core.Converter.CastToString(
                    ArrangementTimeUnit.Year),
                    Welririx.Core.Converter.CastToString(
                    ArrangementTimeUnit.Year)));

                objFrequency.Items.Add(
                    new DropDownItem(Welririx.Core.Converter.CastToString(
                    ArrangementTimeUnit.Biweekly),
                    Welririx.Core.Converter.CastToString(
                    ArrangementTimeUnit.Biweekly)));
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error,
                "ddFrequency not found in FillFrequency().");
            }
            return objResult;
        }

        /// <summary>
        /// Gets the checked property of the control.
        /// </summary>
        /// <param name="p_sControlID">Control id.</param>
        /// <param name="p_bStatus">Return Radio Button checked status.</param>
        /// <returns>Updated Result object.</returns>
        private Result GetRadioButtonCheckedProperty(
            string p_sControlID,
            out bool p_bStatus)
        {
            Result objResult = Result.Success;
            // The out value starts as false so that it is assigned on every path.
            p_bStatus = false;
            RadioButton objRadioButton = FindControl(p_sControlID) 
				as RadioButton;
            // Uses the server-side radio when it is found in this control tree. Otherwise the
            // posted value is read by decorated name and unboxed to bool. Either way, the method
            // returns Success, so callers' IsSuccess checks after it reflect only their earlier
            // steps.
            if (objRadioButton != null)
            {
                p_bStatus = objRadioButton.Checked;
            }
            else
            {
                p_bStatus =(bool)GetControlValueContaining
				(GetDecoratedName(p_sControlID));
            }
            return objResult;
        }

        /// <summary>
        /// Gets Drop down selected value.
        /// </summary>
        /// <param name="p_sControlID">Control ID.</param>
        /// <param name="p_sValue">Selected Value.</param>
        /// <returns>Updated Result object.</returns>
        private Result GetDropDownSelectedValue(
            string p_sControlID,
            out string p_sValue)
        {
            Result objResult = Result.Success;
            // Starts from the string null default, so callers get that value if neither source
            // yields anything else.
            p_sValue = NullDefault.StringDefault;
            DropDownBox objDropDown = FindControl(p_sControlID) as DropDownBox;
            // Prefers the server-side dropdown's SelectedValue and otherwise reads the posted
            // value by decorated name. The method always returns Success.
            if (objDropDown != null)
            {
                p_sValue = Welririx.Core.Converter.CastToString(
                    objDropDown.SelectedValue);
            }
            else
            {
                p_sValue = Welririx.Core.Converter.CastToString(
                    GetControlValueContaining(
                    GetDecoratedName(p_sControlID)));
            }
            return objResult;
        }

        /// <param name="p_objArrangementTemplate">ArrangementTemplate object.</param>
        /// <returns>Updated Result object.</returns>
        private Result RendersOnArrangeType(
            IArrangementTemplate p_objArrangementTemplate)
        {
            Result objResult = Result.Success;
            // FixedAmount swaps the fixed-amount user control into the uccArrangementType
            // placeholder and fills its single frequency list. Every other type swaps in the
            // fixed-period control and fills both of its lists. The lists are filled only after
            // the swap, so the controls exist when FillFrequency looks them up.
            if (p_objArrangementTemplate.ArrangementType 
				== ArrangementType.FixedAmount)
            {
                objResult += this.SwapView(m_ARRANGEMENTTYPEUCC, 
				PagePath + "/" + m_FIXEDAMOUNTSWAPPage);

                if (objResult.IsSuccess)
                {
                    objResult += FillFrequency(m_FREQUENCYDropDown);
                }
                
                // When the template is not payment-averaged, the average radio is checked, the
                // minimum radio unchecked, and both are disabled on the client. Either radio is
                // skipped if it is not found.
                if (!p_objArrangementTemplate.isPaymentAveraged
                    && objResult.IsSuccess)
                {
                    RadioButton objAvgRadioButton = 
						FindControl(m_AVERAGERadioButton)
						as RadioButton;
                    if (objAvgRadioButton != null)
                    {
                        objAvgRadioButton.Checked = true;
                        objResult += Page.AddCommand(new CmdSetControlAttribute(
                            GetDecoratedName(m_AVERAGERadioButton), "enabled", 
                            false));
                    }

                    RadioButton objMinRadioButton = 
						FindControl(m_MINIMUMRadioButton)
						as RadioButton;
                    if (objMinRadioButton != null)
                    {
                        objMinRadioButton.Checked = false;
                        objResult += Page.AddCommand(new CmdSetControlAttribute(
                            GetDecoratedName(m_MINIMUMRadioButton), "enabled", 
                            false));
                    }
                }
                
				if (objResult.IsSuccess)
                {
                    // The type dropdown is set last in both branches, so it matches the view that
                    // was just swapped in.
                    objResult += SetDropDownDisplayProperty(m_TYPEDropDown, 
						Welririx.Core.Converter.CastToString(
						MyArrangementType.FixedAmount));
                }
            }
            else
            {
                objResult += this.SwapView(m_ARRANGEMENTTYPEUCC, 
				PagePath + "/" + m_FIXEDPERIODSWAPPage);

                if (objResult.IsSuccess)
                {
                    objResult += FillFrequency(m_FPFREQUENCYDropDown);
                }

                if (objResult.IsSuccess)
                {
                    objResult += FillFrequency(m_AMOUNTFREQUENCYDropDown);
                } 
				
				if (objResult.IsSuccess)
                {
                    objResult += SetDropDownDisplayProperty(m_TYPEDropDown, 
						Welririx.Core.Converter.CastToString(
						MyArrangementType.FixedPeriod));
                }                
            }            
            return objResult;
        }

        /// <returns>Updated Result object.</returns>
        private Result RenderArrangementTemplate()
        {
            Result objResult = Result.Success;
            IArrangementTemplate objArrangementTemplate =
            base.CompList.GetByID(
            m_ARRANGEMENTTEMPLATE)
            as IArrangementTemplate;

            if (objArrangementTemplate != null)
            {
                // A key above zero means an existing template. Save is hidden, Edit is also hidden
                // if HasAccess(42881) fails, and the template is loaded and shown read-only. Any
                // other key sets the form up for a new template with Edit hidden.
                if (objArrangementTemplate.ArrangementTemplateKey > 0)
                {
                    objResult += SetNavigationBarButtonProperty(m_SAVEButton,
                                    false);

                    if (!this.CurrentUser.HasAccess(42881))
                    {
                        objResult += SetNavigationBarButtonProperty(m_EDITButton,
									false);
                    }
                    if (objResult.IsSuccess)
                    {
                        // The load comes before any rendering, because rendering reads
                        // ArrangementType, Frequency, the amounts and the averaging flag from the
                        // loaded template.
                        objResult += objArrangementTemplate.LoadByKey();
                    }
                    // The loaded ID is saved in state so that ValidateArrangementTemplateID can
                    // tell whether the user changed it and a duplicate check is needed.
                    if (objResult.IsSuccess)
                    {
                        //Save arrangementID in state variable.
                        SaveStateValue(
							m_SVTEMPLATEID, objArrangementTemplate.ID);

                        // The view is rendered before the radios and dropdown values are set,
                        // because the frequency dropdowns are swapped in and filled only by
                        // RendersOnArrangeType.
                        objResult += RendersOnArrangeType(objArrangementTemplate);
                        
						if (objResult.IsSuccess)
                        {
                            objResult += ResetFixedPeriodAndAmount(
							    objArrangementTemplate);
                        }
                    }
                    if (objResult.IsSuccess)
                    {
                        // Finally disables the fields shared by both types, after the
                        // type-specific disabling in ResetFixedPeriodAndAmount.
                        objResult += DisableControlsOnEdit();
                    }
                }
                else
                {
                    objResult += SetNavigationBarButtonProperty(m_EDITButton, false);

                    // Save stays visible only if HasAccess(42880) succeeds.
                    if (!this.CurrentUser.HasAccess(42880))
                    {
                        objResult += SetNavigationBarButtonProperty(m_SAVEButton, 
									false);
                    }
                    if (objResult.IsSuccess)
                    {
                        // A new template starts as FixedPeriod. The Payments radio is checked and
                        // include-current is disabled; SetEnabledDisabledControls then enables the
                        // payment count and its frequency to match.
                        objArrangementTemplate.ArrangementType
							= ArrangementType.FixedPeriod;

                        objResult += SetDropDownDisplayProperty(m_TYPEDropDown,
                        Welririx.Core.Converter.CastToString(
                        MyArrangementType.FixedPeriod));
                    }

                    if (objResult.IsSuccess)
                    {
                        objResult += RendersOnArrangeType(
							objArrangementTemplate);
                    }
                    if (objResult.IsSuccess)
                    {
                        objResult += SetRadioButtonCheckedProperty
							(m_PAYMENTSRadioButton, true);
                    }
                    if (objResult.IsSuccess)
                    {
                        objResult += SetCheckBoxEnabledProperty
							(m_INCLUDECURRENTCheckBox, false);
                    }
                    if (objResult.IsSuccess)
                    {
                        objResult += SetEnabledDisabledControls();
                    }
                }
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
					m_ARRANGEMENTTEMPLATE + 
					" not found in RenderArrangementTemplate().");
            }
            if (objResult.IsSuccess)
            {
                // Focus goes to the template name box in both the new and the existing branch,
                // once every earlier step succeeded.
                objResult += Page.AddCommand(new CmdSetFocus
					(m_TEMPLATENAMEEditBox));
            }
            return objResult;
        }

        /// <summary>
        /// Reset values when switch between 'Fixed Period' and 'Fixed Amount'
        /// from dropdown ArrangeTypeList.
        /// </summary>
        /// <param name="p_objArrangementTemplate">ArrangementTemplate object.</param>
        /// <returns>Updated Result object.</returns>
        private Result ResetValueForArrangeType(
            IArrangementTemplate p_objArrangementTemplate)
        {
            Result objResult = Result.Success;
            // For every type, the payment count and arranged amount go back to their null defaults
            // and Frequency becomes Day.
            p_objArrangementTemplate.NumberOfPayments = NullDefault.IntDefault;
            p_objArrangementTemplate.ArrangedPaymentAmount 
				= NullDefault.DecimalDefault;

            p_objArrangementTemplate.Frequency = ArrangementTimeUnit.Day;
            
			// Branches on the type the template has when called. FixedPeriod, PaymentAmount and
			// Balance write Day into both fixed-period frequency dropdowns, while FixedAmount
			// clears its averaging and payments-only flags instead. This is why callers decide
			// whether to change the type before or after this call.
			if (p_objArrangementTemplate.ArrangementType 
				== ArrangementType.FixedPeriod
                || p_objArrangementTemplate.ArrangementType 
				== ArrangementType.PaymentAmount
                || p_objArrangementTemplate.ArrangementType 
				== ArrangementType.Balance)
            {
                // Both dropdown updates run and their results are merged even if the first one
                // fails.
                objResult += SetDropDownFrequency(
					m_FPFREQUENCYDropDown, 
					p_objArrangementTemplate.Frequency);
					
				objResult += SetDropDownFrequency(
					m_AMOUNTFREQUENCYDropDown, 
					p_objArrangementTemplate.Frequency);
            }
            else if (p_objArrangementTemplate.ArrangementType 
				== ArrangementType.FixedAmount)
            {
                p_objArrangementTemplate.isPaymentAveraged 
					= NullDefault.BoolDefault;

                p_objArrangementTemplate.isPaymentsOnly
                    = NullDefault.BoolDefault;
            }
            return objResult;
        }

        /// <summary>
        /// Reset values for FixedPeriod and FixedAmount.
        /// </summary>
        /// <param name="p_objArrangementTemplate">ArrangementTemplate object.</param>
        /// <returns>Updated Result object.</returns>
        private Result ResetFixedPeriodAndAmount(
            IArrangementTemplate p_objArrangementTemplate)
        {
            Result objResult = Result.Success;

            // Chooses the radio that reflects the saved template. A payment count above the null
            // default selects Payments; otherwise an amount above it selects Payment amount;
            // otherwise Full amount due by is selected. For example, a template saved with an
            // arranged amount and no payment count gets the Payment amount radio, with its
            // frequency list set to the saved Frequency.
            if (p_objArrangementTemplate.ArrangementType 
				!= ArrangementType.FixedAmount)
            {
                if (p_objArrangementTemplate.NumberOfPayments 
					> NullDefault.IntDefault)
                {
                    objResult += SetRadioButtonCheckedProperty(
						m_PAYMENTSRadioButton, true);

                    if (objResult.IsSuccess)
                    {
                        DropDownBox objFPFrequency = 
							FindControl(m_FPFREQUENCYDropDown) 
							as DropDownBox;
                        // If the fixed-period frequency dropdown is missing, it is skipped without
                        // an error, unlike the payment-amount dropdown below.
                        if (objFPFrequency != null)
                        {
                            objFPFrequency.SelectedValue = 
								Welririx.Core.Converter.CastToString(
                                p_objArrangementTemplate.Frequency);
                        }
                    }
                }
                else if (p_objArrangementTemplate.ArrangedPaymentAmount 
					> NullDefault.IntDefault)
                {
                    objResult += SetRadioButtonCheckedProperty(
					m_PAYMENTAMOUNTRadioButton, true);

                    if (objResult.IsSuccess)
                    {
                        DropDownBox objPaymentFrequency 
							= FindControl(m_AMOUNTFREQUENCYDropDown) 
							as DropDownBox;
                        if (objPaymentFrequency != null)
                        {
                            objPaymentFrequency.SelectedValue = 
								Welririx.Core.Converter.CastToString(
								p_objArrangementTemplate.Frequency);
                        }
                        else
                        {
                            objResult += new Result(this, AppletResultCodes.NOTFOUNDControl, 
							ResultSeverity.Error,
							"Frequency Drop Down not found in" +
							" ResetFixedPeriodAndAmount().");
                        }
                    }
                }
                else
                {
                    objResult += SetRadioButtonCheckedProperty(
					m_FULLAMOUNTDUEBYRadioButton, true);
                }

                if (objResult.IsSuccess)
                {
                    // After the choice is shown, every fixed-period input and all three radios are
                    // disabled, since a loaded template is shown read-only.
                    objResult += DisableFixedPeriodControlsOnEdit();
                }
            }
            else
            {
                // As in RendersOnArrangeType, a template that is not payment-averaged gets the
                // average radio checked.
                if (!p_objArrangementTemplate.isPaymentAveraged)
                {
                    RadioButton objAvgRadioButton = 
						FindControl(m_AVERAGERadioButton) 
						as RadioButton;
                    if (objAvgRadioButton != null)
                    {
                        objAvgRadioButton.Checked = true;
                    }
                    else
                    {
                        objResult += new Result(this, AppletResultCodes.NOTFOUNDControl, 
						ResultSeverity.Error,
						"AvgPerPeriod not found in" +
						" ResetFixedPeriodAndAmount().");
                    }
                }

                DropDownBox objFrequency 
					= FindControl(m_FREQUENCYDropDown) 
					as DropDownBox;

                if (objFrequency != null)
                {
                    // The saved Frequency is selected in the list that FillFrequency built. A
                    // saved Nested value has no item in that list.
                    objFrequency.SelectedValue = 
						Welririx.Core.Converter.CastToString(
						p_objArrangementTemplate.Frequency);
                }
                else
                {
                    objResult += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error,
					"ddFrequency not found in" +
					" ResetFixedPeriodAndAmount().");
                }

                if (objResult.IsSuccess)
                {
                    // Disables the fixed-amount inputs once the saved values are shown.
                    objResult += DisableFixedAmountControlsOnEdit();
                }
            }
            return objResult;
        }

        /// <returns>Updated Result object.</returns>
        private Result SetEnabledDisabledControls()
        {
            Result objResult = Result.Success;
            // Works like an if/else-if chain over the radios in the order Payments, Payment
            // amount, Full amount due by: the flag stops later checks once one radio is found
            // checked. If none is checked, no control changes.
            bool bIsFurtherControlToBeEnabledOrDisabled = true;
            if (objResult.IsSuccess)
            {
                bool bStatus = false;
                objResult += GetRadioButtonCheckedProperty(
				m_PAYMENTSRadioButton, out bStatus);
                if (bStatus && objResult.IsSuccess)
                {
                    bIsFurtherControlToBeEnabledOrDisabled = false;

                    // Payments enables the payment count and its frequency, and disables the
                    // amount, the amount frequency and the due-by field.
                    objResult += SetEditBoxEnabledProperty(
					m_PAYMENTAMOUNTEditBox, false);

                    objResult += SetDropDownEnabledProperty(
					m_AMOUNTFREQUENCYDropDown, false);

                    objResult += SetEditBoxEnabledProperty(
					m_DUEBYEditBox, false);

                    objResult += SetEditBoxEnabledProperty(
					m_PAYMENTSEditBox, true);

                    objResult += SetDropDownEnabledProperty(
					m_FPFREQUENCYDropDown, true);

                    // Also selects the template's Frequency in the list just enabled, showing
                    // Nested as Day.
                    objResult += SetFrequencyForFixedPeriod(
					m_FPFREQUENCYDropDown);
                }

                if (bIsFurtherControlToBeEnabledOrDisabled)
                {
                    objResult += GetRadioButtonCheckedProperty(
					    m_PAYMENTAMOUNTRadioButton, out bStatus);
                    if (bStatus && objResult.IsSuccess)
                    {
                        bIsFurtherControlToBeEnabledOrDisabled = false;
                        // Payment amount enables the amount and its frequency and selects the
                        // template's Frequency there, while disabling the payment count, its
                        // frequency and due-by.
                        objResult += SetEditBoxEnabledProperty(
						m_PAYMENTAMOUNTEditBox, true);

                        objResult += SetDropDownEnabledProperty(
						m_AMOUNTFREQUENCYDropDown, true);

                        objResult += SetFrequencyForFixedPeriod(
						    m_AMOUNTFREQUENCYDropDown);

                        objResult += SetEditBoxEnabledProperty(
						m_DUEBYEditBox, false);

                        objResult += SetEditBoxEnabledProperty(
						m_PAYMENTSEditBox, false);

                        objResult += SetDropDownEnabledProperty(
						m_FPFREQUENCYDropDown, false);
                    }
                }

                if (bIsFurtherControlToBeEnabledOrDisabled)
                {
                    objResult += GetRadioButtonCheckedProperty(
					    m_FULLAMOUNTDUEBYRadioButton, out bStatus);
                    if (bStatus && objResult.IsSuccess)
                    {
                        bIsFurtherControlToBeEnabledOrDisabled = false;
                        // Full amount due by enables only the due-by field and disables both pairs
                        // of count or amount and frequency.
                        objResult += SetEditBoxEnabledProperty(
						m_PAYMENTAMOUNTEditBox, false);

                        objResult += SetDropDownEnabledProperty(
						m_AMOUNTFREQUENCYDropDown, false);

                        objResult += SetEditBoxEnabledProperty(
						m_DUEBYEditBox, true);

                        objResult += SetEditBoxEnabledProperty(
						m_PAYMENTSEditBox, false);

                        objResult += SetDropDownEnabledProperty(
						m_FPFREQUENCYDropDown, false);
                    }
                }
            }
            return objResult;
        }

        /// <summary>
        /// Disable controls in edit mode.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public Result DisableControlsOnEdit()
        {
            Result objResult = Result.Success;

            // Disables the fields shared by both types: name, type, down payment, due in,
            // pay-oldest-first, include-current and default-template. Every call runs and its
            // result is merged even after a failure.
            objResult += SetEditBoxEnabledProperty(
				m_TEMPLATENAMEEditBox, false);

            objResult += SetDropDownEnabledProperty(
            m_TYPEDropDown, false);

            objResult += SetEditBoxEnabledProperty(
            m_DOWNPAYMENTEditBox, false);
            
			objResult += SetEditBoxEnabledProperty(
            m_DUEINEditBox, false);
            
			objResult += SetCheckBoxEnabledProperty(
            m_PAYOLDESTFIRSTCheckBox, false);
            
			objResult += SetCheckBoxEnabledProperty(
				m_INCLUDECURRENTCheckBox, false);
            
			objResult += SetCheckBoxEnabledProperty(
				m_DEFAULTTEMPLATECheckBox, false);
				
            return objResult;
        }

        /// <summary>
        /// Disable controls in Fixedperiod in edit mode.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public Result DisableFixedPeriodControlsOnEdit()
        {
            Result objResult = Result.Success;
            // Disables every fixed-period input and all three radios, so none of the Payments,
            // Payment amount or Full amount choices can be changed.
            objResult += SetEditBoxEnabledProperty(
            m_PAYMENTSEditBox, false);

            objResult += SetEditBoxEnabledProperty(
            m_PAYMENTAMOUNTEditBox, false);

            objResult += SetEditBoxEnabledProperty(
            m_DUEBYEditBox, false);

            objResult += SetDropDownEnabledProperty(
            m_FPFREQUENCYDropDown, false);

            objResult += SetDropDownEnabledProperty(
            m_AMOUNTFREQUENCYDropDown, false);

            objResult += SetRadioButtonEnabledProperty(
            m_PAYMENTSRadioButton, false);

            objResult += SetRadioButtonEnabledProperty(
            m_PAYMENTAMOUNTRadioButton, false);

            objResult += SetRadioButtonEnabledProperty(
            m_FULLAMOUNTDUEBYRadioButton, false);
            return objResult;
        }

        /// <summary>
        /// Disable controls in Fixedamount in edit mode.
        /// </summary>
        /// <returns>Updated Result object.</returns>
        public Result DisableFixedAmountControlsOnEdit()
        {
            Result objResult = Result.Success;
            // Disables the fixed amount box, the minimum and average radios, the frequency list
            // and payments-only. Like the other disable helpers, it never stops part way.
            objResult += SetEditBoxEnabledProperty(
            m_FIXEDAMOUNTEditBox, false);

            objResult += SetRadioButtonEnabledProperty(
            m_MINIMUMRadioButton, false);

            objResult += SetRadioButtonEnabledProperty(
            m_AVERAGERadioButton, false);

            objResult += SetDropDownEnabledProperty(
            m_FREQUENCYDropDown, false);

            objResult += SetCheckBoxEnabledProperty(
            m_PAYMENTSONLYCheckBox, false);
            return objResult;
        }

        /// <summary>
        /// Set Frequency to day incase Frequency is nested.
        /// </summary>
        /// <param name="p_sControlID">Frequency drop down id.</param>
        /// <returns>Updated Result object.</returns>
        private Result SetFrequencyForFixedPeriod(string p_sControlID)
        {
            Result objResult = Result.Success;
            IArrangementTemplate objArrangementTemplate =
            base.CompList.GetByID(
            m_ARRANGEMENTTEMPLATE)
            as IArrangementTemplate;
            if (objArrangementTemplate != null)
            {
                // Nested not allowed for Fixed Amount,
                // so switch to day incase of nested.
                if (objArrangementTemplate.Frequency 
					== ArrangementTimeUnit.Nested)
                {
                    // Only the dropdown is changed here; the template's Frequency stays Nested
                    // until a frequency handler writes it. For example, a loaded template with
                    // Frequency Nested shows Day in the list.
                    objResult += SetDropDownDisplayProperty(
						p_sControlID, 
						Welririx.Core.Converter.CastToString(
						ArrangementTimeUnit.Day));
                }
                else
                {
                    objResult += SetDropDownDisplayProperty(
						p_sControlID, 
						Welririx.Core.Converter.CastToString(
						objArrangementTemplate.Frequency));
                }
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
				m_ARRANGEMENTTEMPLATE + 
				" not found in SetFrequencyForFixedPeriod().");
            }
            return objResult;
        }

        /// <summary>
        /// Sets the property Enabled of the control.
        /// </summary>
        /// <param name="p_sControlID">Control id.</param>
        /// <param name="p_bEnable">Enabled flag value.</param>
        /// <returns>Updated Result object.</returns>
        private Result SetEditBoxEnabledProperty(
            string p_sControlID,
            bool p_bEnable)
        {
            Result objResult = Result.Success;

            // When the server-side edit box is found, Enabled is set on it directly. Otherwise a
            // client-side enabled attribute command is queued under the decorated name. The
            // checkbox, dropdown and radio helpers below use the same pattern.
            EditBox objWEBControl = FindControl(p_sControlID) as EditBox;
            if (objWEBControl != null)
            {
                objWEBControl.Enabled = p_bEnable;
            }
            else
            {
                objResult += Page.AddCommand(new CmdSetControlAttribute(
                    GetDecoratedName(p_sControlID), "enabled", p_bEnable));
            }
            return objResult;
        }

        /// <summary>
        /// Sets the property Enabled of the control.
        /// </summary>
        /// <param name="p_sControlID">Control id.</param>
        /// <param name="p_bEnable">Enabled flag value.</param>
        /// <returns>Updated Result object.</returns>
        private Result SetCheckBoxEnabledProperty(
            string p_sControlID,
            bool p_bEnable)
        {
            Result objResult = Result.Success;

            // Same pattern as SetEditBoxEnabledProperty, for checkboxes.
            CheckBox objWEBControl = FindControl(p_sControlID) as CheckBox;
            if (objWEBControl != null)
            {
                objWEBControl.Enabled = p_bEnable;
            }
            else
            {
                objResult += Page.AddCommand(new CmdSetControlAttribute(
                    GetDecoratedName(p_sControlID), "enabled", p_bEnable));
            }
            return objResult;
        }

        /// <summary>
        /// Sets the visible property of NavigationBar widgets.
        /// </summary>
        /// <param name="p_sControlID">Control id.</param>
        /// <param name="p_bStatus">Visible flag value.</param>
        /// <returns>Updated Result object.</returns>
        private Result SetNavigationBarButtonProperty(
            string p_sControlID,
            bool p_bStatus)
        {
            Result objResult = Result.Success;
            // Sets visibility, not the enabled state. If the navigation bar or the button is not
            // found, nothing happens and Success is still returned.
            NavigationBar objNavigationBar = 
				FindControl(m_ARRANGEMENTTEMPLATENavigationBar) 
				as NavigationBar;
            if (objNavigationBar != null)
            {
                Button objButton = 
					objNavigationBar.FindControl(p_sControlID) as Button;
                if (objButton != null)
                {
                    objButton.Visible = p_bStatus;
                }
            }
            return objResult;
        }

        /// <summary>
        /// Sets the property Enabled of the control.
        /// </summary>
        /// <param name="p_sControlID">Control id.</param>
        /// <param name="p_bEnable">Enabled flag value.</param>
        /// <returns>Updated Result object.</returns>
        private Result SetDropDownEnabledProperty(
            string p_sControlID,
            bool p_bEnable)
        {
            Result objResult = Result.Success;
            // Same pattern as SetEditBoxEnabledProperty, for dropdowns.
            DropDownBox objWEBControl = FindControl(
			p_sControlID) as DropDownBox;

            if (objWEBControl != null)
            {
                objWEBControl.Enabled = p_bEnable;
            }
            else
            {
                objResult += Page.AddCommand(new CmdSetControlAttribute(
                GetDecoratedName(p_sControlID), "enabled", p_bEnable));
            }
            return objResult;
        }

        /// <summary>
        /// Sets the property Enabled of the control.
        /// </summary>
        /// <param name="p_sControlID">Control id.</param>
        /// <param name="p_bEnable">Enabled flag value.</param>
        /// <returns>Updated Result object.</returns>
        private Result SetRadioButtonEnabledProperty(
            string p_sControlID,
            bool p_bEnable)
        {
            Result objResult = Result.Success;

            // Same pattern as SetEditBoxEnabledProperty, for radio buttons.
            RadioButton objWEBControl = FindControl(p_sControlID) 
				as RadioButton;

            if (objWEBControl != null)
            {
                objWEBControl.Enabled = p_bEnable;
            }
            else
            {
                objResult += Page.AddCommand(new CmdSetControlAttribute(
                GetDecoratedName(p_sControlID), "enabled", p_bEnable));
            }
            return objResult;
        }

        /// <summary>
        /// Sets the property Checked of the control.
        /// </summary>
        /// <param name="p_sControlID">Control id.</param>
        /// <param name="p_bStatus">Checked flag value.</param>
        /// <returns>Updated Result object.</returns>
        private Result SetRadioButtonCheckedProperty(
            string p_sControlID,
            bool p_bStatus)
        {
            Result objResult = Result.Success;
            RadioButton objWEBControl = FindControl(p_sControlID) as RadioButton;
            if (objWEBControl != null)
            {
                objWEBControl.Checked = p_bStatus;
            }
            else
            {
                // The fallback's Result is not merged, so this method returns Success on either
                // path.
                SetControlValueContaining(GetDecoratedName(p_sControlID),p_bStatus);
            }
            return objResult;
        }

        /// <summary>
        /// Sets the property Selected of the DropDownBox.
        /// </summary>
        /// <param name="p_sControlID">Control id.</param>
        /// <param name="p_sDisplayValue">Displyed value.</param>
        /// <returns>Updated Result object.</returns>
        private Result SetDropDownDisplayProperty(
            string p_sControlID,
            string p_sDisplayValue)
        {
            Result objResult = Result.Success;
            // The value passed in is one of the item value strings built by FillArrangementType or
            // FillFrequency. Without a server-side dropdown, it is written to the posted value by
            // decorated name, and that call's Result is not merged.
            DropDownBox objWEBControl = 
				FindControl(p_sControlID) as DropDownBox;

            if (objWEBControl != null)
            {
                objWEBControl.SelectedValue = p_sDisplayValue;
            }
            else
            {
                SetControlValueContaining(GetDecoratedName(p_sControlID),
				p_sDisplayValue);
            }
            return objResult;
        }

        /// <returns>Updated Result object.</returns>
        private Result SetArrangementTypeFrequency(
            ArrangementTimeUnit p_eArrangementTimeUnit)
        {
            Result objResult = Result.Success;

            // Shared by both frequency handlers; it only writes the template's Frequency.
            IArrangementTemplate objArrangementTemplate =
            base.CompList.GetByID(
            m_ARRANGEMENTTEMPLATE)
            as IArrangementTemplate;
            if (objArrangementTemplate != null)
            {
                objArrangementTemplate.Frequency = p_eArrangementTimeUnit;
            }
            else
            {
                objResult = objResult + new Result(
				this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
                m_ARRANGEMENTTEMPLATE + 
				" not found in SetArrangementTypeFrequency().");
            }
            return objResult;
        }

        /// <summary>
        /// Sets the frequency in the drop down respective to forms.
        /// Mainly used when switch between 'FixedPeriod' and 'FixedAmount'
        /// in ArrangeTypeList.
        /// </summary>
        /// <param name="p_sFrequencyControlName">Frequency dropdown.</param>
        /// <param name="p_eArrangementTimeUnit">Time unit enum.</param>
        /// <returns>Updated Result object.</returns>
        private Result SetDropDownFrequency(
            string p_sFrequencyControlName,
            ArrangementTimeUnit p_eArrangementTimeUnit)
        {
            Result objResult = Result.Success;
            // Reads the control by the id exactly as passed. The new unit is written only when a
            // value comes back, so a control that yields null is left unchanged and Success is
            // returned.
            object objFrequency = GetControlValueContaining(p_sFrequencyControlName);
            if (objFrequency != null)
            {
                objResult += SetControlValueContaining(p_sFrequencyControlName,
				p_eArrangementTimeUnit);
            }
            return objResult;
        }

        /// <summary>
        /// Validate User Input.
        /// </summary>
        /// <param name="p_bProceedFurther">Bool.</param>
        /// <returns>Updated Result object.</returns>
        private Result ValidateUserInput(ref bool p_bProceedFurther)
        {
            Result objResult = Result.Success;
            // The checks run in order: the ID must be unique, then the type's required fields must
            // be filled, then a down payment due date needs an amount. Each later check runs only
            // while bProceedFurther is still true.
            objResult += ValidateArrangementTemplateID(ref p_bProceedFurther);

            if (p_bProceedFurther && objResult.IsSuccess)
            {
                IArrangementTemplate objArrangementTemplate =
                base.CompList.GetByID(
                m_ARRANGEMENTTEMPLATE)
                as IArrangementTemplate;

                if (objArrangementTemplate != null)
                {
                    // FixedAmount needs only an amount. Every other type is checked by
                    // ValidateFixedPeriod against whichever radio is selected.
                    if (objArrangementTemplate.ArrangementType 
						== ArrangementType.FixedAmount)
                    {
                        objResult += ValidateFixedAmount(ref p_bProceedFurther);
                    }
                    else
                    {
                        objResult += ValidateFixedPeriod(
						ref p_bProceedFurther);
                    }

                    // A down payment due in more than zero days needs an amount. For example,
                    // DownPaymentDueDays 10 with DownPaymentAmount at the decimal null default
                    // stops the save and shows the required-amount message at the down payment
                    // box.
                    if (p_bProceedFurther 
						&& objArrangementTemplate.DownPaymentDueDays 
						> 0 && objArrangementTemplate.DownPaymentAmount 
						== NullDefault.DecimalDefault)
                    {
                        p_bProceedFurther = false;
                        objResult += DisplayPopupMessage(
                        m_REQUIREDDOWNPAYMENTAMOUNT, m_DOWNPAYMENTEditBox);
                    }
                }
                else
                {
                    objResult += new Result(
                        this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
                        m_ARRANGEMENTTEMPLATE +
						" not found in ValidateUserInput().");
                }
            }
            return objResult;
        }

        /// <summary>
        /// Validate Arrangement Template ID.
        /// </summary>
        /// <param name="p_bProceedFurther">Bool.</param>
        /// <returns>Updated Result object.</returns>
        private Result ValidateArrangementTemplateID(ref bool p_bProceedFurther)
        {
            Result objResult = Result.Success;
            // A new collection component is created to look up templates by ID. If it or the
            // template is missing, an error Result is added and bProceedFurther is left unchanged.
            IArrangementTemplateCollection objTemplates =
                base.NewComponent(m_ARRANGEMENTTEMPLATESMoniker,
                base.CurrentUser.UserInfo)
                as IArrangementTemplateCollection;

            IArrangementTemplate objArrangementTemplate =
                CompList.GetByID(
                m_ARRANGEMENTTEMPLATE)
                as IArrangementTemplate;
                
            if (objTemplates != null && objArrangementTemplate != null)
            {
                // A new template, whose key equals the null default, is always checked for an
                // existing template with the same ID. A loaded template is checked only if its ID
                // differs, ignoring case, from the ID saved in state at load. For example, loading
                // abc and saving it as ABC skips the check, while renaming it to xyz runs the
                // check.
                if (objArrangementTemplate.ArrangementTemplateKey.Equals(
                    NullDefault.IntDefault))
                {
                    objResult += objTemplates.LoadArrangementTemplateID(
                        objArrangementTemplate.ID);

                    // Any match blocks the save, and the duplicate message is shown at the
                    // template name box.
                    if (objTemplates.Count > 0 && objResult.IsSuccess)
                    {
                        p_bProceedFurther = false;
                        DisplayPopupMessage(m_DUPLICATEARRANGEMENTTEMPLATEID, 
						    m_TEMPLATENAMEEditBox);
                    }
                }
                else if (GetStateValue(m_SVTEMPLATEID) != null &&
                    !Welririx.Core.Converter.CastToString(
                    GetStateValue(m_SVTEMPLATEID)).
                    ToUpper().Equals(objArrangementTemplate.ID.ToUpper()))
                {
                    objResult += objTemplates.LoadArrangementTemplateID(
                        objArrangementTemplate.ID);

                    if (objTemplates.Count > 0 && objResult.IsSuccess)
                    {
                        p_bProceedFurther = false;
                        DisplayPopupMessage(m_DUPLICATEARRANGEMENTTEMPLATEID, 
						    m_TEMPLATENAMEEditBox);
                    }
                }
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
				m_ARRANGEMENTTEMPLATE + ", " +
				"ArrangementTemplates" + 
				" not found in ValidateArrangementTemplateID().");
            }
            return objResult;
        }

        /// <summary>
        /// Validate  Fixed Period.
        /// </summary>
        /// <param name="p_bProceedFurther">Bool.</param>
        /// <returns>Updated Result object.</returns>
        private Result ValidateFixedPeriod(ref bool p_bProceedFurther)
        {
            Result objResult = Result.Success;
            IArrangementTemplate objArrangementTemplate =
                CompList.GetByID(
                m_ARRANGEMENTTEMPLATE)
                as IArrangementTemplate;

            if (objArrangementTemplate != null)
            {
                // Follows the same order as SetEnabledDisabledControls. With Payments selected, a
                // payment count is required; otherwise, with Payment amount selected, an amount is
                // required. Full amount due by has no required field here.
                bool bIsValidateFurther = true;
                bool bStatus = false;
                objResult += GetRadioButtonCheckedProperty(
					m_PAYMENTSRadioButton, out bStatus);
                if (objResult.IsSuccess)
                {
                    if (bStatus)
                    {
                        bIsValidateFurther = false;
                        // A payment count still at the int null default counts as missing, and the
                        // message is shown at the decorated payment count box.
                        if (objArrangementTemplate.NumberOfPayments.Equals(
                            NullDefault.IntDefault))
                        {
                            p_bProceedFurther = false;
                            objResult += DisplayPopupMessage(m_REQUIREDPAYMENTS,
							    GetDecoratedName(m_PAYMENTSEditBox));
                        }
                    }
                }

                if (objResult.IsSuccess)
                {
                    if (bIsValidateFurther)
                    {
                        objResult += GetRadioButtonCheckedProperty(
						    m_PAYMENTAMOUNTRadioButton, out bStatus);

                        if (objResult.IsSuccess)
                        {
                            if (bStatus)
                            {
                                bIsValidateFurther = false;
                                // An amount still at the decimal null default counts as missing,
                                // and the message is shown at the decorated payment amount box.
                                if (objArrangementTemplate.
									ArrangedPaymentAmount.Equals(
                                    NullDefault.DecimalDefault))
                                {
                                    p_bProceedFurther = false;
                                    objResult += DisplayPopupMessage(
                                    m_REQUIREDPAYMENTAMOUNT,
									GetDecoratedName(m_PAYMENTAMOUNTEditBox));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                objResult += new Result(
					this, AppletResultCodes.NULLCompList, ResultSeverity.Error,
					m_ARRANGEMENTTEMPLATE + 
					" not found in ValidateFixedPeriod().");
            }
            return objResult;
        }

        /// <summary>
        /// Validate Fixed Amount.
        /// </summary>
        /// <param name="p_bProceedFurther">Bool.</param>
        /// <returns>Updated Result object.</returns>
        private Result ValidateFixedAmount(ref bool p_bProceedFurther)
        {
            Result objResult = Result.Success;
            IArrangementTemplate objArrangementTemplate =
            base.CompList.GetByID(
            m_ARRANGEMENTTEMPLATE)
            as IArrangementTemplate;

            if (objArrangementTemplate != null)
            {
                // Only the arranged amount is required for FixedAmount; a value still at the
                // decimal null default stops the save, with the message at the fixed amount box.
                if (objArrangementTemplate.ArrangedPaymentAmount.Equals(
                    NullDefault.DecimalDefault))
                {
                    p_bProceedFurther = false;
                    objResult += DisplayPopupMessage(m_REQUIREDPAYMENTAMOUNT,
                        GetDecoratedName(m_FIXEDAMOUNTEditBox));
                }
            }
            else
            {
                objResult += new Result(
                    this, AppletResultCodes.NULLCompList, ResultSeverity.Error, 
					"Arrangement Template" +
					" not found in ValidateFixedAmount().");
            }
            return objResult;
        }
        #endregion
    }
}
