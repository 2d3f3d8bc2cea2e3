/*
 * Lets the login form be driven from the keyboard. Start selects the login button. Tab moves
 * selection to the next control below and, for an input field, places the caret in it. Return or
 * keypad Enter calls OnLoginButtonClick on the LoginController found on the object named Main
 * Camera. OnSignUp opens the sign-up panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Aptitude;

public class Login : MonoBehaviour
{
    private Animator animator;
    public Button loginButton;
    public InputField usernameField;
    EventSystem system;
	
	public Toggle rememberMe;
    void Start()
    {
        this.system = EventSystem.current;

        this.system.SetSelectedGameObject(loginButton.gameObject, new BaseEventData(system));
    }

    void OnEnable(){
    }

    public void OnSignUp(){
        UIManager.Instance.signupPanel.SetActive(true);
    }
    
    public void EnableBtnHolderBg(bool enable)
    {
    }

    public void PlayLoaderAnim()
    {
    }

    public void StopLoaderAnim()
    {
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab) && system.currentSelectedGameObject)
        {
            // At the last control Tab does nothing, since no selectable lies below.
            Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

            if (next != null)
            {
                InputField inputfield = next.GetComponent<InputField>();
                if (inputfield != null)
                    inputfield.OnPointerClick(new PointerEventData(system));  //if it's an input field, also set the text caret
                system.SetSelectedGameObject (next.gameObject, new BaseEventData (system));

            }
        }
        if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)||Input.GetKeyDown("enter")) {
            GameObject.Find("Main Camera").GetComponent<LoginController>().OnLoginButtonClick();
        }
    }
}
