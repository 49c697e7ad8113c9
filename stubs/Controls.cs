// Stand-in for the Welririx web controls: the page base classes that join a page to its applet
// and carry out its commands, the input controls, the grid with its state, and the commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
    internal interface IValueControl
    {
        object Value { get; set; }
    }

    internal interface IBoundControl : IValueControl
    {
        string DataField { get; }
    }

    /// <summary>A control whose postback calls the applet method it names in markup, with its ID.</summary>
    internal interface IEventSource
    {
        string Handler { get; }
    }

    public class Page : System.Web.UI.Page
    {
        private readonly List<Command> m_lstCommands = new List<Command>();
        private VisualApplet m_objApplet;
        private Result m_objResult = Result.Success;

        internal VisualApplet Applet { get { return m_objApplet; } }

        public Result AddCommand(Command p_objCommand)
        {
            m_lstCommands.Add(p_objCommand);
            return Result.Success;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            m_objApplet = VisualApplet.Find(Request.QueryString["applet"]);
            if (m_objApplet == null)
            {
                Response.Redirect("~/Shell.axd");
            }
            m_objApplet.Attach(this);
        }

        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);
            m_objResult = m_objApplet.Dispatch(Request.Form["__EVENTTARGET"], Request.Form["__EVENTARGUMENT"]);
        }

        internal Control FindNamed(string p_sName)
        {
            return VisualApplet.Find(this, c => c.UniqueID.Contains(p_sName));
        }

        internal void AddHtml(string p_sHtml)
        {
            Form.Controls.Add(new LiteralControl(p_sHtml));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ClientScript.GetPostBackEventReference(this, "");
            Header.Controls.Add(new LiteralControl("<style>.wx-box{position:fixed;top:10%;left:10%;padding:8px;"
                + "background:#fff;border:2px solid #345}.wx-error,.wx-msg{color:#b00}</style>"));
            if (m_objApplet.m_sTabTitle != null)
            {
                Title = m_objApplet.m_sTabTitle;
            }
            foreach (Command objCommand in m_lstCommands)
            {
                objCommand.Execute(this);
            }
            foreach (string sError in m_objResult.Errors)
            {
                AddHtml("<div class=\"wx-error\">" + HttpUtility.HtmlEncode(sError) + "</div>");
            }
            string[] sWindow = m_objApplet.m_sModalWindow;
            if (sWindow != null)
            {
                AddHtml(string.Format("<div class=\"wx-box wx-window\"><b>{3}</b><br/>"
                    + "<iframe src=\"{0}\" width=\"{1}\" height=\"{2}\"></iframe></div>",
                    HttpUtility.HtmlAttributeEncode(sWindow[0]), sWindow[1], sWindow[2], HttpUtility.HtmlEncode(sWindow[3])));
            }
            if (m_objApplet.m_bClosed)
            {
                AddHtml("<script>window.parent.__doPostBack('', '');</script>");
            }
        }
    }

    public class InfoViewerPage : Page
    {
    }

    public class EditBox : TextBox, IBoundControl
    {
        public string DataField { get; set; }

        object IValueControl.Value { get { return Text; } set { Text = Converter.CastToString(value); } }
    }

    public class CheckBox : System.Web.UI.WebControls.CheckBox, IBoundControl, IEventSource
    {
        private string m_sHandler;

        public string DataField { get; set; }

        public string Handler { get { return m_sHandler; } set { m_sHandler = value; AutoPostBack = true; } }

        object IValueControl.Value { get { return Checked; } set { Checked = (bool)value; } }
    }

    public class RadioButton : System.Web.UI.WebControls.RadioButton, IBoundControl, IEventSource
    {
        private string m_sHandler;

        public string DataField { get; set; }

        public string Handler { get { return m_sHandler; } set { m_sHandler = value; AutoPostBack = true; } }

        object IValueControl.Value { get { return Checked; } set { Checked = (bool)value; } }
    }

    public class DropDownItem
    {
        private readonly ListItem m_objItem;

        public DropDownItem(string p_sText, string p_sValue)
        {
            m_objItem = new ListItem(p_sText, p_sValue);
        }

        public static implicit operator ListItem(DropDownItem p_objItem)
        {
            return p_objItem.m_objItem;
        }
    }

    public class DropDownBox : DropDownList, IBoundControl, IEventSource
    {
        private string m_sHandler;

        public string DataField { get; set; }

        public string Handler { get { return m_sHandler; } set { m_sHandler = value; AutoPostBack = true; } }

        object IValueControl.Value
        {
            get { return SelectedValue; }
            set
            {
                if (Items.FindByValue(Converter.CastToString(value)) != null)
                {
                    SelectedValue = Converter.CastToString(value);
                }
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (!IsEnabled)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            }
            base.AddAttributesToRender(writer);
        }
    }

    public class Button : System.Web.UI.WebControls.Button, IEventSource
    {
        public Button()
        {
            UseSubmitBehavior = false;
        }

        public string Handler { get; set; }
    }

    public class Label : System.Web.UI.WebControls.Label
    {
    }

    /// <summary>A titled group of controls; its GroupingText is the title.</summary>
    public class GroupArea : Panel
    {
    }

    public class NavigationBar : Panel
    {
    }

    /// <summary>Holds the user control that the applet swaps in.</summary>
    public class UserControlContainer : PlaceHolder
    {
        internal void LoadView(string p_sPath)
        {
            Controls.Clear();
            Control objView = Page.LoadControl(p_sPath);
            objView.ID = System.IO.Path.GetFileNameWithoutExtension(p_sPath);
            Controls.Add(objView);
        }
    }

    public class GridColumn : Control
    {
        public string DataField { get; set; }

        public string Caption { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
        }
    }

    /// <summary>The grid's rows as the user left them: the deleted row's key, and a reload.</summary>
    public class GridState
    {
        private readonly Grid m_objGrid;

        internal GridState(Grid p_objGrid)
        {
            m_objGrid = p_objGrid;
        }

        public object[] DeletedKeys { get { return m_objGrid.DeletedKeys; } }

        public Result Refresh(bool p_bReload)
        {
            if (p_bReload)
            {
                m_objGrid.LoadRows();
            }
            return Result.Success;
        }
    }

    /// <summary>Rows of the collection held in CompList under ComponentID, one column per GridColumn.</summary>
    public class Grid : Control, IValueControl
    {
        internal object[] DeletedKeys = new object[0];

        public string ComponentID { get; set; }

        public string KeyField { get; set; }

        public string NewHandler { get; set; }

        public string OpenHandler { get; set; }

        public string DeleteHandler { get; set; }

        private ArrayList Rows
        {
            get { return (ArrayList)ViewState["Rows"]; }
            set { ViewState["Rows"] = value; }
        }

        private IEnumerable<GridColumn> Columns { get { return Controls.OfType<GridColumn>(); } }

        object IValueControl.Value { get { return new GridState(this); } set { } }

        internal void LoadRows()
        {
            ArrayList objRows = new ArrayList();
            IEnumerable objCollection = ((Page)Page).Applet.CompList.GetByID(ComponentID) as IEnumerable;
            foreach (object objItem in objCollection ?? new object[0])
            {
                objRows.Add(new[] { KeyField }.Concat(Columns.Select(c => c.DataField)).Select(
                    f => Converter.CastToString(objItem.GetType().GetProperty(f).GetValue(objItem))).ToArray());
            }
            Rows = objRows;
        }

        /// <summary>The applet method for a New, Open$key or Delete$key postback, with the key.</summary>
        internal string GetHandler(string p_sArgument, out object[] p_objArgs)
        {
            string[] sParts = (p_sArgument ?? "").Split('$');
            p_objArgs = sParts.Skip(1).ToArray<object>();
            switch (sParts[0])
            {
                case "New": return NewHandler;
                case "Open": return OpenHandler;
                case "Delete":
                    DeletedKeys = p_objArgs;
                    Rows = new ArrayList(Rows.Cast<string[]>().Where(r => r[0] != sParts[1]).ToList());
                    return DeleteHandler;
            }
            return null;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Rows == null)
            {
                LoadRows();
            }
        }

        private string Link(string p_sArgument, string p_sText)
        {
            return "<a href=\"" + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackClientHyperlink(this, p_sArgument))
                + "\">" + HttpUtility.HtmlEncode(p_sText) + "</a>";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\">" + Link("New", "New") + "<table><tr>");
            foreach (GridColumn objColumn in Columns)
            {
                writer.Write("<th>" + HttpUtility.HtmlEncode(objColumn.Caption) + "</th>");
            }
            writer.Write("<th></th></tr>");
            foreach (string[] sRow in Rows.Cast<string[]>())
            {
                writer.Write("<tr>" + string.Concat(sRow.Skip(1).Select(v => "<td>" + Link("Open$" + sRow[0], v) + "</td>"))
                    + "<td>" + Link("Delete$" + sRow[0], "Delete") + "</td></tr>");
            }
            writer.Write("</table></div>");
        }
    }

    public abstract class Command
    {
        internal abstract void Execute(Page p_objPage);
    }

    public class CmdSetControlAttribute : Command
    {
        private readonly string m_sName, m_sAttribute;
        private readonly object m_objValue;

        public CmdSetControlAttribute(string p_sName, string p_sAttribute, object p_objValue)
        {
            m_sName = p_sName;
            m_sAttribute = p_sAttribute;
            m_objValue = p_objValue;
        }

        internal override void Execute(Page p_objPage)
        {
            WebControl objControl = p_objPage.FindNamed(m_sName) as WebControl;
            if (objControl != null && m_sAttribute == "enabled")
            {
                objControl.Enabled = (bool)m_objValue;
            }
            else if (objControl != null)
            {
                objControl.Attributes[m_sAttribute] = Converter.CastToString(m_objValue);
            }
        }
    }

    public class CmdSetFocus : Command
    {
        private readonly string m_sName;

        public CmdSetFocus(string p_sName)
        {
            m_sName = p_sName;
        }

        internal override void Execute(Page p_objPage)
        {
            Control objControl = p_objPage.FindNamed(m_sName);
            if (objControl != null)
            {
                p_objPage.AddHtml("<script>document.getElementById('" + objControl.ClientID + "').focus();</script>");
            }
        }
    }

    /// <summary>A message shown beside a control.</summary>
    public class CmdSetValidationMsg : Command
    {
        private readonly string m_sName, m_sMessage;

        public CmdSetValidationMsg(string p_sName, string p_sMessage)
        {
            m_sName = p_sName;
            m_sMessage = p_sMessage;
        }

        internal override void Execute(Page p_objPage)
        {
            Control objControl = p_objPage.FindNamed(m_sName);
            p_objPage.AddHtml("<span class=\"wx-msg\">" + HttpUtility.HtmlEncode(m_sMessage) + "</span>" + (objControl == null ? ""
                : "<script>document.getElementById('" + objControl.ClientID + "').insertAdjacentElement("
                + "'afterend', document.currentScript.previousSibling);</script>"));
        }
    }

    /// <summary>A message box; a Yes/No box posts its answer to the applet's delegate.</summary>
    public class CmdShowMessageBox : Command
    {
        public enum MessageBoxType { OK, YesNo }

        public enum MessageBoxButton { OK, Yes, No }

        private readonly string m_sMessage, m_sTitle, m_sDetail;
        private readonly MessageBoxType m_eType;
        private readonly MessageBoxButton m_eDefault;

        internal CmdShowMessageBox(string p_sMessage, MessageBoxType p_eType, string p_sTitle, string p_sDetail,
            MessageBoxButton p_eDefault)
        {
            m_sMessage = p_sMessage;
            m_eType = p_eType;
            m_sTitle = p_sTitle;
            m_sDetail = p_sDetail;
            m_eDefault = p_eDefault;
        }

        internal override void Execute(Page p_objPage)
        {
            MessageBoxButton[] eButtons = m_eType == MessageBoxType.YesNo
                ? new[] { MessageBoxButton.Yes, MessageBoxButton.No } : new[] { MessageBoxButton.OK };
            p_objPage.AddHtml("<div class=\"wx-box wx-msgbox\"><b>" + HttpUtility.HtmlEncode(m_sTitle) + "</b><p>"
                + HttpUtility.HtmlEncode(m_sMessage) + "</p><p>" + HttpUtility.HtmlEncode(m_sDetail) + "</p>"
                + string.Concat(eButtons.Select(b => "<button type=\"button\"" + (b == m_eDefault ? " autofocus" : "")
                    + " onclick=\"" + (b == MessageBoxButton.OK ? "this.parentNode.style.display='none'"
                        : "__doPostBack('" + VisualApplet.AnswerTarget + "','" + b + "')") + "\">" + b + "</button>"))
                + "</div>");
        }
    }
}
