/*
 * Drives the game's menus through a Play host: each Run call takes newline-separated commands,
 * most prefixed with an instance number (click, type, pick, toggle, key, touch, show, prefs,
 * restart), plus wait to let time pass, and returns the printed lines that the assertions search.
 * Find hands back live GameObjects or scripts as dynamic so tests can read and set script fields,
 * and Log gathers the instances' log lines. Object state carries over between Run calls on the
 * same Play, and saved values survive restart, which several tests use to stage a later session.
 */
using System;
using Xunit;

// The main menu, the offline menu and the saved values, on one phone.
public class MenuTests
{
    [Fact]
    public void FirstRunMakesAGuestAndALaterStartKeepsTheProfile()
    {
        Play p = new Play(1);
        // With no name, show prints the whole screen; prefs prints saved values as key = value
        // lines, and the Matches and Contains calls on them rely on adjacent keys coming out in
        // that order.
        string screen = p.Run("1 show\n1 prefs");
        Assert.Matches("InputField name_IF: Guest Player [0-9]+\n", screen);
        Assert.Contains("Button continue_BTN\n", screen);
        Assert.Contains("Button HideDailyBonusWindow\n", screen);
        Assert.Contains("Text countryName: World\n", screen);
        Assert.Contains("Image HUD_Image: avatar_0\n", screen);
        // A first run starts with 10000 coins and a numbered guest name.
        Assert.Matches("PL_Money = 10000\nPL_Name = Guest Player [0-9]+\n", screen);

        // prefs with a key and a value writes a saved value; with PL_Prof 1 the profile window
        // stays shut after restart and the saved 700 coins are shown.
        string later = p.Run("1 prefs PL_Prof 1\n1 prefs PL_Money 700\n1 restart\n1 show profileSettingInterface\n1 show PL_Money");
        Assert.Contains("profileSettingInterface inactive", later);
        Assert.Contains("Text PL_Money: 700\n", later);
    }

    [Fact]
    public void ProfileSavesNameAvatarAndCountry()
    {
        Play p = new Play(1);
        // An empty name leaves continue_BTN not interactable, and the host refuses the click
        // instead of firing onClick.
        Assert.Contains("refused: continue_BTN is not interactable", p.Run("1 type name_IF\n1 click continue_BTN"));
        // Clicking continue_BTN saves avatar index 2, country index 3 (shown as Bangladesh) and
        // the name, and sets PL_Prof to 1.
        string shown = p.Run("1 type name_IF Alice\n1 click SelectAvatar_2\n1 pick countryDropDown 3\n1 show playerProfile\n1 show countryName\n1 click continue_BTN\n1 show profileSettingInterface\n1 prefs");
        Assert.Contains("Image playerProfile: avatar_2\n", shown);
        Assert.Contains("Text countryName: Bangladesh\n", shown);
        Assert.Contains("profileSettingInterface inactive", shown);
        Assert.Contains("PL_Avatar = 2\nPL_Country = 3\n", shown);
        Assert.Contains("PL_Name = Alice\nPL_Prof = 1\n", shown);
        // The saved country index is shown again after a restart.
        Assert.Contains("Text countryName: Bangladesh\n", p.Run("1 restart\n1 show countryName"));
    }

    [Fact]
    public void DailyBonusComesOnceADay()
    {
        Play p = new Play(1);
        // Collecting the first daily bonus adds 600: 10000 + 600 = 10600.
        Assert.Contains("Text PL_Money: 10600\n", p.Run("1 click HideDailyBonusWindow\n1 show PL_Money"));
        // A restart on the same day keeps the bonus window shut.
        Assert.Contains("dailyBonusUI inactive", p.Run("1 restart\n1 show dailyBonusUI"));

        // A PlayDate two days back, written with Convert.ToString in the current culture, brings
        // the bonus back, and the stored value no longer equals it afterwards.
        string old = Convert.ToString(DateTime.Now.AddDays(-2));
        string again = p.Run("1 prefs PlayDate " + old + "\n1 restart\n1 show dailyBonusUI\n1 prefs");
        Assert.Contains("dailyBonusUI active", again);
        Assert.DoesNotContain("PlayDate = " + old, again);
    }

    [Fact]
    public void SpinnerRewardsItsSectorThenCoolsDown()
    {
        Play p = new Play(1);
        p.Run("1 click ShowSpinnerInterface_true\n1 click RotateSpinner\nwait 0.5");
        dynamic mm = p.Find(1, "Main_Menu_Manager", "Main_Menu_Manager");
        // Half a second into the spin the wheel has already turned.
        Assert.True(mm.spinnerRotator.localEulerAngles.z > 0);
        p.Run("wait 60");
        // After a minute the wheel has stopped and spinReward holds the prize.
        int reward = mm.spinReward;
        float angle = mm.spinnerRotator.localEulerAngles.z;
        // The wheel must rest on one of these sector angles.
        Assert.Contains(angle, new float[] { 1, 24, 47, 69, 83, 115, 137, 159, 182, 204, 226, 249, 273, 294, 317, 339 });
        Assert.Contains("Text Reward Text: Congratulations! You have won " + reward + " coins. Come back after an hour!", p.Run("1 show Reward Text"));
        // Collecting adds the reward to the starting 10000, and two seconds later the countdown
        // reads 59 minutes and 50 to 59 seconds.
        string after = p.Run("1 click CollectReward\nwait 2\n1 show PL_Money\n1 show spinnerUnavailableTime");
        Assert.Contains("Text PL_Money: " + (10000 + reward) + "\n", after);
        Assert.Matches("Text spinnerUnavailableTime: 59 : 5[0-9]\n", after);

        // Once the hour is out, the wheel spins and rewards again in the same session.
        after = p.Run("wait 3600\n1 show spinnerUnavailableUI\n1 click RotateSpinner\nwait 60\n1 show Reward Text");
        Assert.Contains("spinnerUnavailableUI inactive", after);
        Assert.Contains("Reward Text active", after);

        // After a restart the cooldown is read back from saved values, so the wheel stays
        // unavailable.
        Assert.Contains("spinnerUnavailableUI active", p.Run("1 restart\n1 click ShowSpinnerInterface_true\n1 show spinnerUnavailableUI"));

        // A spin in the last minute of the hour before still cools down for the rest of the hour.
        DateTime now = DateTime.Now;
        // spun lies in the minute before the current hour: at 10:20 it is 09:59, and the test
        // expects 58 - 20 = 38 minutes left, while from minute 58 on it expects no cooldown at
        // all.
        DateTime spun = now.AddMinutes(-now.Minute - 1);
        string restored = p.Run("1 prefs SP_Day " + spun.Day + "\n1 prefs SP_Hour " + spun.Hour + "\n1 prefs SP_Min " + spun.Minute + "\n1 prefs SP_Sec " + spun.Second
            + "\n1 restart\n1 click ShowSpinnerInterface_true\n1 show spinnerUnavailableUI\n1 show spinnerUnavailableTime");
        Assert.Contains("spinnerUnavailableUI " + (now.Minute < 58 ? "active" : "inactive"), restored);
        if (now.Minute < 58) Assert.Contains("Text spinnerUnavailableTime: " + (58 - now.Minute) + " : ", restored);
    }

    [Fact]
    public void BetIsTakenOnlyWhenTheCoinsCoverIt()
    {
        Play p = new Play(1);
        // A 50000 bet exceeds the 10000 coins, so nothing is taken and the betting window stays
        // open; a 500 bet leaves 9500 and closes it.
        p.Run("1 click Connect\nwait 0.2\n1 click SelectBettingAmt_50000");
        Assert.Contains("Text PL_Money: 10000\n", p.Run("1 show PL_Money"));
        Assert.Contains("bettingUI active", p.Run("1 show bettingUI"));
        string bet = p.Run("1 click SelectBettingAmt_500\n1 show PL_Money\n1 show bettingUI");
        Assert.Contains("Text PL_Money: 9500\n", bet);
        Assert.Contains("bettingUI inactive", bet);
        Assert.Equal(500, (int)p.Find(1, "Game_Manager", "Game_Manager").bettingAmt);
    }

    [Fact]
    public void SettingsAndScreensOpenAndShut()
    {
        Play p = new Play(1);
        // Each click flips sound or music, swapping the button image and switching off the
        // matching object.
        string sound = p.Run("1 click ShowOptions_true\n1 click soundButton\n1 click musicButton\n1 show soundButton\n1 show musicButton\n1 show offsound\n1 show music");
        Assert.Contains("Image soundButton: sound_off", sound);
        Assert.Contains("Image musicButton: music_off", sound);
        Assert.Contains("offsound inactive", sound);
        Assert.Contains("music inactive", sound);
        Assert.Contains("Image soundButton: sound_on", p.Run("1 click soundButton\n1 show soundButton"));
        Assert.Contains("optionsScreen inactive", p.Run("1 click ShowOptions_false\n1 show optionsScreen"));
        Assert.Contains("rulesScreen active", p.Run("1 click ShowRules_true\n1 show rulesScreen"));
        Assert.Contains("rulesScreen inactive", p.Run("1 click ShowRules_false\n1 show rulesScreen"));
        Assert.Contains("IAP_UI active", p.Run("1 click ShowIAPWindow_true\n1 show IAP_UI"));
        Assert.Contains("IAP_UI inactive", p.Run("1 click ShowIAPWindow_false\n1 show IAP_UI"));
        Assert.Contains("localMultiplayerInterface active", p.Run("1 click StartLocalMP\n1 show localMultiplayerInterface"));
        Assert.Contains("localMultiplayerInterface inactive", p.Run("1 key Escape\n1 show localMultiplayerInterface"));
        Assert.Contains("computerInterface active", p.Run("1 click StartComputer\n1 show computerInterface"));
        Assert.Contains("computerInterface inactive", p.Run("1 key Escape\n1 show computerInterface"));
        // Escape with no sub-screen open quits the instance, and a later command on it reports
        // that it is not running.
        Assert.Contains("1 quit\n", p.Run("1 key Escape"));
        Assert.Contains("1 is not running", p.Run("1 show"));
    }

    [Fact]
    public void OfflineMenuSetsPlayersOnTheKeptManagerAndLoadsSceneOne()
    {
        Play p = new Play(2);
        // Instance 2 quits through the local multiplayer Exit button.
        Assert.Contains("2 quit\n", p.Run("2 click StartLocalMP\n2 click Exit"));
        // The kept offline manager starts at arena 0 even with last_Arena saved as 2.
        p.Run("1 prefs last_Arena 2\n1 restart");
        dynamic offline = p.Find(1, "Game_Manageroffline", "Game_Manageroffline");
        Assert.Equal(0, (int)offline.arenaIndex);

        string setup = p.Run("1 click StartLocalMP\n1 click NewGame\n1 show localSetupScreen\n1 click BackToMainScreen\n1 show localSetupScreen");
        Assert.Contains("localSetupScreen active", setup);
        Assert.Contains("localSetupScreen inactive", setup);
        // Switching hgToggle off logs the low quality level, and ToggleSound clears isSoundOn.
        p.Run("1 toggle hgToggle off\n1 click ToggleSound");
        Assert.Contains("Quality Settings Changed to Low 0", p.Log);
        Assert.False((bool)offline.isSoundOn);
        // Local3P loads scene 1, and the manager found after the load reports 3 players.
        Assert.Contains("1 loaded scene 1\n", p.Run("1 click NewGame\n1 click Local3P"));
        Assert.Equal(3, (int)p.Find(1, "Game_Manageroffline", "Game_Manageroffline").GetPlayers());

        // A second copy of the kept manager destroys itself.
        dynamic go = p.Find(1, "Game_Manageroffline");
        // The copy is built by reflection from the found object's runtime type, since the test
        // holds it only as dynamic; AddComponent is generic, so it is closed over the manager's
        // type with MakeGenericMethod.
        dynamic copy = Activator.CreateInstance(go.GetType(), "Game_Manageroffline");
        copy.GetType().GetMethod("AddComponent").MakeGenericMethod(offline.GetType()).Invoke(copy, null);
        p.Run("wait 0.1");
        // After the short wait the copy has destroyed itself; the dynamic == binds to Object's
        // operator, so a destroyed object equals null, while the first manager still exists.
        Assert.True(copy == null);
        Assert.True(offline.gameObject != null);
    }

    [Fact]
    public void SavedValuesOnoffAndPow()
    {
        Play p = new Play(1);
        Assert.Contains("Text PL_Wins: 3\n", p.Run("1 prefs PL_Wins 3\n1 show PL_Wins"));
        Assert.Contains("Text PL_Loss: 2\n", p.Run("1 prefs PL_Loss 2\n1 show PL_Loss"));
        // A touch at (175, 35) switches object a off, and a second touch switches it back on.
        Assert.Contains("a inactive", p.Run("1 touch 175 35\n1 show a"));
        Assert.Contains("a active", p.Run("1 touch 175 35\n1 show a"));

        dynamic pow = p.Find(1, "Pow");
        // Pow's pitch is read back wrapped into 0 to 360, so a near-vertical angle shows as 270 to
        // 280 rather than a negative value.
        Assert.InRange((float)pow.transform.localEulerAngles.x, 270f, 280f);
        // Pow is gone three seconds later.
        Assert.Contains("no object Pow", p.Run("wait 3\n1 show Pow"));

        // Clearing btnTexture makes onoff log an error, which appears in the log with the instance
        // number as prefix.
        p.Find(1, "onoff", "onoff").btnTexture = null;
        p.Run("wait 0.1");
        Assert.Contains("1| Please assign a texture on the inspector", p.Log);
    }
}
