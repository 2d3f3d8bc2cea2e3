/*
 * Holds fixed UI text as static fields: messages in Constants, and bet-type descriptions with odds
 * in ButtonSplits. The fields are static but neither const nor readonly, so any script can
 * overwrite one at runtime and every later reader sees the new text.
 */
using UnityEngine;

public class Constants
{
    public static string NOT_ENOUGH_POINTS = "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT";

    //Change Password
    public static string PASSWORD_CHANGED_MSG = "Your password changed SUCCESSFULLY!";
    public static string PASSWORD_CHANGED_INVALID = "Please check your current password!";
    public static string PASSWORD_CHANGED_CONF_INVALID = "Old and New password are same.";
    public static string PASSWORD_CHANGED_EMPTY = "All fields are required.";

    //GamePlay
    public static string PLACE_YOUR_CHIPS = "Place your chips";
    public static string LAST_CHANCE = "Last Chance";
    public static string NO_MORE_PLAY = "No More Play";

    //Signup
    public static string SIGNUP_USERNAME_EXISTS = "Username already exists";
    /// <summary>
    /// This has the same text as PASSWORD_CHANGED_EMPTY and SIGNUP_EMPTY_EMAIL. They are separate
    /// fields, so editing one leaves the others unchanged.
    /// </summary>
    public static string SIGNUP_EMPTY_USERNAME = "All fields are required.";
    public static string SIGNUP_INVALID_DOB = "Enter valid Date of Birth";
    public static string SIGNUP_EMPTY_EMAIL = "All fields are required.";
    public static string SIGNUP_INVALID_EMAIL = "Enter valid mail Id";
    public static string SIGNUP_LOGGING_IN = "Logging In.....";
    public static string YOU_WIN = "YOU WIN";

    //RouletteSpecific
    public static string MAX_LIMIT_REACHED = "Maximum bet limit reached";

    //DorlarelJoker
    public static string BET_SAVED = "Your bet has been accepted";
    /// <summary>
    /// Ends with a colon and a space, ready for an ID to be appended.
    /// </summary>
    public static string BET_SAVED_ID = "Your bet has been Accepted. ID: ";
    public static string YOUR_BET_ACCEPTED = "Your bet Accepted";
    public static string FOR_AMUSE_NO_CASH = "For amusement only No cash value";
    public static string BET_ATLEAST_TWO = "Bet must be 2 or more !";
    public static string NO_MORE_BETS = "No More Bets.";
    public static string PLACE_YOUR_BETS = "Place your bets.";
}

/// <summary>
/// The strings give odds as payout to stake; for example, 35:1 pays 35 for each 1 staked. Nothing
/// here computes payouts, so changing a string changes only the displayed text.
/// </summary>
public class ButtonSplits
{
    public static string TopLine5 = "Topline With Odds 6:1";
    public static string Street3 = "Street With Odds 11:1";
    public static string Split12 = "Split With Odds 2:1";
    public static string Corner4 = "Corner With Odds 8:1";
    public static string Split2 = "Split With Odds 17:1";
    public static string Single1 = "Straight up With Odds 35:1";
    public static string Line6 = "Line With Odds 5:1";
    public static string Split18 = "Split With Odds 1:1";
}
