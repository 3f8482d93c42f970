/*
 * Drives the login window through its drawn GUI as a user would: clicking drawn text, typing into
 * text fields and waiting between steps. It then checks the account state left in
 * DatabaseDeprecated, WebDatabase and PlayerPrefs. AccountTest holds the shared steps, and they
 * build on each other. NamePassFields gets past the Facebook prompt and fills both fields; SignUp
 * and LogIn add their buttons on top of it. CloudProfile signs up, sets flags while logged in,
 * then logs out, so a later login loads that profile from the server. Every helper expects the
 * login or main menu window to be on screen, so each test first calls StartGame.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The login window's steps, as a user takes them, for the account, Facebook and friends tests.
/// </summary>
public abstract class AccountTest : UserTest
{
    /// <summary>Types into the text field drawn after the label.</summary>
    protected static void Fill(string label, string text)
    {
        // The label is searched from the end of the drawn list, so the last matching label wins.
        // The field taken is the first TextField drawn after it. For example, with "Name:" at
        // index 4 and TextFields at 5 and 8, the field at 5 is clicked.
        GUIDrawn[] drawn = GUI.Drawn.ToArray();
        int i = System.Array.FindLastIndex(drawn, d => d.Text == label);
        Assert.True(i >= 0, "no label \"" + label + "\":\n" + GUI.Describe());
        // First throws when no TextField follows the label, which fails the test. The field is
        // clicked before Engine.Type, so the typing goes in after that click.
        ClickCentre(drawn.Skip(i + 1).First(d => d.Kind == "TextField"));
        Engine.Type(text);
    }

    protected static void NamePassFields(string name, string pass)
    {
        // The name and password form can sit behind the Facebook prompt. The opt-out is clicked
        // only when it is drawn, so the helper works from either window.
        if (IsDrawn("I do not want to use Facebook Login!"))
        {
            Click("I do not want to use Facebook Login!");
        }
        Fill("Name:", name);
        Fill("Password:", pass);
    }

    protected static void SignUp(string name, string pass)
    {
        NamePassFields(name, pass);
        Click("Sign up");
        // Sign up opens a second step with "Create account". The waits give that window and the
        // server's answer time to arrive before the next click.
        Engine.Wait(0.2f);
        Click("Create account");
        Engine.Wait(0.5f);
    }

    protected static void LogIn(string name, string pass)
    {
        NamePassFields(name, pass);
        // The button's text holds a line break, and Click matches the whole text, so the break is
        // part of the string.
        Click("name&pass\nLOGIN");
        Engine.Wait(0.5f);
    }

    protected static void LogOut()
    {
        Click("Log out");
        Engine.Wait(0.5f);
    }

    protected static float Money
    {
        // Reads MONEY from whichever profile DatabaseDeprecated is serving, cloud or local, and
        // gives 0 when it is unset.
        get { return DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.MONEY, 0f); }
    }

    /// <summary>A profile of the cloud with these flags set, made by signing up and playing: the user is logged out again.</summary>
    protected static void CloudProfile(string name, string pass, params DatabaseDeprecated.Variable[] flags)
    {
        SignUp(name, pass);
        foreach (DatabaseDeprecated.Variable flag in flags)
        {
            // Sign-up leaves the user logged in, so these flags are written to the cloud profile.
            // The wait before LogOut gives them time to be saved.
            DatabaseDeprecated.Instance.SetBool(flag, true);
        }
        Engine.Wait(0.2f);
        LogOut();
    }
}

public class AccountTests : AccountTest
{
    [Fact]
    public void LogInWithNameAndPasswordLoadsTheCloudProfileAndSavesOnlyTheCheckedFields()
    {
        StartGame();
        SignUp("ann", "pw1");
        PlayerInventory.AddMoney(250);
        Engine.Wait(0.2f);
        LogOut();
        // The stored password is cleared, so the PlayerPrefs check at the end reflects only this
        // login's choice.
        DatabaseDeprecated.Instance.SetString(DatabaseDeprecated.Variable.ACCOUNT_PASS, string.Empty);

        NamePassFields("ann", "pw1");
        // The checkbox is drawn as checked, so this click clears it. The name is still stored, but
        // the password key must be absent from PlayerPrefs.
        Click("[x] save password");
        Click("name&pass\nLOGIN");
        Engine.Wait(0.5f);

        Assert.True(IsDrawn("Main Menu"), GUI.Describe());
        Assert.True(IsDrawn("Log out"));
        Assert.False(DatabaseDeprecated.IsLocalProfile);
        Assert.Equal(250f, Money);
        Assert.Equal("ann", DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.ACCOUNT_NAME, null));
        Assert.False(PlayerPrefs.HasKey(((int)DatabaseDeprecated.Variable.ACCOUNT_PASS).ToString()));
    }

    [Fact]
    public void ACloudSaveFromADeviceWithADecimalCommaLoadsTheSameValues()
    {
        // The culture is restored in finally, so a failing assert does not leave later tests
        // running under de-DE.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            StartGame();
            SignUp("ann", "pw1");
            // Under de-DE, a culture-sensitive float format writes 0,2. Read back under en-US, the
            // value must still be 0.2f, not 2 or 0.
            DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.SKILL_POINTS, 0.2f);
            Engine.Wait(0.2f);
            LogOut();

            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            LogIn("ann", "pw1");
            Assert.Equal(0.2f, DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.SKILL_POINTS, 0f));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void StoredNameAndPasswordLogInAutomatically()
    {
        // an account and the fields saved by an earlier run
        WebDatabase.CreateAccount(UtilityWorkerBehaviour.GetWorker(), "ann", "pw1", "undefined", delegate(string answer) { Assert.Equal("OK", answer); });
        // The account is made straight on the server before launch. The wait lets the callback run
        // its assert. The fields are stored before StartGame, so the launch finds them and reaches
        // Main Menu with no click.
        Engine.Wait(0.1f);
        DatabaseDeprecated.Instance.SetString(DatabaseDeprecated.Variable.ACCOUNT_NAME, "ann");
        DatabaseDeprecated.Instance.SetString(DatabaseDeprecated.Variable.ACCOUNT_PASS, "pw1");

        StartGame();

        Assert.True(IsDrawn("Main Menu"), GUI.Describe());
        Assert.Equal("ann", WebDatabase.CachedName);
    }

    [Fact]
    public void WrongPasswordAndEmptyFieldsAreRefused()
    {
        StartGame();
        SignUp("ann", "pw1");
        LogOut();

        LogIn("ann", "wrong");
        // Each refusal is its own popup, so "Ok" must close the first one before the empty-field
        // attempt. The refusals leave the local profile in use.
        Assert.True(IsDrawn("Error\n\ngiven name and password\ndo not match!"), GUI.Describe());
        Click("Ok");
        LogIn("", "");
        Assert.True(IsDrawn("Empty name or password\n\nPlease enter\nname and password!"));
        Assert.True(DatabaseDeprecated.IsLocalProfile);
    }

    [Fact]
    public void SignUpCreatesTheAccountAndLogsIn()
    {
        StartGame();
        NamePassFields("bob", "secret");
        Click("Sign up");
        Engine.Wait(0.2f);
        // The e-mail field is optional. A valid address still goes through to account creation and
        // login.
        Fill("e-mail (optional)", "bob@mail.example");
        Click("Create account");
        Engine.Wait(0.5f);

        Assert.True(IsDrawn("Main Menu"), GUI.Describe());
        Assert.True(WebDatabase.IsNamePassLogin);
        Assert.Equal("bob", WebDatabase.CachedName);
        Assert.True(DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.IS_SIGN_UP_VISITED));
    }

    [Fact]
    public void SignUpRefusesABadEmailAndATakenName()
    {
        StartGame();
        NamePassFields("bob", "secret");
        Click("Sign up");
        Engine.Wait(0.2f);
        Fill("e-mail (optional)", "no-address");
        Click("Create account");
        // The bad address is refused without a wait, so the check happens before anything is sent.
        // The same name is then registered, and registering it again is refused as soon as "Sign
        // up" is clicked.
        Assert.True(IsDrawn("Error\n\nPlease enter\na valid e-mail address!"), GUI.Describe());
        Click("Ok");
        Click("Sign up");
        Engine.Wait(0.2f);
        Click("Create account");
        Engine.Wait(0.5f);
        LogOut();

        NamePassFields("bob", "other");
        Click("Sign up");
        Engine.Wait(0.2f);
        Assert.True(IsDrawn("Sorry,\n'bob'\nis already registered,\nplease try another name..."), GUI.Describe());
    }

    [Fact]
    public void PlayOfflineThenLogInAgain()
    {
        StartGame();
        Click("I do not want to use Facebook Login!");
        Click("Play offline");
        // Playing offline needs a confirmation. "Log in" from the offline menu brings back the
        // login window, with no cached name.
        Click("Yes play offline");
        Engine.Wait(0.2f);
        Assert.True(IsDrawn("Main Menu"), GUI.Describe());
        Assert.True(DatabaseDeprecated.IsLocalProfile);

        Click("Log in");
        Engine.Wait(0.2f);
        Assert.True(IsDrawn("I do not want to use Facebook Login!"), GUI.Describe());
        Assert.Null(WebDatabase.CachedName);
    }

    [Fact]
    public void BackFromPlayOfflineLeavesTheLogInWorking()
    {
        WebDatabase.CreateAccount(UtilityWorkerBehaviour.GetWorker(), "ann", "pw1", "undefined", delegate(string answer) { Assert.Equal("OK", answer); });
        Engine.Wait(0.1f);
        StartGame();
        Click("I do not want to use Facebook Login!");
        Click("Play offline");
        // Going back from the offline confirmation must leave the name and password form working.
        Click("Back");

        LogIn("ann", "pw1");
        Assert.True(IsDrawn("Log out"), GUI.Describe());
    }

    [Fact]
    public void ProgressIsSavedInTheCloudAndRetriedWhileTheServerIsDown()
    {
        StartGame();
        SignUp("ann", "pw1");
        PlayerInventory.AddMoney(100);
        Engine.Wait(0.2f);

        // The 100 is saved before the server stops, so only the 20 fails to reach it and the
        // out-of-sync mark appears.
        m_server.Stop();
        PlayerInventory.AddMoney(20);
        Engine.Wait(0.2f);
        Assert.True(IsDrawnContaining("Could not save game progress!"), GUI.Describe());
        Assert.True(IsDrawn("out of\nsync"));
        // The last drawn button with empty text opens the sync details, which count one packet
        // waiting.
        ClickCentre(GUI.Drawn.Last(d => d.Kind == "Button" && d.Text == string.Empty));
        Assert.True(IsDrawnContaining("failed attempts\n1 packets to send"), GUI.Describe());

        // StartServer replaces m_server. The 12 s wait leaves room for a retry, and the later
        // login shows 100 + 20 = 120 as the cloud's money.
        StartServer();
        Engine.Wait(12f);
        Assert.False(IsDrawn("out of\nsync"), GUI.Describe());

        LogOut();
        LogIn("ann", "pw1");
        Assert.Equal(120f, Money);
    }
}
