// Stand-in for the Welririx applet runtime: applets that live on the server between requests,
// the shell that starts the first one, child applets in modal windows, the info viewer's
// binding of component values to controls, and the applet event delegate.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Caching;
using System.Web.Compilation;
using System.Web.Configuration;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Page = Welririx.UI.Web.Controls.Page;
using WebControl = System.Web.UI.WebControls.WebControl;

namespace Welririx.UI.Web.Events
{
    public delegate Result EventDelegate(params object[] p_objArgs);
}

namespace Welririx.UI.Web
{
    public abstract class VisualApplet
    {
        internal const string AnswerTarget = "__wxAnswer";
        /// <summary>How long an applet no request uses is kept: the host's session timeout.</summary>
        private static readonly TimeSpan s_tsKept
            = ((SessionStateSection)WebConfigurationManager.GetSection("system.web/sessionState")).Timeout;

        internal readonly string m_sID = Guid.NewGuid().ToString("N");
        private readonly Dictionary<string, object> m_dicState = new Dictionary<string, object>();
        private readonly Dictionary<string, string> m_dicSwaps = new Dictionary<string, string>();
        private readonly List<Func<Result>> m_lstClosed = new List<Func<Result>>();
        private VisualApplet m_objParent;
        private EventDelegate m_objOnClose;
        private EventDelegate m_objOnAnswer;
        internal string m_sViewPage;
        internal string m_sTabTitle;
        internal string[] m_sModalWindow;
        internal bool m_bClosed;

        protected abstract string PageUrl { get; }

        protected string PagePath { get { return "~"; } }

        protected internal ComponentList CompList { get; } = new ComponentList();

        protected User CurrentUser { get; } = new User();

        protected Page Page { get; private set; }

        protected virtual Result SetDefaultValues() { return Result.Success; }

        public virtual Result InitView() { return SetViewPage(PageUrl); }

        protected virtual Result InitialLoad() { return Result.Success; }

        protected virtual void CleanUpStateSettings() { m_dicState.Clear(); }

        protected Result SetViewPage(string p_sUrl)
        {
            m_sViewPage = p_sUrl;
            return Result.Success;
        }

        internal string Address(string p_sUrl)
        {
            return VirtualPathUtility.ToAbsolute(p_sUrl) + "?applet=" + m_sID;
        }

        /// <summary>A new object of the type whose full name is the moniker.</summary>
        private static object New(string p_sMoniker)
        {
            return Activator.CreateInstance(BuildManager.GetType(p_sMoniker, true));
        }

        private static VisualApplet Create(string p_sMoniker)
        {
            VisualApplet objApplet = (VisualApplet)New(p_sMoniker);
            HttpRuntime.Cache.Insert(objApplet.m_sID, objApplet, null, Cache.NoAbsoluteExpiration, s_tsKept,
                CacheItemPriority.NotRemovable, null);
            return objApplet;
        }

        /// <summary>The shell's start: the applet named in Web.config, its defaults and view.</summary>
        internal static VisualApplet Start(out Result p_objResult)
        {
            VisualApplet objApplet = Create(ConfigurationManager.AppSettings["StartApplet"]);
            p_objResult = objApplet.SetDefaultValues();
            if (p_objResult.IsSuccess)
            {
                p_objResult += objApplet.InitView();
            }
            return objApplet;
        }

        internal static VisualApplet Find(string p_sID)
        {
            return p_sID == null ? null : HttpRuntime.Cache.Get(p_sID) as VisualApplet;
        }

        /// <summary>Joins the request's page, putting back the panels swapped in earlier.</summary>
        internal void Attach(Page p_objPage)
        {
            Page = p_objPage;
            foreach (KeyValuePair<string, string> objSwap in m_dicSwaps)
            {
                ((UserControlContainer)FindControl(objSwap.Key)).LoadView(objSwap.Value);
            }
        }

        /// <summary>Runs what the request asks of the applet once post data is read.</summary>
        internal Result Dispatch(string p_sTarget, string p_sArgument)
        {
            Result objResult = Result.Success;
            foreach (Func<Result> objClosed in m_lstClosed.ToArray())
            {
                m_lstClosed.Remove(objClosed);
                objResult += objClosed();
            }
            if (!Page.IsPostBack)
            {
                return objResult + InitialLoad();
            }
            if (p_sTarget == AnswerTarget && m_objOnAnswer != null)
            {
                EventDelegate objOnAnswer = m_objOnAnswer;
                m_objOnAnswer = null;
                return objResult + objOnAnswer(p_sArgument);
            }
            Control objSource = Find(Page, c => c.UniqueID == p_sTarget && c.Visible);
            object[] objArgs = { objSource?.ID };
            string sHandler = objSource is Grid ? ((Grid)objSource).GetHandler(p_sArgument, out objArgs)
                : (objSource as IEventSource)?.Handler;
            if (!string.IsNullOrEmpty(sHandler))
            {
                MethodInfo objMethod = GetType().GetMethod(sHandler);
                ParameterInfo[] objParameters = objMethod.GetParameters();
                objResult += (Result)objMethod.Invoke(this,
                    objParameters.Length == 1 && objParameters[0].ParameterType == typeof(object[])
                    ? new object[] { objArgs } : objArgs.Take(objParameters.Length).ToArray());
            }
            return objResult;
        }

        protected IComponent NewComponent(string p_sMoniker, object p_objUser)
        {
            IComponent objComponent = (IComponent)New(p_sMoniker);
            objComponent.UserInfo = p_objUser as UserInfo ?? ((IComponent)p_objUser).UserInfo;
            return objComponent;
        }

        protected Result CallChildApplet(string p_sMoniker, EventDelegate p_objOnClose, object[] p_objArgs)
        {
            VisualApplet objChild = Create(p_sMoniker);
            objChild.m_objParent = this;
            objChild.m_objOnClose = p_objOnClose;
            Result objResult = objChild.SetDefaultValues();
            if (objResult.IsSuccess)
            {
                objResult += (Result)objChild.GetType()
                    .GetMethod("InitView", p_objArgs.Select(a => a.GetType()).ToArray())
                    .Invoke(objChild, p_objArgs);
            }
            return objResult;
        }

        protected Result OpenModalWindow(string p_sUrl, int p_iWidth, int p_iHeight, string p_sTitle)
        {
            (m_objParent ?? this).m_sModalWindow = new[] {
                Address(p_sUrl), p_iWidth.ToString(CultureInfo.InvariantCulture),
                p_iHeight.ToString(CultureInfo.InvariantCulture), p_sTitle };
            return Result.Success;
        }

        protected Result CloseModalView(bool p_bKeepState, object p_objArg)
        {
            if (!p_bKeepState)
            {
                CleanUpStateSettings();
            }
            HttpRuntime.Cache.Remove(m_sID);
            m_bClosed = true;
            if (m_objParent != null)
            {
                m_objParent.m_sModalWindow = null;
                m_objParent.m_lstClosed.Add(() => m_objOnClose(p_objArg));
            }
            return Result.Success;
        }

        public static Result OpenMessageBox(string p_sTitle, string p_sMessage, Page p_objPage)
        {
            return p_objPage.AddCommand(new CmdShowMessageBox(p_sMessage,
                CmdShowMessageBox.MessageBoxType.OK, p_sTitle, "", CmdShowMessageBox.MessageBoxButton.OK));
        }

        protected Result OpenMessageBox(string p_sMessage, CmdShowMessageBox.MessageBoxType p_eType,
            string p_sTitle, string p_sDetail, EventDelegate p_objOnAnswer,
            CmdShowMessageBox.MessageBoxButton p_eDefaultButton)
        {
            m_objOnAnswer = p_objOnAnswer;
            return Page.AddCommand(new CmdShowMessageBox(p_sMessage, p_eType, p_sTitle, p_sDetail, p_eDefaultButton));
        }

        protected Result SetViewTabTitle(string p_sTitle)
        {
            m_sTabTitle = p_sTitle;
            return Result.Success;
        }

        protected Result SwapView(string p_sContainerID, string p_sPath)
        {
            UserControlContainer objContainer = FindControl(p_sContainerID) as UserControlContainer;
            if (objContainer == null)
            {
                return new Result(this, 2, ResultSeverity.Error, p_sContainerID + " not found in SwapView().");
            }
            objContainer.LoadView(p_sPath);
            m_dicSwaps[p_sContainerID] = p_sPath;
            return Result.Success;
        }

        internal static Control Find(Control p_objRoot, Func<Control, bool> p_objMatch)
        {
            foreach (Control objChild in p_objRoot.Controls)
            {
                Control objFound = objChild.ID != null && p_objMatch(objChild) ? objChild : Find(objChild, p_objMatch);
                if (objFound != null)
                {
                    return objFound;
                }
            }
            return null;
        }

        internal static IEnumerable<T> All<T>(Control p_objRoot)
        {
            foreach (Control objChild in p_objRoot.Controls)
            {
                if (objChild is T)
                {
                    yield return (T)(object)objChild;
                }
                foreach (T objFound in All<T>(objChild))
                {
                    yield return objFound;
                }
            }
        }

        protected Control FindControl(string p_sID)
        {
            return Find(Page, c => c.ID == p_sID);
        }

        protected string GetDecoratedName(string p_sID)
        {
            Control objControl = FindControl(p_sID);
            return objControl == null ? p_sID : objControl.UniqueID;
        }

        private IValueControl FindValueControl(string p_sName)
        {
            return Find(Page, c => c is IValueControl && c.UniqueID.Contains(p_sName)) as IValueControl;
        }

        protected object GetControlValueContaining(string p_sName)
        {
            IValueControl objControl = FindValueControl(p_sName);
            return objControl == null ? null : objControl.Value;
        }

        protected Result SetControlValueContaining(string p_sName, object p_objValue)
        {
            IValueControl objControl = FindValueControl(p_sName);
            if (objControl == null)
            {
                return new Result(this, 2, ResultSeverity.Error, p_sName + " not found in SetControlValueContaining().");
            }
            objControl.Value = p_objValue is Enum ? Converter.CastToString(p_objValue) : p_objValue;
            return Result.Success;
        }

        protected void SaveStateValue(string p_sName, object p_objValue) { m_dicState[p_sName] = p_objValue; }

        protected object GetStateValue(string p_sName)
        {
            object objValue;
            return m_dicState.TryGetValue(p_sName, out objValue) ? objValue : null;
        }

        protected void ClearStateValue(string p_sName) { m_dicState.Remove(p_sName); }
    }

    /// <summary>An applet showing one component in the controls bound to its properties.</summary>
    public abstract class InfoViewerApplet : VisualApplet
    {
        private string m_sComponentID;
        private bool m_bEditing;

        private IComponent Component { get { return CompList.GetByID(m_sComponentID); } }

        protected Result InitInfoViewer(int p_iKey, string p_sComponentID)
        {
            m_sComponentID = p_sComponentID;
            m_bEditing = false;
            return Result.Success;
        }

        protected override Result InitialLoad()
        {
            foreach (IBoundControl objControl in All<IBoundControl>(Page).Where(c => !string.IsNullOrEmpty(c.DataField)))
            {
                object objValue = Component.GetType().GetProperty(objControl.DataField).GetValue(Component);
                objControl.Value = objValue is bool ? objValue
                    : Equals(objValue, 0) || Equals(objValue, 0m) ? "" : Converter.CastToString(objValue);
            }
            return Result.Success;
        }

        /// <summary>Reads the enabled bound controls back into the component.</summary>
        protected bool ValidatePageControls()
        {
            bool bValid = true;
            foreach (IBoundControl objControl in All<IBoundControl>(Page)
                .Where(c => !string.IsNullOrEmpty(c.DataField) && ((WebControl)c).Enabled))
            {
                PropertyInfo objProperty = Component.GetType().GetProperty(objControl.DataField);
                string sText = objControl.Value as string;
                try
                {
                    objProperty.SetValue(Component, sText == null || objProperty.PropertyType == typeof(string) ? objControl.Value
                        : sText.Length == 0 ? Activator.CreateInstance(objProperty.PropertyType)
                        : objProperty.PropertyType.IsEnum ? Enum.Parse(objProperty.PropertyType, sText)
                        : Convert.ChangeType(sText, objProperty.PropertyType, CultureInfo.InvariantCulture));
                }
                catch (Exception objException) when (objException is FormatException || objException is OverflowException)
                {
                    bValid = false;
                    Page.AddCommand(new CmdSetValidationMsg(((Control)objControl).UniqueID, "Enter a valid value."));
                }
            }
            return bValid;
        }

        private Result CallComponent(string p_sMethod)
        {
            return (Result)Component.GetType().GetMethod(p_sMethod).Invoke(Component, null);
        }

        public virtual Result DefaultSaveRule() { return CallComponent("Add"); }

        public virtual Result DefaultUpdateRule() { return CallComponent("Update"); }

        /// <summary>Enables the inputs and shows the Save button.</summary>
        public virtual Result InfoEditButtonClicked(string p_sEditID)
        {
            m_bEditing = true;
            foreach (WebControl objControl in All<IValueControl>(Page).OfType<WebControl>())
            {
                objControl.Enabled = true;
            }
            foreach (Controls.Button objButton in All<Controls.Button>(Page).Where(b => b.Handler == "Save"))
            {
                objButton.Visible = true;
            }
            return Result.Success;
        }

        public Result Save() { return m_bEditing ? DefaultUpdateRule() : DefaultSaveRule(); }

        public Result Close() { return CloseModalView(false, "Close"); }
    }

    /// <summary>Starts the applet named in Web.config and shows its page.</summary>
    public class Shell : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext p_objContext)
        {
            Result objResult;
            VisualApplet objApplet = VisualApplet.Start(out objResult);
            if (objResult.IsSuccess)
            {
                p_objContext.Response.Redirect(objApplet.Address(objApplet.m_sViewPage), false);
            }
            else
            {
                p_objContext.Response.Write(string.Join("<br/>", objResult.Errors.Select(HttpUtility.HtmlEncode)));
            }
        }
    }
}
