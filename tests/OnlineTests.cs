/*
 * Drives real phone sessions through the Play harness with text scripts of clicks, typed input,
 * key presses and waits. Assertions read the lines that show and prefs commands print, and fields
 * fetched through Find. Each test builds its own Play, so no state passes between tests. Inside a
 * test, the waits give the phones' timed steps room to finish before the next show. Play.Match
 * starts most game tests from a two-phone match in which both bet 500 and phone 1 holds red as
 * master. Roll forces a die face by holding the matching number key while the roll button is
 * clicked.
 */
using Xunit;

// The lobby, matchmaking and the online match, on two phones, and the rules they rest on.
public class OnlineTests
{
    [Fact]
    public void LobbyShowsPlayersOnlineAndEscapeDisconnects()
    {
        Play p = new Play(2);
        // Right after Connect, the loading screen is still up. The next script finds it gone and
        // the lobby shown, without any wait between them.
        Assert.Contains("loadingScreen active", p.Run("1 click Connect\n1 show loadingScreen"));
        string lobby = p.Run("1 show loadingScreen\n1 show LobbyInterface\n1 show bettingUI\n1 show playerCountText");
        Assert.Contains("loadingScreen inactive", lobby);
        Assert.Contains("LobbyInterface active", lobby);
        Assert.Contains("bettingUI active", lobby);
        Assert.Contains("Text playerCountText: Players Online: 1\n", lobby);
        // Phone 1's count lags behind a new arrival. At 4.5 s after phone 2 connects it still
        // reads 1, and at 5.1 s (4.5 + 0.6) it reads 2.
        Assert.Contains("Players Online: 1\n", p.Run("2 click Connect\nwait 4.5\n1 show playerCountText"));
        Assert.Contains("Players Online: 2\n", p.Run("wait 0.6\n1 show playerCountText"));

        // In the lobby, Escape leaves at once. Phone 1's count drops back to 1 only after its own
        // 5 s lag.
        Assert.Contains("LobbyInterface inactive", p.Run("2 key Escape\n2 show LobbyInterface"));
        Assert.Contains("Players Online: 1\n", p.Run("wait 5\n1 show playerCountText"));
    }

    [Fact]
    public void RandomJoinCreatesARoomOrJoinsAVisibleOneOfItsSize()
    {
        Play p = new Play(3);
        // The names are typed before Connect because the room names asserted below are built from
        // them.
        p.Run("1 type name_IF Alice\n2 type name_IF Bob\n1 click Connect\n2 click Connect\nwait 0.2");
        // The status changes between scripts. It first reads that it is trying to join, then, with
        // no open 2P room to find, that it is creating one.
        Assert.Contains("Text connectionStatusText: Trying to join a 2P room.\n", p.Run("1 click Join2Players\n1 show connectionStatusText"));
        Assert.Contains("Text connectionStatusText: Trying to create a 2P room.\n", p.Run("1 show connectionStatusText"));
        string joined = p.Run("1 show connectionStatusText\n1 show colorChoosingInterface");
        // The created room is named after the creator's typed name plus its size. The colour
        // screen is not shown yet at this point.
        Assert.Contains("Text connectionStatusText: We joined room: Alice 2P Room\n", joined);
        Assert.Contains("colorChoosingInterface inactive", joined);
        // The phone that created the room becomes the master.
        Assert.True(p.Find(1, "Ludo_Player", "Network_Synchronization").isMaster);
        Assert.Contains("colorChoosingInterface active", p.Run("wait 1\n1 show colorChoosingInterface"));

        // A 4-player join does not take the 2-player room, a 2-player join does once it is shown again.
        p.Run("1 click redBTN\nwait 1.1");
        // Phone 2 asks for 4 players, finds no room of that size, and so creates one under its own
        // name.
        Assert.Contains("We joined room: Bob 4P Room", p.Run("2 click Join4Players\nwait 0.2\n2 show connectionStatusText"));
        // Phone 3 connects fresh and still needs its own short wait before the join will take.
        Assert.Contains("We joined room: Alice 2P Room", p.Run("3 click Connect\nwait 0.2\n3 click Join2Players\nwait 0.2\n3 show connectionStatusText"));
    }

    [Fact]
    public void PrivateRoomIsJoinedByItsCodeOnly()
    {
        Play p = new Play(2);
        // The room code shown is six capital letters followed by two digits.
        string code = p.Run("1 click PlayPrivateMatch\nwait 0.2\n1 click CreatePrivateMatch\n1 show privatePasswordText");
        Assert.Matches("Text privatePasswordText: [A-Z]{6}[0-9]{2}\n", code);
        // 26 is the length of the "Text privatePasswordText: " prefix, so the 8 characters taken
        // here are the code, given that this line opens the returned text.
        code = code.Substring(26, 8);
        // The room is created only after CreateMMAfterPass, so phone 2 reaches its join screen
        // with the room already there.
        p.Run("1 click CreateMMAfterPass\nwait 0.2\n2 click PlayPrivateMatch\nwait 0.2\n2 click JoinPrivateMatch");
        // A well-formed but wrong code keeps phone 2 out of the game.
        Assert.Contains("mainGameInterface inactive", p.Run("2 type passInput ABCDEF12\n2 click JoinMMAfterPass\nwait 0.2\n2 show mainGameInterface"));
        // With the right code, the room phone 2 joins is named by the code itself.
        string joined = p.Run("2 type passInput " + code + "\n2 click JoinMMAfterPass\nwait 0.2\n2 show connectionStatusText\n2 show mainGameInterface");
        Assert.Contains("We joined room: " + code, joined);
        Assert.Contains("mainGameInterface active", joined);
    }

    [Fact]
    public void ColoursTakenAreBarredAndTheGameStartsWhenAllHaveOne()
    {
        Play p = new Play(2);
        // Phone 1 creates the room and takes red before phone 2 joins, so red is already taken
        // when phone 2 reaches the colour screen.
        p.Run("1 type name_IF Alice\n2 type name_IF Bob\n1 click Connect\n2 click Connect\nwait 0.2\n1 click Join2Players\nwait 1.2\n1 click redBTN\nwait 1.1\n2 click Join2Players\nwait 1.1");
        // Phone 2 sees red barred but blue open, and sees red's owner and pieces. Meanwhile phone
        // 1 sits on the waiting screen.
        string choose = p.Run("2 show redBTN\n2 show blueBTN\n1 show waitingScr\n2 show redName\n2 show RedPieces");
        Assert.Contains("Button redBTN (not interactable)", choose);
        Assert.Contains("Button blueBTN\n", choose);
        Assert.Contains("waitingScr active", choose);
        Assert.Contains("Text redName: Alice", choose);
        Assert.Contains("RedPieces active", choose);
        // One chosen colour in a two-player room is not enough to start.
        Assert.False((bool)p.Find(1, "Turn_Manager", "Turn_Manager").gameStarted);

        // Once both colours are held, the game starts on both phones. Colours nobody holds, here
        // green, keep their pieces hidden.
        string started = p.Run("2 click blueBTN\nwait 2.5\n1 show waitingScr\n1 show blueName\n1 show BluePieces\n2 show GreenPieces");
        Assert.Contains("waitingScr inactive", started);
        Assert.Contains("Text blueName: Bob", started);
        Assert.Contains("BluePieces active", started);
        Assert.Contains("GreenPieces inactive", started);
        Assert.True(p.Find(1, "Turn_Manager", "Turn_Manager").gameStarted);
        Assert.True(p.Find(2, "Turn_Manager", "Turn_Manager").gameStarted);
        // The arena number comes from the master's synchronised value, and phone 2 must show that
        // same arena.
        int arena = p.Find(1, "Ludo_Player", "Network_Synchronization").syncArena;
        Assert.Contains("Arena_" + arena + " active", p.Run("2 show Arena_" + arena));
    }

    [Fact]
    public void TurnsPassWithTheRollButtonOnlyOnThePhoneOnTurn()
    {
        Play p = Play.Match();
        // Red moves first, and only the phone holding red gets a roll button it can press.
        string start = p.Run("1 show announcementText\n1 show rollDiceBTN\n2 show rollDiceBTN");
        Assert.Contains("Text announcementText: Waiting for Red to roll dice.\n", start);
        Assert.Contains("Button rollDiceBTN\n", start);
        Assert.Contains("Button rollDiceBTN (not interactable)", start);

        p.Roll(1, 6);
        // The forced six shows on the other phone's die too.
        Assert.Contains("Image diceImage: dice_6", p.Run("2 show diceImage"));
        // A six brings the piece out of its base onto square 0. The move is checked both on the
        // owner and as seen from phone 2.
        p.Run("1 tap RedPieces/Piece_1\nwait 4");
        Assert.Equal(0, (int)p.Find(1, "RedPieces/Piece_1", "piece_Script").myWorldPos);
        Assert.Contains("RedPieces/Piece_1 active at (-0.5", p.Run("2 show RedPieces/Piece_1"));
        // After a six, red keeps the turn.
        Assert.Contains("Waiting for Red to roll dice.", p.Run("1 show announcementText"));

        // A 3 from square 0 reaches square 3. With no six and no cut, the turn then passes on.
        p.Roll(1, 3);
        p.Run("1 tap RedPieces/Piece_1\nwait 4");
        Assert.Contains("RedPieces/Piece_1 active at (2.4", p.Run("2 show RedPieces/Piece_1"));
        string passed = p.Run("1 show announcementText\n2 show announcementText\n2 show rollDiceBTN");
        Assert.Contains("Waiting for Blue to roll dice.", passed);
        // Both phones announce blue, and phone 2's roll button now works.
        Assert.Contains("Text announcementText: Waiting for Blue to roll dice.\n", passed);
        Assert.Contains("Button rollDiceBTN\n", passed);
    }

    [Fact]
    public void CutSendsThePieceHomeAndGivesAnotherRoll()
    {
        Play p = Play.Match();
        // Squares count along each colour's own path. The test relies on red's square 15 (12 + 3)
        // being the same board cell as blue's square 2.
        p.Place(1, "RedPieces/Piece_1", 12);
        p.Place(2, "BluePieces/Piece_1", 2);
        p.Run("wait 0.2");
        p.Roll(1, 3);
        p.Run("1 tap RedPieces/Piece_1\nwait 5");
        // The cut piece goes back to -1, its base, on the phone that owns it.
        Assert.Equal(-1, (int)p.Find(2, "BluePieces/Piece_1", "piece_Script").myWorldPos);
        Assert.Contains("BluePieces/Piece_1 active at (10.50, 0.00, -10.50)", p.Run("1 show BluePieces/Piece_1"));
        // Cutting a piece gives red another roll instead of passing the turn.
        Assert.Contains("Waiting for Red to roll dice.", p.Run("1 show announcementText"));
        Assert.Contains("Button rollDiceBTN\n", p.Run("1 show rollDiceBTN"));
    }

    [Fact]
    public void NothingIsCutOnASafeSquare()
    {
        Play p = Play.Match();
        // Red's 10 + 3 lands on the cell of blue's square 0, the start square, where no piece is
        // cut, so the turn passes to blue.
        p.Place(1, "RedPieces/Piece_1", 10);
        p.Place(2, "BluePieces/Piece_1", 0);
        p.Run("wait 0.2");
        p.Roll(1, 3);
        p.Run("1 tap RedPieces/Piece_1\nwait 5");
        Assert.Equal(0, (int)p.Find(2, "BluePieces/Piece_1", "piece_Script").myWorldPos);
        Assert.Contains("Waiting for Blue to roll dice.", p.Run("2 show announcementText"));
    }

    [Fact]
    public void AllPiecesHomeWinsAndPaysOutOnce()
    {
        Play p = Play.Match();
        // Three pieces sit on square 56 and the fourth on 50, so a six brings the last one to 56
        // and ends the game.
        p.Place(1, "RedPieces/Piece_1", 56);
        p.Place(1, "RedPieces/Piece_2", 56);
        p.Place(1, "RedPieces/Piece_3", 56);
        p.Place(1, "RedPieces/Piece_4", 50);
        p.Roll(1, 6);
        string won = p.Run("1 tap RedPieces/Piece_4\nwait 4\n1 show Text_Greeting\n1 show Text_Wins\n1 prefs\n2 show Text_Greeting\n2 show Text_Losses\n2 prefs");
        Assert.Contains("Text Text_Greeting: Congratulations!", won);
        Assert.Contains("Text Text_Wins: 1\n", won);
        // From 10000 coins and a 500 bet, the winner ends at 10500 and the loser at 9500.
        Assert.Contains("PL_Money = 10500\n", won);
        Assert.Contains("PL_Wins = 1\n", won);
        Assert.Contains("Text Text_Greeting: Sorry!", won);
        Assert.Contains("Text Text_Losses: 1\n", won);
        Assert.Contains("PL_Loss = 1\nPL_Money = 9500\n", won);

        // The winner leaving afterwards turns no loss into a win.
        string menu = p.Run("1 click MainMenuForOurPlayer\nwait 2\n2 show Text_Greeting\n2 prefs\n1 show mainGameInterface\n1 show LobbyInterface");
        Assert.Contains("Text Text_Greeting: Sorry!", menu);
        Assert.Contains("PL_Loss = 1\nPL_Money = 9500\n", menu);
        Assert.Contains("mainGameInterface inactive", menu);
        Assert.Contains("LobbyInterface inactive", menu);
        // Find returns null once the winner's player object is gone from phone 1.
        Assert.Null((object)p.Find(1, "Ludo_Player"));
        // The loser's replay goes back to the lobby rather than to the game screen.
        string replay = p.Run("2 click ReplayForOurPlayer\nwait 0.2\n2 show LobbyInterface\n2 show mainGameInterface");
        Assert.Contains("LobbyInterface active", replay);
        Assert.Contains("mainGameInterface inactive", replay);
    }

    [Fact]
    public void QuittingMidGameCountsALossAndTheOtherWins()
    {
        Play p = Play.Match();
        // Escape during a match opens a quit prompt instead of leaving straight away as it does in
        // the lobby.
        Assert.Contains("onlineQuittingScreen active", p.Run("2 key Escape\n2 show onlineQuittingScreen"));
        Assert.Contains("onlineQuittingScreen inactive", p.Run("2 click CancelOnlineQuit\n2 show onlineQuittingScreen"));
        // Quitting through MakeOurPlayerLose records a loss for the quitter and a win with the bet
        // paid to the phone left in the game.
        string left = p.Run("2 key Escape\n2 click MakeOurPlayerLose\nwait 1\n2 prefs\n2 show mainGameInterface\n1 show Text_Greeting\n1 prefs");
        Assert.Contains("PL_Loss = 1\n", left);
        Assert.Contains("mainGameInterface inactive", left);
        Assert.Contains("Text Text_Greeting: Congratulations!", left);
        Assert.Contains("PL_Money = 10500\nPL_Name = Alice\n", left);
        Assert.Contains("PL_Wins = 1\n", left);
    }

    [Fact]
    public void OnlyPiecesThatStayOnThePathMayMove()
    {
        Play p = Play.Match();
        p.Place(1, "RedPieces/Piece_2", 52);
        // With a 5, piece 2 (52 + 5 = 57) would run past the end at 56, and piece 4 is already
        // there. Piece 1 is still in base without a six, so piece 3 (51 + 5 = 56) is the only
        // piece that can move.
        p.Place(1, "RedPieces/Piece_3", 51);
        p.Place(1, "RedPieces/Piece_4", 56);
        p.Roll(1, 5);
        dynamic ts = p.Find(1, "Ludo_Player", "Turn_Synchronization");
        Assert.Equal("singleOption", ts.options.ToString());
        Assert.Equal("Piece_3", (string)ts.lastMovable.name);
        // Pieces that cannot move are left on layer 2.
        Assert.Equal(2, (int)p.Find(1, "RedPieces/Piece_1").layer);
        Assert.Equal(2, (int)p.Find(1, "RedPieces/Piece_2").layer);
        // While red is on turn, phone 2's roll button is refused.
        Assert.Contains("refused", p.Run("2 click rollDiceBTN"));
    }

    [Fact]
    public void TurnGoesToTheNextColourInPlayAndWraps()
    {
        Play p = Play.Match("green");
        // A 2 with every piece in base moves nothing, so the turn passes on. It skips the unused
        // colours and lands on green.
        p.Roll(1, 2);
        Assert.Contains("Waiting for Green to roll dice.", p.Run("wait 1\n1 show announcementText\n2 show announcementText"));
        // From green, the next colour in play wraps back round to red.
        p.Roll(2, 2);
        Assert.Contains("Text announcementText: Waiting for Red to roll dice.\n", p.Run("wait 1\n1 show announcementText"));
    }

    [Fact]
    public void TurnPassesOnWhenThePlayerOnTurnLeaves()
    {
        Play p = new Play(4);
        string[] colours = { "blue", "yellow", "red", "green" };
        for (int n = 1; n <= 4; n++)
        {
            // Each phone continues, connects, bets 100, joins the same 4-player room and takes its
            // own colour, one after another.
            p.Run(n + " click continue_BTN\n" + n + " click Connect\nwait 0.2\n" + n + " click SelectBettingAmt_100\n" + n + " click Join4Players\nwait 1.2\n" + n + " click " + colours[n - 1] + "BTN\nwait 1.5");
        }
        // Red holds the first turn even though phone 3 joined third.
        Assert.Contains("Waiting for Red to roll dice.", p.Run("wait 1.5\n3 show announcementText"));
        // When the player on turn quits, the turn moves on to the next colour in play, blue on
        // phone 1.
        p.Run("3 key Escape\n3 click MakeOurPlayerLose\nwait 3");
        Assert.Contains("Text announcementText: Waiting for Blue to roll dice.\n", p.Run("1 show announcementText"));
        Assert.DoesNotContain("refused", p.Run("1 click rollDiceBTN"));
        // The green phone stays refused because the turn went to blue.
        Assert.Contains("refused", p.Run("4 click rollDiceBTN"));
    }
}
