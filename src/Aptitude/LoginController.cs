/*
 * Takes credentials from the login form, or from Signup, and passes them to SFSConnect.Login; the
 * server's answer comes back through OnLogin or OnLoginError. The signup field remembers which
 * form started the request, so the reply reaches that form and the field is then cleared. On
 * success the reply's name, balance and game list are copied into GameController and sent to the
 * header and the game screen.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Aptitude {

    /// <summary>
    /// The login form's logic: sends the login or the sign-up, and on success fills the player's
    /// data and the screens that show it.
    /// </summary>
    public class LoginController : MonoBehaviour {

        public InputField nameInput;
        public InputField passInput;
        public Text loginErrorTxt;

        /// <summary>
        /// Set only while a sign-up request is pending; null means the pending request came from
        /// the login form.
        /// </summary>
        Signup signup;

        public void OnLoginButtonClick () {
            // The name is checked after trimming but the password is not, so a password made only
            // of spaces passes this check.
            if (nameInput.text.Trim ().Length == 0 || passInput.text.Length == 0) {
                loginErrorTxt.text = "Username and password are required";
                return;
            }
            // Clearing it sends any later error to loginErrorTxt, even if a sign-up had been
            // pending before this click.
            signup = null;
            loginErrorTxt.text = "";
            SFSConnect.Instance.Login (nameInput.text.Trim (), passInput.text, null);
        }

        public void SignUp (Signup form, string name, string pass, string email, string dob) {
            signup = form;
            ISFSObject data = new SFSObject ();
            data.PutBool ("signup", true);
            data.PutUtfString ("email", email);
            data.PutUtfString ("dob", dob);
            // Copying the credentials into the login form leaves them filled in once the account
            // is made.
            nameInput.text = name;
            passInput.text = pass;
            SFSConnect.Instance.Login (name, pass, data);
        }

        public void OnLogin (ISFSObject data) {
            if (signup != null) {
                signup.Init ();
                signup = null;
            }
            GameController controller = GameController.Instance;
            controller.userName = data.GetUtfString ("name");
            controller.balance = data.GetInt ("balance");
            // Cleared before refilling, so a second login does not add to the previous user's game
            // list.
            controller.assginedGames.Clear ();
            ISFSArray games = data.GetSFSArray ("games");
            for (int i = 0; i < games.Size (); i++) {
                controller.assginedGames.Add (games.GetUtfString (i));
            }
            UIManager.Instance.SaveUser ();
            UIManager.Instance.header.GetComponent<Header> ().UpdateUsername (controller.userName);
            GameUI.Instance.UpdateUserName (controller.userName);
            GameUI.Instance.UpdateBalance (controller.balance);
        }

        public void OnLoginError (string message) {
            if (signup != null) {
                signup.ShowMessage (message);
                signup = null;
            } else {
                loginErrorTxt.text = message;
            }
        }
    }
}
