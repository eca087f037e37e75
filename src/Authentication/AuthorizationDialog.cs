/*
 * Gets an OAuth2 authorization code from the user. Each RetrieveAuthorization overload builds the
 * sign-in address, one from an OAuth2 client and its state, the other from GData parameters, and
 * both hand it to the same modal form. The form shows the address read-only, so it can be copied
 * into a browser, and returns the code the user enters, trimmed, or null if the dialog closes with
 * anything other than OK.
 */
using System.Drawing;
using System.Windows.Forms;
using DotNetOpenAuth.OAuth2;
using Google.GData.Client;

namespace GoogleConnect.Authentication
{
    public class AuthorizationDialog : IAuthorizationFlow
    {
        #region IAuthorizationFlow members
        public string RetrieveAuthorization(UserAgentClient client, IAuthorizationState state)
        {
            return _ShowDialog(client.RequestUserAuthorization(state).ToString());
        }

        public string RetrieveAuthorization(OAuth2Parameters parameters)
        {
            return _ShowDialog(OAuthUtil.CreateOAuth2AuthorizationUrl(parameters));
        }
        #endregion

        #region Private methods
        private static string _ShowDialog(string address)
        {
            // The using block disposes the form and its controls once ShowDialog returns, so
            // codeBox.Text is read inside the block, before disposal.
            using (var form = new Form())
            {
                var addressBox = new TextBox { Text = address, ReadOnly = true, Location = new Point(12, 32), Width = 496 };
                var codeBox = new TextBox { Location = new Point(12, 88), Width = 496 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(352, 122) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(433, 122) };
                form.Text = "Google authorization";
                form.ClientSize = new Size(520, 157);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = form.MaximizeBox = false;
                form.Controls.AddRange(new Control[]
                {
                    new Label { Text = "Open this address in a browser and allow access:", Location = new Point(12, 12), AutoSize = true },
                    addressBox,
                    new Label { Text = "Then enter the code that Google shows:", Location = new Point(12, 68), AutoSize = true },
                    codeBox, ok, cancel
                });
                // Enter presses OK and Escape presses Cancel.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? codeBox.Text.Trim() : null;
            }
        }
        #endregion
    }
}
