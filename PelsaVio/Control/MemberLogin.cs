/*
 * Builds one of two child control trees, chosen by whether PelsaVio.Web.MemberLogin.Validate
 * reports a signed-in member, and remembers which one it built. The buttons call the static
 * MemberLogin helpers and then redirect, which ends the request, so the next request builds the
 * tree anew. OnPreRender compares the remembered state with a fresh Validate call and rebuilds
 * when a page step in between has changed it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PelsaVio.Control
{
    /// <summary>
    /// The member sign-in box. Signed out: name and password boxes, a login button, a link to Register.aspx and an
    /// error line. Signed in: the member's name, a link to MemberEdit.aspx and a sign-out link button. Both buttons
    /// sign in/out through PelsaVio.Web.MemberLogin and then reload the same URL. Texts are the global resources
    /// WebResourcesGlobal MemberLogin_*.
    /// </summary>
    public class MemberLogin : CompositeControl
    {
        TextBox memberName;
        TextBox password;
        Label errorMessage;
        /// <summary>
        /// The signed-in state at the time CreateChildControls last ran; OnPreRender compares it
        /// with the current one.
        /// </summary>
        bool builtSignedIn;

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// Convert.ToString turns a missing resource (null) into an empty string, so an absent key
        /// shows no text instead of failing.
        /// </summary>
        static string Text(string key)
        {
            return Convert.ToString(HttpContext.GetGlobalResourceObject("WebResourcesGlobal", key));
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            string language = PelsaVio.Web.Website.GetLanguage();
            // Only the current state's controls exist, so only that state's button can raise its
            // Click on postback.
            builtSignedIn = PelsaVio.Web.MemberLogin.Validate();
            if (builtSignedIn)
            {
                Controls.Add(new LiteralControl(string.Format("{0} <b>{1}</b> ", Text("MemberLogin_LoginOkTitle"), HttpUtility.HtmlEncode(PelsaVio.Web.MemberLogin.GetMemberName()))));
                HyperLink edit = new HyperLink();
                edit.ID = "MemberControlLink";
                edit.Text = Text("MemberLogin_MemberControlLink");
                edit.NavigateUrl = "~/MemberEdit.aspx?Language=" + language;
                Controls.Add(edit);
                Controls.Add(new LiteralControl(" "));
                LinkButton signOut = new LinkButton();
                signOut.ID = "OutLinkButton";
                signOut.Text = Text("MemberLogin_OutLinkButton");
                signOut.CausesValidation = false;
                signOut.Click += OutLinkButton_Click;
                Controls.Add(signOut);
                // Returning here leaves memberName, password and errorMessage null; only
                // LoginBt_Click reads them, and its button exists only in the signed-out tree.
                return;
            }
            Controls.Add(new LiteralControl(Text("MemberLogin_MemberNameLabel")));
            memberName = new TextBox();
            memberName.ID = "MemberName";
            Controls.Add(memberName);
            Controls.Add(new LiteralControl("<br />" + Text("MemberLogin_PasswordLabel")));
            password = new TextBox();
            password.ID = "Password";
            password.TextMode = TextBoxMode.Password;
            Controls.Add(password);
            Controls.Add(new LiteralControl("<br />"));
            Button login = new Button();
            login.ID = "LoginBt";
            login.Text = Text("MemberLogin_LoginBt");
            login.CausesValidation = false;
            login.Click += LoginBt_Click;
            Controls.Add(login);
            Controls.Add(new LiteralControl(" "));
            HyperLink register = new HyperLink();
            register.ID = "RegMemberLink";
            register.Text = Text("MemberLogin_RegMemberLabel");
            register.NavigateUrl = "~/Register.aspx?Language=" + language;
            Controls.Add(register);
            errorMessage = new Label();
            errorMessage.ID = "ErrorMessage";
            // The line break is part of the label text so the message starts on its own line; it
            // stays hidden until a login fails.
            errorMessage.Text = "<br />" + Text("MemberLogin_Login_ErrorMessage");
            errorMessage.Visible = false;
            Controls.Add(errorMessage);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // the page may have signed the member in or out after the box was built (Register signs in)
            if (ChildControlsCreated && builtSignedIn != PelsaVio.Web.MemberLogin.Validate())
            {
                // Clearing the flag makes EnsureChildControls call CreateChildControls again,
                // which clears the old children and builds the other tree.
                ChildControlsCreated = false;
                EnsureChildControls();
            }
            base.OnPreRender(e);
        }

        void LoginBt_Click(object sender, EventArgs e)
        {
            // The name is trimmed but the password is passed as typed. Redirect with true ends the
            // request, so the line below runs only when Login returns false.
            if (PelsaVio.Web.MemberLogin.Login(memberName.Text.Trim(), password.Text))
            {
                Page.Response.Redirect(Page.Request.RawUrl, true);
            }
            errorMessage.Visible = true;
        }

        void OutLinkButton_Click(object sender, EventArgs e)
        {
            PelsaVio.Web.MemberLogin.Out();
            Page.Response.Redirect(Page.Request.RawUrl, true);
        }
    }
}
