// Stand-in for the Welririx framework's core: results, defaults, conversions, the strings
// loader, business components and the signed-in user (a plain sign-in stand-in whose access
// rights are the AccessRights setting of Web.config).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Hosting;
using System.Xml.Linq;
using Welririx.Core.Business;

namespace Welririx.Core
{
    public enum ResultSeverity { NoDataFound, Error }

    /// <summary>Outcome of a step; adding two keeps every message and the worst severity.</summary>
    public class Result
    {
        private readonly List<KeyValuePair<ResultSeverity, string>> m_lstParts
            = new List<KeyValuePair<ResultSeverity, string>>();

        private Result() { }

        public Result(object p_objOwner, long p_lCode, ResultSeverity p_eSeverity, string p_sMessage)
        {
            m_lstParts.Add(new KeyValuePair<ResultSeverity, string>(p_eSeverity,
                (p_objOwner == null ? "" : p_objOwner.GetType().Name + " " + p_lCode + ": ") + p_sMessage));
        }

        public static Result Success { get { return new Result(); } }

        public bool IsSuccess { get { return !m_lstParts.Any(p => p.Key == ResultSeverity.Error); } }

        public bool IsNoDataFound { get { return m_lstParts.Any(p => p.Key == ResultSeverity.NoDataFound); } }

        internal IEnumerable<string> Errors
        {
            get { return m_lstParts.Where(p => p.Key == ResultSeverity.Error).Select(p => p.Value); }
        }

        public static Result operator +(Result p_objLeft, Result p_objRight)
        {
            Result objResult = new Result();
            objResult.m_lstParts.AddRange(p_objLeft.m_lstParts);
            objResult.m_lstParts.AddRange(p_objRight.m_lstParts);
            return objResult;
        }
    }

    public static class Converter
    {
        public static string CastToString(object p_objValue)
        {
            return Convert.ToString(p_objValue, System.Globalization.CultureInfo.InvariantCulture) ?? "";
        }

        public static int CastToInt(object p_objValue)
        {
            return Convert.ToInt32(p_objValue, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The strings file named by the StringsFile setting: owner class name, then id.</summary>
    public class LocalStrings
    {
        private readonly XDocument m_objDocument = XDocument.Load(
            HostingEnvironment.MapPath(ConfigurationManager.AppSettings["StringsFile"]));

        public Result LoadLocalString(ref string p_sText, object p_objOwner, string p_sID, params string[] p_sArgs)
        {
            string sOwner = p_objOwner.GetType().Name;
            XElement objString = m_objDocument.Root.Elements("owner")
                .Where(o => (string)o.Attribute("name") == sOwner)
                .Elements("string").FirstOrDefault(s => (string)s.Attribute("id") == p_sID);
            if (objString == null)
            {
                return new Result(this, 0, ResultSeverity.Error,
                    "String " + p_sID + " of " + sOwner + " is not in the strings file.");
            }
            p_sText = string.Format(objString.Value, p_sArgs);
            return Result.Success;
        }
    }

    public static class ServerApplication
    {
        private static readonly Lazy<LocalStrings> s_objStrings = new Lazy<LocalStrings>(() => new LocalStrings());

        public static LocalStrings Strings { get { return s_objStrings.Value; } }
    }
}

namespace Welririx.Core.Business
{
    public static class NullDefault
    {
        public const int IntDefault = 0;
        public const decimal DecimalDefault = 0m;
        public const string StringDefault = "";
        public const bool BoolDefault = false;
    }

    public interface IComponent
    {
        UserInfo UserInfo { get; set; }
    }

    /// <summary>The signed-in user's identity as handed to components.</summary>
    public class UserInfo
    {
        internal readonly long[] AccessRights = (ConfigurationManager.AppSettings["AccessRights"] ?? "")
            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToArray();
    }

    public class User : IComponent
    {
        public UserInfo UserInfo { get; set; } = new UserInfo();

        public bool HasAccess(long p_lRight)
        {
            return UserInfo.AccessRights.Contains(p_lRight);
        }
    }

    /// <summary>The components an applet holds, each under an id.</summary>
    public class ComponentList
    {
        private readonly Dictionary<string, IComponent> m_dicComponents = new Dictionary<string, IComponent>();

        public void Add(IComponent p_objComponent, string p_sID)
        {
            m_dicComponents[p_sID] = p_objComponent;
        }

        public IComponent GetByID(string p_sID)
        {
            IComponent objComponent;
            return m_dicComponents.TryGetValue(p_sID, out objComponent) ? objComponent : null;
        }
    }
}
