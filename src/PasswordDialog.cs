/*
 * Collects the current, new and confirmed passwords and sends a password_change extension request
 * once all three are non-blank and the new one matches its confirmation. The fields are emptied
 * each time the dialog is enabled; Tab moves focus, Enter submits and OnCancel hides the dialog.
 * LobbyCS handles the password_change_invalid and password_change_success commands, and the latter
 * closes this dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Aptitude;
using Sfs2X.Entities.Data;

public class PasswordDialog : MonoBehaviour 
{
    public InputField newPassword;
    public InputField curPassword;
    public InputField confirmPassword;
    public GameObject ChangeButton;
    EventSystem system;

    void Start()
    {
        this.system = EventSystem.current;
        system.SetSelectedGameObject(ChangeButton, new BaseEventData(system));
    }

    public void OnCancel()
    {
        gameObject.SetActive(false);  
    }
    public void OnChange()
    {
        string new_password = newPassword.text;
        string cur_password = curPassword.text;
        string confirmP = confirmPassword.text;
         // Trim catches fields holding only whitespace; any blank field stops the request with an
         // alert.
         if (new_password == "" || new_password.Trim().Length == 0 || cur_password == "" || cur_password.Trim().Length == 0   || confirmP == "" || confirmP.Trim().Length == 0)
            {
                UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_EMPTY);
                return;
            }

        // The comparison is exact and case-sensitive.
        if (!new_password.Equals(confirmP))
        {
            UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_CONF_INVALID);
            return;
        }
        
        ISFSObject dt = new SFSObject();
        // The confirmation is only checked locally; just the new and current passwords are sent.
        dt.PutText("new_password", new_password);
        dt.PutText("cur_password", cur_password);
        dt.PutUtfString("cmd", "password_change");
        SFSConnect.Instance.SendExtensionRequest("password_change", dt);

      
    }
    void OnEnable()
    {
        newPassword.text = "";
        curPassword.text = "";
        confirmPassword.text = "";
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab) && system.currentSelectedGameObject)
        {
            Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

            // At the last control Tab wraps back to the current-password field instead of
            // stopping.
            if (next == null)
            {
                next = curPassword.GetComponent<Selectable>();
            }
            if (next != null)
            {
                InputField inputfield = next.GetComponent<InputField>();
                if (inputfield != null)
                    inputfield.OnPointerClick(new PointerEventData(system));  //if it's an input field, also set the text caret
                system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
            }
        }
        // Enter submits on every press while the dialog is active, repeating the validation each
        // time.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter"))
        {
            OnChange();
        }
    }
}
