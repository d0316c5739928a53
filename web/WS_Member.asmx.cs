/*
 * Exposes session-enabled, script-callable web methods that screen a member name and password
 * before passing them to MemberLogin, end the member's login, and report who is logged in.
 * Validate returns the member name on success and the literal string "null" otherwise.
 */
using System.Web.Services;
using System.Security.Cryptography;

using PelsaVio.Data;
using PelsaVio.Web;

/// <summary>
/// WS_Member 的摘要说明
/// </summary>
[WebService(Namespace = "http://tempuri.org.sr/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class WS_Member : System.Web.Services.WebService {
    public WS_Member () {
    }
    [WebMethod(EnableSession=true)]
    public bool Login(string memberName, string password)
    {
        // Names may hold only ASCII letters and digits, at most 12 of them; the regex alone would
        // accept an empty name, so the empty check is what rejects it.
        if (string.IsNullOrEmpty(memberName) || string.IsNullOrEmpty(password) || !Strings.RegexValid(memberName, @"^[a-zA-Z0-9]{0,12}$"))
        {
            return false;
        }
        return MemberLogin.Login(memberName, password);
    }
    [WebMethod(EnableSession = true)]
    public void Out()
    {
        MemberLogin.Out();
    }
    [WebMethod(EnableSession = true)]
    public string Validate()
    {
        if (MemberLogin.Validate())
        {
            return MemberLogin.GetMemberName();
        }
        else
        {
            return "null";
        }
    }
}
