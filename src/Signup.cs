/*
 * Validates the sign-up form. If every check passes, it hands the details to the LoginController
 * on the Main Camera, which sends a login flagged as a sign-up. The checks run in a fixed order
 * and stop at the first failure: the required fields, then a non-empty email, then the date of
 * birth, then the shape of the email. LoginController later calls Init on success, which clears
 * and hides the form, or ShowMessage with the server's error.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

/// <summary>
/// Sign-up form: checks the fields, then makes the account and logs in through LoginController.
/// </summary>
public class Signup : MonoBehaviour
{
    public InputField userName;
    public InputField password;
    public InputField dob;
    public InputField email;
    public Text msgTxt;

    public void Init()
    {
        userName.text = "";
        password.text = "";
        dob.text = "";
        email.text = "";
        msgTxt.text = "";
        gameObject.SetActive(false);
    }

    public void OnSignup()
    {
        if (userName.text.Trim().Length == 0 || password.text.Trim().Length == 0 || dob.text.Trim().Length == 0)
        {
            ShowMessage(Constants.SIGNUP_EMPTY_USERNAME);
            return;
        }
        if (email.text.Trim().Length == 0)
        {
            ShowMessage(Constants.SIGNUP_EMPTY_EMAIL);
            return;
        }
        DateTime birth;
        // The date must be a two-digit day, a two-digit month and a four-digit year separated by
        // slashes, and it must fall before today.
        if (!DateTime.TryParseExact(dob.text.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out birth) || birth >= DateTime.Today)
        {
            ShowMessage(Constants.SIGNUP_INVALID_DOB);
            return;
        }
        if (!Regex.IsMatch(email.text.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
        {
            ShowMessage(Constants.SIGNUP_INVALID_EMAIL);
            return;
        }
        ShowMessage(Constants.SIGNUP_LOGGING_IN);
        // The password is sent untrimmed, as on the login form, and the birth date is reformatted
        // as year-month-day.
        GameObject.Find("Main Camera").GetComponent<LoginController>().SignUp(this, userName.text.Trim(), password.text, email.text.Trim(), birth.ToString("yyyy-MM-dd"));
    }

    public void OnCancel()
    {
        Init();
    }

    public void ShowMessage(string message)
    {
        msgTxt.text = message;
    }
}
