/*
 * Drives a lookup grid of payment arrangement templates. SetDefaultValues registers a new template
 * collection in CompList under the ID "ArrangementTemplates". InitialLoad then sets the tab title
 * and loads that collection, finding it by the same ID. The create and update handlers open the
 * template applet as a child and pass it a key. When that child closes with "Save",
 * OnClosePaymentArrangementSetup reloads the collection and refreshes the grid. Delete checks
 * whether payment arrangements exist for the first deleted grid key: if none are found it deletes
 * the template, otherwise it shows a localized message, and in both cases it reloads the grid.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.Billing
{
	public class PaymentArrangementTemplateLookupApplet : Welririx.UI.Web.VisualApplet
	{
		#region"Constant Variables"

		/// <summary>
		/// CompList ID used both when the collection is added and when it is fetched. If the two
		/// uses differ, loading fails with NULLComponent.
		/// </summary>
		private const string m_ARRANGEMENTTEMPLATESETUPS = "ArrangementTemplates";
		private const string m_ARRANGEMENTTEMPLATEMoniker =	"Welririx.Billing.ArrangementTemplate";
		private const string m_ARRANGEMENTTEMPLATESMoniker =	"Welririx.Billing.ArrangementTemplateCollection";
		private const string m_PAYMENTARRANGEMENTSMoniker =	"Welririx.Billing.PaymentArrangementCollection";
		/// <summary>
		/// Moniker of the child applet that the create and update handlers open.
		/// </summary>
		private const string m_PAYMENTARRANGEMENTTEMPLATEAPPLETMoniker =	"Welririx.Billing.PaymentArrangementTemplateApplet";
		/// <summary>
		/// Message ID shown when payment arrangements are found for a template being deleted.
		/// </summary>
		private const string m_INVALIDARRANGEMENTTEMPLATE =	"INVALIDArrangementTemplate";
		/// <summary>
		/// Name fragment passed to GetControlValueContaining to find the grid's GridState.
		/// </summary>
		private const string m_ARRANGEMENTTEMPLATEGrid =	"grdArrangementTemplate";
		private const string m_PAYMENTARRANGEMENTSETUPTEMPLATEPage =	"PaymentArrangementTemplateLookup.aspx";
		/// <summary>
		/// Localized string ID used as the tab title and as the message box title.
		/// </summary>
		private const string m_PAYMENTARRANGEMENTSETUPTEMPLATETITLE =	"PAYMENTARRANGEMENTSETUPTEMPLATETITLE";

		/// <summary>
		/// Codes of the error Results below.
		/// </summary>
		public struct AppletResultCodes
		{
			public const long NULLCompList = 0;
			public const long NULLComponent = 1;
			public const long NOTFOUNDControl = 2;
		}
		#endregion
		
		#region Properties
		protected override string PageUrl
		{
			get
			{
				// If PagePath is "/Billing", this yields
				// "/Billing/PaymentArrangementTemplateLookup.aspx".
				return base.PagePath + "/" + m_PAYMENTARRANGEMENTSETUPTEMPLATEPage;
			}
		}
		#endregion

		#region Protected Methods
		protected override Welririx.Core.Result SetDefaultValues()
		{
			Welririx.Core.Result retValue = Welririx.Core.Result.Success;
			// Results are combined with +, and each later step is gated on IsSuccess of the
			// combined value.
			retValue = retValue + base.SetDefaultValues();
			if(retValue.IsSuccess)
			{
				IArrangementTemplateCollection componentArrangementTemplates= NewComponent(m_ARRANGEMENTTEMPLATESMoniker, CurrentUser) as IArrangementTemplateCollection;
				// If the component is missing or of another type, nothing is registered and no
				// error is added here. The failure only shows up later as NULLComponent from
				// LoadArrangementTemplateSetups.
				if(componentArrangementTemplates != null)
				{
					this.CompList.Add(componentArrangementTemplates, m_ARRANGEMENTTEMPLATESETUPS);
				}
			}			
			return retValue;
		}
		#endregion

		public PaymentArrangementTemplateLookupApplet()
		{}
		
		#region Applet Events
		public override Welririx.Core.Result InitView()
		{
			Welririx.Core.Result retValue = Result.Success;															
			retValue = retValue + SetViewPage(this.PageUrl);
			return retValue;
		}

		protected override Welririx.Core.Result InitialLoad()
		{
			Welririx.Core.Result retValue = Result.Success;
			// Base initialization runs first. Rendering only happens if it succeeds.
			retValue = retValue + base.InitialLoad();
			if(retValue.IsSuccess)
			{
				retValue = retValue + RenderPaymentArrangementSetupPage();
			}
			return retValue;
		}


		public Welririx.Core.Result OnClickCreateArrangementTemplate()
		{
			Welririx.Core.Result retValue = Welririx.Core.Result.Success;
			// Passes NullDefault.IntDefault in place of an existing template key.
			// OnClosePaymentArrangementSetup is registered as the callback that runs when the
			// child closes.
			retValue = retValue + CallChildApplet(m_PAYMENTARRANGEMENTTEMPLATEAPPLETMoniker, new Welririx.UI.Web.Events.EventDelegate(OnClosePaymentArrangementSetup), new object[]{Welririx.Core.Business.NullDefault.IntDefault});
			return retValue;
		}
		public Welririx.Core.Result OnClickUpdateArrangementTemplate(params object[]p_objUpdatedArngmentTemplateKeys)
		{
			Welririx.Core.Result retValue = Welririx.Core.Result.Success;			
			// Only the first key is used, so keys {"7", "9"} open the child applet with 7. A null
			// or empty argument list does nothing and returns success.
			if(p_objUpdatedArngmentTemplateKeys != null && p_objUpdatedArngmentTemplateKeys.Length > 0)
			{
				retValue = retValue + CallChildApplet(m_PAYMENTARRANGEMENTTEMPLATEAPPLETMoniker, new Welririx.UI.Web.Events.EventDelegate(OnClosePaymentArrangementSetup), new object[]{Welririx.Core.Converter.CastToInt(p_objUpdatedArngmentTemplateKeys[0])});
			}
			return retValue;
		}

		public Welririx.Core.Result OnClickDeleteArrangementTemplate(params object[]p_objDeletedArngmentTemplateKeys)
		{
			Welririx.Core.Result retValue = Welririx.Core.Result.Success;
			// The key to delete is not taken from the arguments. ValidateArrangementTemplateData
			// reads it from the grid's DeletedKeys.
			IPaymentArrangementCollection componentPaymentArrangements = NewComponent(m_PAYMENTARRANGEMENTSMoniker, CurrentUser.UserInfo) as IPaymentArrangementCollection;
			if(componentPaymentArrangements != null)
			{			
				retValue = retValue + ValidateArrangementTemplateData(componentPaymentArrangements);					
			}
			else
			{
				retValue = retValue + new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Null PaymentArrangements Object in OnClickDeleteArrangementTemplate().");
			}
			return retValue;
		}
		
		public Welririx.Core.Result OnClosePaymentArrangementSetup(params object[]p_objParam)
		{
			Welririx.Core.Result retValue = Welririx.Core.Result.Success;
			// Reloads only when the first parameter equals "Save". Any other value, or no
			// parameters at all, leaves the grid unchanged.
			if(p_objParam != null && p_objParam.Length>0 && p_objParam[0].Equals("Save"))
			{
				retValue = retValue + ReloadArrangementTemplateSetups();
			}
			return retValue;
		}
		#endregion

		#region Private Methods
		private Welririx.Core.Result DisplayMessage(string p_sMsgID)
		{
			Welririx.Core.Result retValue = Welririx.Core.Result.Success;
			string sMessage = Welririx.Core.Business.NullDefault.StringDefault;
			// If the string service is absent, sMessage keeps its default value.
			if(Welririx.Core.ServerApplication.Strings != null)
			{
				retValue = retValue + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sMessage, this, p_sMsgID, new string[]{});
			}
			// The message box opens only if the lookup succeeded and the text is longer than
			// NullDefault.IntDefault. The title is loaded only in that case.
			if(retValue.IsSuccess && sMessage!=null && sMessage.Length>Welririx.Core.Business.NullDefault.IntDefault)
			{
				string sTitle = Welririx.Core.Business.NullDefault.StringDefault;
				retValue = retValue + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sTitle, this, m_PAYMENTARRANGEMENTSETUPTEMPLATETITLE, new string[]{});
				if (retValue.IsSuccess)
				{
					retValue = retValue + VisualApplet.OpenMessageBox(sTitle, sMessage, Page);
				}
			}
			return retValue;
		}

		private Welririx.Core.Result LoadArrangementTemplateSetups()
		{			
			Welririx.Core.Result retValue = Welririx.Core.Result.Success;
			// Fetches the collection that SetDefaultValues stored under this ID.
			IArrangementTemplateCollection componentPaymentArrangmentTemplates = this.CompList.GetByID(m_ARRANGEMENTTEMPLATESETUPS) as IArrangementTemplateCollection;
			if(componentPaymentArrangmentTemplates != null)
			{
				retValue = retValue + componentPaymentArrangmentTemplates.Load();
			}
			else
			{
				retValue = retValue + new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Null ArrangementTemplates Object in LoadArrangementTemplateSetups().");
			}
			return retValue;
		}

		private Welririx.Core.Result ReloadArrangementTemplateSetups()
		{			
			Welririx.Core.Result retValue = Welririx.Core.Result.Success;
			// The grid is refreshed only after the collection has loaded successfully, so it shows
			// the newly loaded data.
			retValue = retValue + LoadArrangementTemplateSetups();
			if(retValue.IsSuccess)
			{
				GridState gdrArrangementTemplateState = GetControlValueContaining(m_ARRANGEMENTTEMPLATEGrid)as GridState;
				if(gdrArrangementTemplateState != null)
				{
					retValue = retValue + gdrArrangementTemplateState.Refresh(true);
				}
				else
				{
					retValue = retValue + new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Null ArrangementTemplateSetup gridState Object in ReloadArrangementTemplateSetups().");
				}
			}		
			return retValue;
		}

		private Welririx.Core.Result RenderPaymentArrangementSetupPage()
		{
			Welririx.Core.Result retValue = Welririx.Core.Result.Success;			
			string sPaymentArrangementSetupTitle = Welririx.Core.Business.NullDefault.StringDefault;
			// The template list loads only after both the title lookup and SetViewTabTitle
			// succeed.
			retValue = retValue + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sPaymentArrangementSetupTitle, this, m_PAYMENTARRANGEMENTSETUPTEMPLATETITLE, new string[]{});
			if(retValue.IsSuccess)
			{
				retValue = retValue + SetViewTabTitle(sPaymentArrangementSetupTitle);
			}

			if(retValue.IsSuccess)
			{				
				retValue = retValue + LoadArrangementTemplateSetups();
			}
			return retValue;
		}
		
		private Welririx.Core.Result ValidateArrangementTemplateData(IPaymentArrangementCollection p_objPaymentArrangements)
		{
			Welririx.Core.Result retValue = Welririx.Core.Result.Success;
			GridState gdrArrangementTemplateState = GetControlValueContaining(m_ARRANGEMENTTEMPLATEGrid)as GridState;
			if(gdrArrangementTemplateState != null)
			{
				// Uses only the first deleted key. With DeletedKeys[0] = "12", payment
				// arrangements are loaded for 12.
				retValue = retValue + p_objPaymentArrangements.LoadPaymentArrangement(Welririx.Core.Converter.CastToInt(gdrArrangementTemplateState.DeletedKeys[0]));
				// No payment arrangement data for the key is the only case that deletes the
				// template.
				if(retValue.IsNoDataFound)
				{
					IArrangementTemplate componentArrangementTemplate	= NewComponent(m_ARRANGEMENTTEMPLATEMoniker, CurrentUser.UserInfo) as IArrangementTemplate;
					if(componentArrangementTemplate != null)
					{
						// A fresh component gets just the key set before Delete is called. The
						// grid reloads only if the delete succeeds.
						componentArrangementTemplate.ArrangementTemplateKey = Welririx.Core.Converter.CastToInt(gdrArrangementTemplateState.DeletedKeys[0]);
						retValue = retValue + componentArrangementTemplate.Delete();
						if(retValue.IsSuccess)
						{
							retValue = retValue + ReloadArrangementTemplateSetups();
						}
					}
					else
					{
						retValue = retValue + new Result(this, AppletResultCodes.NULLCompList, ResultSeverity.Error, "Null ArrangementTemplate Object in ValidateArrangementTemplateData().");
					}
				}
				else
				{
					// When arrangements are found, no delete happens. The message is shown and the
					// grid is reloaded from the stored templates.
					retValue = retValue + DisplayMessage(m_INVALIDARRANGEMENTTEMPLATE);
					if(retValue.IsSuccess)
					{
						retValue = retValue + ReloadArrangementTemplateSetups();
					}
				}
			}
			else
			{
				retValue = retValue + new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Null ArrangementTemplateSetup gridState Object in ValidateArrangementTemplateData().");
			}
			return retValue;
		}
		#endregion
	}
}
