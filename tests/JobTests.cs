/*
 * Tests that drive the program through the same typed commands a player would use, then inspect
 * the scene objects and the printed text. Run sends lines to Program.Do and captures what they
 * print. The helpers build on each other: PassPlay builds the menu commands for a pass-and-play
 * game, ToTable steps through the private views, Cut confirms a turn and clicks a chosen card, and
 * PlayToTheEnd repeats Cut until the victory screen. All of them reach the game through static
 * lookups (FindObjectOfType, Host.Live), which is why parallel runs are disabled.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays as a player would, by the example's typed commands, and reads the scripts' objects and what was printed.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so every test begins by calling
    /// Program.Start.
    /// </summary>
    public JobTests()
    {
        // Startup printing is sent to TextWriter.Null, so it never shows up in the first Run's
        // capture.
        Console.SetOut(TextWriter.Null);
        Program.Start();
    }

    /// <summary>
    /// Each call replaces Console.Out with a fresh StringWriter and passes the lines to Program.Do
    /// in order. It returns only what those lines printed. Console stays pointed at this writer
    /// until the next Run.
    /// </summary>
    static string Run(params string[] lines)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        foreach (string line in lines)
            Program.Do(line);
        return output.ToString();
    }

    /// <summary>
    /// The game is looked up again on every access. After MainMenu it can be null, as asserted in
    /// the tests, while a local copy held by a test keeps the old object.
    /// </summary>
    static Game Game => UnityEngine.Object.FindObjectOfType<Game>();

    /// <summary>
    /// Returns the first live component of type T with a matching name. First throws if there is
    /// none, so a wrong name fails at the lookup.
    /// </summary>
    static T Find<T>(string name) where T : Component => Host.Live.Select(g => g.GetComponent<T>()).First(c => c != null && c.name == name);

    /// <summary>
    /// For example, count 2 gives "Add 1", "Name 1 P1", "Add 2", "Name 2 P2", "StartPassPlay". The
    /// names P1..Pn are the ones the restart test expects.
    /// </summary>
    static string[] PassPlay(int count) => Enumerable.Range(1, count).SelectMany(k => new[] { "Add " + k, $"Name {k} P{k}" }).Append("StartPassPlay").ToArray();

    static Game Solo()
    {
        // One human named Me plus three bots, then Play from the first private view.
        Run("SoloName Me", "AddBot 1", "AddBot 2", "AddBot 3", "StartSolo", "Play");
        // If the bots' cuts already ended the game, it restarts and plays again, up to 20 times,
        // so callers normally get a game still in progress.
        for (int i = 0; i < 20 && Game.gamestate == GameState.VICTORYSCREEN; i++)
            Run("Restart", "Play");
        return Game;
    }

    // Through each player's private view to the table.
    static string ToTable()
    {
        // Presses Next until the play button appears. Eight presses is enough for the largest
        // table of eight players. The Play output is returned so tests can read the new-turn
        // screen line.
        for (int i = 0; i < 8 && !Game.playerScreen.playButton.gameObject.activeSelf; i++)
            Run("Next");
        return Run("Play");
    }

    /// <summary>
    /// Builds "Cut &lt;owner&gt; &lt;k&gt;", where k is the 1-based position of the placeholder
    /// that parents the card. For example, a card under P2's third placeholder gives "Cut P2 3".
    /// </summary>
    static string Click(WireCard card) => $"Cut {card.owner.namePlayer} {card.owner.cardsPlaceholders.FindIndex(p => p.transform == card.transform.parent) + 1}";

    /// <summary>
    /// Searches the hands of everyone but the current player for uncut cards whose value appears in
    /// values, ranked by position in that string. So "nd" takes a neutral before a defuser. It
    /// returns null when nothing matches, and Click then throws.
    /// </summary>
    static WireCard Uncut(Game game, string values) => game.players.Where(p => p != game.currentPlayer).SelectMany(p => p.hand)
        .Where(c => !c.clicked && values.Contains(c.value)).OrderBy(c => values.IndexOf(c.value)).FirstOrDefault();

    // The current player confirms the turn and cuts the first card it finds of the values, in that order.
    static WireCard Cut(string values)
    {
        // A showing round button means the round's cuts are used up. The round is closed and the
        // private views passed again before cutting.
        if (Game.roundButton.gameObject.activeSelf)
        {
            Run("Round");
            ToTable();
        }
        // Confirm comes first because a click before it does nothing, as one of the tests below
        // shows.
        Run("Confirm");
        WireCard card = Uncut(Game, values);
        Run(Click(card));
        return card;
    }

    static void PlayToTheEnd(string values)
    {
        // Thirty-two cuts cover the longest game, 8 players times 4 rounds. The loop stops early
        // once the victory screen is reached.
        for (int i = 0; i < 32 && Game.gamestate != GameState.VICTORYSCREEN; i++)
            Cut(values);
    }

    [Fact]
    public void LanguageTurnsEveryMenuTextIntoFrenchAndBack()
    {
        var reader = Find<xmlReader>("Menu");
        Run("Language 1");
        // Uses reflection over every public Text field of xmlReader. None may be left empty in
        // French.
        Assert.All(typeof(xmlReader).GetFields().Where(f => f.FieldType == typeof(Text)), f => Assert.NotEmpty(((Text)f.GetValue(reader)).text));
        Assert.Equal(("Commencer", "Les manches", "Difficile"), (reader.textStart.text, reader.Page7Header.text, reader.DDBot7.options[2].text));
        Run("Language 0");
        Assert.Equal(("Start", "Rounds", "Hard"), (reader.textStart.text, reader.Page7Header.text, reader.DDBot7.options[2].text));
    }

    [Fact]
    public void SoundVolumesAreSetAndCarriedBackToTheMainMenu()
    {
        // Volumes are set in the main menu, before any game exists.
        Run("Music 0.3", "Effects 0.6");
        var sound = UnityEngine.Object.FindObjectOfType<SoundManager>();
        Assert.Equal((0.3f, 0.6f), (sound.Music.volume, sound.Effect.volume));
        Run(PassPlay(4));
        ToTable();
        Run("Pause", "MainMenu");
        var again = UnityEngine.Object.FindObjectOfType<SoundManager>();
        // The return trip yields a different SoundManager, yet its volumes and music slider keep
        // the values set earlier.
        Assert.NotSame(sound, again);
        Assert.Equal((0.3f, 0.6f, 0.3f), (again.Music.volume, again.Effect.volume, again.MusicSlider.value));
    }

    [Fact]
    public void RulesPageThroughEightPages()
    {
        var rules = Find<RulesMenu>("Rules");
        // On the first page Back is disabled, and pressing it only prints that it is not
        // interactable.
        Assert.Contains("RulesBack: not interactable", Run("RulesBack"));
        // Seven presses of Next move from page 1 to page 8.
        for (int i = 0; i < 7; i++)
            Run("RulesNext");
        Assert.Equal(("8/8", false), (rules.pageNumber.text, rules.next.interactable));
        Assert.Contains("RulesNext: not interactable", Run("RulesNext"));
        Assert.Contains("Rules/PageNumber: 7/8", Run("RulesBack"));
        Run("RulesClose");
        // Closing resets to page 1, with only the first page object active.
        Assert.Equal(("1/8", false, true), (rules.pageNumber.text, rules.back.interactable, rules.next.interactable));
        Assert.Equal(new[] { true, false, false, false, false, false, false, false }, rules.pages.Select(p => p.activeSelf));
    }

    [Fact]
    public void PassPlaySeatsTheChosenPlayersInOrder()
    {
        // Removing player 2 leaves four named players. Avatar 3 pressed once gives Cid avatarID 1.
        Run("Add 1", "Add 2", "Add 3", "Add 4", "Add 5", "Remove 2", "Name 1 Ann", "Name 3 Cid", "Name 4 Dan", "Name 5 Eve", "Avatar 3");
        // Four presses of Avatar 5 leave Eve at avatarID 0, the value asserted below.
        string output = Run("Avatar 5", "Avatar 5", "Avatar 5", "Avatar 5", "StartPassPlay");
        Game game = Game;
        Assert.Equal(new[] { "Ann", "Cid", "Dan", "Eve" }, game.players.Select(p => p.namePlayer));
        Assert.Equal(new[] { 0, 1, 0, 0 }, game.players.Select(p => p.avatarID));
        Assert.All(game.players, p => Assert.Same(p.transform.parent, game.playerSeats[game.players.IndexOf(p)].transform));
        // Cid is the second seated player and prints under Seat2.
        Assert.Contains("Seat2/Cid/Label: Cid", output);
        Assert.Contains("Seat2/Cid/Pivot/Avatar: AvatarMaterial1", output);
    }

    [Fact]
    public void StartingWarnsOfTooFewPlayersOrAnEmptyName()
    {
        var passPlay = Find<MenuListener>("PassPlay");
        // Three players raise the count warning only.
        Run("Add 1", "Add 2", "Add 3", "Name 1 A", "Name 2 B", "Name 3 C", "StartPassPlay");
        Assert.Equal((true, false), (passPlay.warningNumber.activeSelf, passPlay.warningName.activeSelf));
        // A fourth player without a name swaps the count warning for the name warning.
        Run("Add 4", "StartPassPlay");
        Assert.Equal((false, true), (passPlay.warningNumber.activeSelf, passPlay.warningName.activeSelf));
        var solo = Find<MenuListener>("Solo");
        // Solo with no bots raises the count warning. Adding three bots without a SoloName raises
        // the name warning.
        Run("StartSolo");
        Assert.Equal((true, false), (solo.warningNumber.activeSelf, solo.warningName.activeSelf));
        Run("AddBot 1", "AddBot 2", "AddBot 3", "StartSolo");
        Assert.Equal((false, true), (solo.warningNumber.activeSelf, solo.warningName.activeSelf));
        // Neither start produced a game.
        Assert.Null(Game);
    }

    [Fact]
    public void SoloSeatsTheHumanFirstAndTheBots()
    {
        // RemoveBot 2 drops Bot 2 from the table. "Level 3 2" gives Bot3 level 2.
        Run("SoloName Me", "SoloAvatar", "AddBot 1", "AddBot 2", "AddBot 3", "AddBot 4", "RemoveBot 2", "Level 3 2");
        Assert.Equal(2, Find<MenuPlayer>("Bot3").level);
        Run("StartSolo");
        Game game = Game;
        Assert.True(game.inGameBot);
        Assert.Equal(new[] { "Me", "Bot 1", "Bot 3", "Bot 4" }, game.players.Select(p => p.namePlayer));
        Assert.Equal(new[] { false, true, true, true }, game.players.Select(p => p.bot));
        Assert.Equal(1, game.players[0].avatarID);
    }

    [Fact]
    public void ExitQuitsTheProgram()
    {
        // Main reads standard input. The check on Player1 shows that the "Add 1" after Exit left
        // it inactive.
        Console.SetIn(new StringReader("Exit\nAdd 1\n"));
        Program.Main();
        Assert.True(Application.quitRequested);
        Assert.False(Find<MenuPlayer>("Player1").gameObject.activeSelf);
    }

    [Fact]
    public void MenuCardsFloatOneAgainstTheOtherAndTheGearsTurn()
    {
        Run("Music 1", "Music 1");
        var left = Find<MenuCard>("LeftCard").transform;
        var right = Find<MenuCard>("RightCard").transform;
        // The left card has exactly one child carrying a MeshRenderer.
        Assert.Single(Host.Live, g => g.transform.parent == left && g.GetComponent<MeshRenderer>() != null);
        Assert.NotEqual(0, right.position.y);
        // The two cards sit at mirrored heights, and the gears stand at opposite angles.
        Assert.Equal(-right.position.y, left.position.y, 5);
        float turn = Find<GearAnimation>("LeftGear").transform.eulerAngles.z;
        Assert.Equal((3, -3), (turn, Find<GearAnimation>("RightGear").transform.eulerAngles.z));
    }

    [Fact]
    public void DealGivesRolesDeckAndHandsByPlayerCount()
    {
        // Neutral counts for 4 to 8 players equal 4×count−1. Together with count defusers and one
        // bomb, the deck holds 5×count cards. For example, 4 players give 4+15+1 = 20 cards, five
        // per hand.
        var neutrals = new[] { 15, 19, 23, 27, 31 };
        // Upper limits of blue and red players per count. For example, 6 players allow at most 4
        // blue and 2 red.
        var teams = new[] { (3, 2), (3, 2), (4, 2), (5, 3), (5, 3) };
        for (int count = 4; count <= 8; count++)
        {
            // Each player count starts from a fresh program.
            Program.Start();
            Run(PassPlay(count));
            Game game = Game;
            var blue = game.players.Where(p => p.team == 'b').ToList();
            var red = game.players.Where(p => p.team == 'r').ToList();
            Assert.True(blue.Count <= teams[count - 4].Item1 && red.Count <= teams[count - 4].Item2);
            Assert.All(blue, p => Assert.InRange(p.characterID, 1, 5));
            Assert.All(red, p => Assert.InRange(p.characterID, 6, 8));
            // Every player gets a distinct characterID, blue from 1–5 and red from 6–8.
            Assert.Equal(count, game.players.Select(p => p.characterID).Distinct().Count());
            Assert.Equal((count, neutrals[count - 4], 1), (game.gameDeck.deck.Count(c => c == 'd'), game.gameDeck.deck.Count(c => c == 'n'), game.gameDeck.deck.Count(c => c == 'b')));
            Assert.All(game.players, p => Assert.Equal(5, p.hand.Count));
            Assert.Equal(game.gameDeck.deck.OrderBy(c => c), game.players.SelectMany(p => p.hand).Select(c => c.value).OrderBy(c => c));
            Assert.Equal("/" + count, game.defuseMaxHUD.text);
            // Only the first of the four round markers is lit. Alpha is rounded to one decimal
            // before comparing.
            Assert.Equal(new[] { 1f, 0.2f, 0.2f, 0.2f }, game.currentRoundHUD.Select(t => (float)Math.Round(t.color.a, 1)));
            Assert.Contains(game.currentPlayer, game.players);
        }
    }

    [Fact]
    public void PrivateViewShowsEachPlayersCardsAndRole()
    {
        Run(PassPlay(4));
        Game game = Game;
        PlayerScreen screen = game.playerScreen;
        Player first = game.players[0];
        Run("Show");
        // Each face-up image is named after its card value, in hand order.
        Assert.Equal(first.hand.Select(c => c.value == 'n' ? "Neutral" : c.value == 'd' ? "Defuser" : "Bomb"), screen.cardsPlaceholders.Select(i => i.sprite.name));
        Assert.Same(screen.Res.RoleCards[first.characterID], screen.roleImg.sprite);
        Assert.Equal(first.team == 'b' ? "Team Sherlock" : "Team Moriarty", screen.unveilText.text);
        Run("Hide");
        Assert.All(screen.cardsPlaceholders.Append(screen.roleImg), i => Assert.EndsWith("Back", i.sprite.name));
        // Three presses of Next from P1 reach P4, the last player, so Play replaces Next.
        Run("Next", "Next", "Next");
        Assert.Equal(("P4", true, false), (screen.playerNameText.text, screen.playButton.gameObject.activeSelf, screen.nextButton.gameObject.activeSelf));
        string output = Run("Play");
        Assert.Contains("NewTurnScreen/Name: " + game.currentPlayer.namePlayer, output);
        Assert.Equal((GameState.PRETURN, false), (game.gamestate, screen.gameObject.activeSelf));
    }

    [Fact]
    public void CuttingTurnsTheCardOverAndPassesTheTurnToItsOwner()
    {
        Run(PassPlay(8));
        ToTable();
        Game game = Game;
        Player cutter = game.currentPlayer;
        Run("Confirm");
        WireCard card = Uncut(game, "n");
        // Cutting a neutral in another hand turns the card over, logs the cut and hands the turn
        // to the card's owner.
        Assert.Contains("turned over", Run(Click(card)));
        Assert.Contains($"{cutter.namePlayer} cut a neutral in {card.owner.namePlayer}'s hand !", game.console.text);
        Assert.Same(card.owner, game.currentPlayer);
        Assert.Equal((false, true), (cutter.currentIcon.activeSelf, card.owner.currentIcon.activeSelf));
        Assert.Equal("0", game.defuseFoundHUD.text);
        // Only the defuser cut raises the found counter.
        Cut("d");
        Assert.Equal("1", game.defuseFoundHUD.text);
    }

    [Fact]
    public void CutsOfOwnCardsCutCardsAndOutOfTurnDoNothing()
    {
        Run(PassPlay(4));
        ToTable();
        Game game = Game;
        WireCard other = Uncut(game, "nd");
        // A click before Confirm leaves the card uncut.
        Run(Click(other));
        Assert.False(other.clicked);
        Run("Confirm");
        WireCard own = game.currentPlayer.hand[0];
        // Cutting a card in one's own hand is ignored as well.
        Run(Click(own));
        Assert.False(own.clicked);
        WireCard cut = Cut("nd");
        Cut("nd");
        string console = game.console.text;
        // Clicking an already cut card changes nothing. Two of four cuts are done, so
        // remainingCuts stays 2 and the console text is unchanged.
        Run("Confirm", Click(cut));
        Assert.Equal((2, console, GameState.PLAYERTURN), (game.remainingCuts, game.console.text, game.gamestate));
    }

    [Fact]
    public void RoundEndsAfterAsManyCutsAsPlayersAndDealsTheUncutCardsAgain()
    {
        Run(PassPlay(4));
        ToTable();
        Game game = Game;
        WireCard last = null;
        // With 4 players, four cuts exhaust the round.
        for (int i = 0; i < 4; i++)
            last = Cut("n");
        Assert.True(game.roundButton.gameObject.activeSelf);
        Run("Round");
        Assert.False(game.roundButton.gameObject.activeSelf);
        // Twenty cards less four cut leaves 16 uncut, dealt back as four per player.
        Assert.All(game.players, p => Assert.Equal(4, p.hand.Count(c => !c.clicked)));
        // All four cuts were neutrals, so 15 − 4 = 11 neutrals remain.
        Assert.Equal(11, game.players.SelectMany(p => p.hand).Count(c => c.value == 'n'));
        // The second round marker lights up, and the console is cleared.
        Assert.Equal((1f, "", 0), (game.currentRoundHUD[1].color.a, game.console.text, game.consoleStrings.Count));
        // The owner of the last cut card opens the next round.
        Assert.Same(last.owner, game.currentPlayer);
        Assert.Contains("NewTurnScreen/Name: " + last.owner.namePlayer, ToTable());
    }

    [Fact]
    public void TheBombCutShowsMoriartysTeamThenRestartDealsAgain()
    {
        Run(PassPlay(4));
        ToTable();
        Game game = Game;
        // "bn" prefers the bomb whenever it lies outside the current player's hand, so the game
        // ends on the bomb.
        PlayToTheEnd("bn");
        Assert.Equal((true, false, false), (game.RedEnd.gameObject.activeSelf, game.BlueEnd.gameObject.activeSelf, game.playerScreen.GameHUD.activeSelf));
        var red = game.players.Where(p => p.team == 'r').ToList();
        Assert.Equal(red.Select(p => p.namePlayer), game.RedEnd.playerLabels.Take(red.Count).Select(t => t.text));
        Assert.Equal(red.Select(p => game.RedEnd.Res.RoleCards[p.characterID]), game.RedEnd.playerRoles.Where(i => i.gameObject.activeSelf).Select(i => i.sprite));
        Run("Restart");
        Assert.False(game.RedEnd.gameObject.activeSelf);
        Assert.Equal(new[] { "P1", "P2", "P3", "P4" }, game.players.Select(p => p.namePlayer));
        Assert.All(game.players, p => Assert.Equal(5, p.hand.Count(c => !c.clicked)));
        // After the restart, all four rounds remain and no defusers are found.
        Assert.Equal((4, "0", true), (game.remainingRounds, game.defuseFoundHUD.text, game.playerScreen.gameObject.activeSelf));
        ToTable();
        // Only the current player shows the turn icon or the highlighted border material.
        Assert.Equal(new[] { game.currentPlayer }, game.players.Where(p => p.currentIcon.activeSelf || p.model.GetComponent<MeshRenderer>().material == p.borderHighlight));
    }

    [Fact]
    public void GameEndsWhenEveryDefuserIsFoundOrTheFourRoundsRunOut()
    {
        Run(PassPlay(4));
        ToTable();
        // Preferring defusers finds all four of them, and Sherlock's team wins.
        PlayToTheEnd("dn");
        Assert.Equal((true, 0), (Game.BlueEnd.gameObject.activeSelf, Game.remainingDefusers));
        Run("MainMenu");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<xmlReader>());
        Run(PassPlay(8));
        ToTable();
        // With 8 players, neutrals come first and the bomb is never chosen. The 32 cuts run out
        // the rounds before every defuser is found.
        PlayToTheEnd("nd");
        Assert.Equal((true, 0), (Game.RedEnd.gameObject.activeSelf, Game.remainingRounds));
        Assert.True(Game.remainingDefusers > 0);
    }

    [Fact]
    public void BotsCutInOtherHandsUntilAHumansTurnOrTheRoundsEnd()
    {
        Run("SoloName Me", "AddBot 1", "AddBot 2", "AddBot 3", "StartSolo", "Play");
        Game game = Game;
        int botCuts = 0;
        for (int i = 0; i < 24; i++)
        {
            // Each console line is split into cutter and target. Nobody may cut in their own hand.
            // Before any chat, the number of lines equals the number of cut cards.
            var cuts = game.consoleStrings.Select(l => l.Split(" cut ")).ToList();
            Assert.All(cuts, c => Assert.DoesNotContain(c[0] + "'s hand", c[1]));
            Assert.Equal(cuts.Count, game.players.SelectMany(p => p.hand).Count(c => c.clicked));
            botCuts += cuts.Count(c => c[0].StartsWith("Bot"));
            if (game.gamestate == GameState.VICTORYSCREEN)
                break;
            // Between human cuts, either the round is over or it is the human's pre-turn, so bots
            // have played the other turns.
            Assert.True(game.roundButton.gameObject.activeSelf || (game.gamestate == GameState.PRETURN && game.currentPlayer == game.players[0]));
            Cut("nd");
        }
        Assert.Equal(GameState.VICTORYSCREEN, game.gamestate);
        Assert.True(botCuts > 0);
    }

    [Fact]
    public void ChatSendsTheBubbleToTheConsole()
    {
        Game game = Solo();
        // The double space in "Say  there" is what becomes the space in "hello there".
        Run("Chat", "Say hello", "Say  there", "Send");
        Assert.EndsWith("Me: hello there\n", game.console.text);
        Assert.Equal("", game.chatBubble.message.text);
        int lines = game.consoleStrings.Count;
        // Sending an empty bubble adds no line.
        Run("Send");
        Assert.Equal(lines, game.consoleStrings.Count);
    }

    [Fact]
    public void PauseStopsCutsUntilResumedAndLeadsToTheMainMenu()
    {
        Run(PassPlay(4));
        ToTable();
        Run("Confirm");
        Game game = Game;
        WireCard card = Uncut(game, "n");
        // A click while paused leaves the card uncut.
        Run("Pause", Click(card));
        Assert.Equal((GameState.PAUSE, false), (game.gamestate, card.clicked));
        Run("Resume");
        Assert.Equal(GameState.PLAYERTURN, game.gamestate);
        Run("Pause", "MainMenu");
        // Leaving from pause removes the game and brings back the menu.
        Assert.Null(Game);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<xmlReader>());
    }

    [Fact]
    public void ConsoleKeepsTheLastTenLines()
    {
        Game game = Solo();
        // After twelve messages only m2 to m11 remain, the last ten lines.
        for (int i = 0; i < 12; i++)
            Run("Chat", "Say m" + i, "Send");
        Assert.Equal(string.Concat(Enumerable.Range(2, 10).Select(i => $"Me: m{i}\n")), game.console.text);
    }
}
