/*
 * Drives a single phone through social sign-in, the rewarded and image ads, and the store price.
 * Each test checks the shown text and stored prefs, and the harness log when a sign-in action
 * prints nothing to the screen. The ads are not ready at first and become ready after a wait.
 */
using Xunit;

// Facebook, ads and the store, through their stand-ins.
public class PluginTests
{
    [Fact]
    public void FacebookSignInShowsTheNameAndPictureAndComesBackByItself()
    {
        Play p = new Play(1);
        Assert.Contains("UIFBNotLoggedIn active", p.Run("1 click FBLogin\n1 show UIFBNotLoggedIn"));
        // The facebook command sets the account that sign-in returns. The screen then shows only
        // the first word of that name, and the name is also stored as the player name.
        string signedIn = p.Run("1 facebook Maria Lopez\n1 click FBLogin\n1 show UIFBName\n1 show profilePic\n1 show HUD_Image\n1 show UIFBNotLoggedIn\n1 prefs");
        Assert.Contains("Text UIFBName: Maria\n", signedIn);
        Assert.Contains("Image profilePic: picture of Maria Lopez\n", signedIn);
        Assert.Contains("Image HUD_Image: picture of Maria Lopez\n", signedIn);
        Assert.Contains("UIFBNotLoggedIn inactive", signedIn);
        Assert.Contains("PL_Name = Maria\n", signedIn);

        // Share, invite and challenge report through the log rather than the screen, so the lines
        // below read p.Log.
        Assert.Contains("1 opened https://www.facebook.com/", p.Run("1 click Share\n1 click InviteFriends\n1 click Challenge\n1 click OpenFBPage"));
        Assert.Contains("1| Share On FB : shared https://", p.Log);
        Assert.Contains("1| Invite Success: invited to https://", p.Log);
        Assert.Contains("1| request \"Come and play", p.Log);

        // After a restart, sign-in comes back without any click.
        Assert.Contains("Text UIFBName: Maria\n", p.Run("1 restart\n1 show UIFBName"));
    }

    [Fact]
    public void RewardedAdPaysOnceReadyAndImageAdShows()
    {
        Play p = new Play(1);
        // The rewarded ad refuses right after start and leaves the coins at 10000.
        string early = p.Run("1 click ShowIAPWindow_true\n1 click RewardedAd\n1 show messageText\n1 show PL_Money");
        Assert.Contains("Text messageText: The ad is not ready yet! Try later.\n", early);
        Assert.Contains("Text PL_Money: 10000\n", early);
        // After a one-second wait the ad is ready and pays 100 coins.
        string paid = p.Run("wait 1\n1 click RewardedAd\n1 show messageText\n1 show PL_Money");
        Assert.Contains("Text messageText: You just won 100 coins by watching ad!\n", paid);
        Assert.Contains("Text PL_Money: 10100\n", paid);
        Assert.Contains("Text PL_Money: 10200\n", p.Run("1 click playreward\n1 show PL_Money"));
        p.Run("1 click playonads");
        // imageAdsShown counts the image ads actually shown.
        Assert.Equal(1, (int)p.Find(1, "AdMob_Manager", "AdMob_Manager").imageAdsShown);
    }

    [Fact]
    public void ShopShowsTheStorePrice()
    {
        Play p = new Play(1);
        Assert.Contains("Text GetLocalPrice: Buy: $0.99\n", p.Run("1 click ShowIAPWindow_true\n1 show GetLocalPrice"));
    }
}
