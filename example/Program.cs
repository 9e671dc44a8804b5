// The host's part, where Unity would run the game: it builds the scenes that the scripts load (blank placeholders
// stand for the art), runs the frames, and turns each typed command into the click or edit a player makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps two pieces of state across commands: the controls of the scene now built, which each scene
/// builder refills after Common clears them, and the snapshot that Settle compares against. Start
/// ends in Settle, and so does each command that reaches its action, so the output is only what
/// changed on screen.
/// </summary>
public static class Program
{
    /// <summary>
    /// Padded with a space at each end so that Do can test a whole first word as " word ".
    /// "RulesNext" matches, while "Rules" does not, since " Rules " appears nowhere.
    /// </summary>
    const string Commands = " Language Music Effects RulesNext RulesBack RulesClose Add Remove Name Avatar StartPassPlay SoloName SoloAvatar AddBot RemoveBot Level StartSolo Exit Show Hide Next Play Confirm Cut Round Chat Say Send Pause Resume Restart MainMenu ";
    /// <summary>
    /// Each entry ties a key, such as "Pause" or "Add 3", to the object whose activity decides
    /// whether it is on screen, and to the action that gets the rest of the line.
    /// </summary>
    static readonly List<(string key, GameObject control, Action<string> act)> controls = new List<(string, GameObject, Action<string>)>();
    /// <summary>
    /// For each object this holds its own active flag, its activity in the hierarchy and its
    /// content as of the last Settle. Objects not in it count as new.
    /// </summary>
    static Dictionary<GameObject, (bool self, bool on, string content)> seen = new Dictionary<GameObject, (bool, bool, string)>();
    /// <summary>
    /// Built once per Start and taken out of Host.Live. Scene loads destroy only live root objects,
    /// so these outlive every scene that hands them out.
    /// </summary>
    static Player playerPrefab;
    static List<GameObject> menuCards;

    public static void Main()
    {
        Start();
        // Quit is checked before each read, so no line is taken after Exit. The loop also ends
        // when ReadLine gives null at the end of input.
        for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
            Do(line);
    }

    /// <summary>
    /// The prefabs are made before the first scene loads because MainMenu and Table hand them out.
    /// LoadScene builds the menu at once, and Settle then runs its Awake and Start. Because seen is
    /// empty, Settle prints the whole menu.
    /// </summary>
    public static void Start()
    {
        Host.Reset();
        seen.Clear();
        playerPrefab = PlayerPrefab();
        // Eight materials named RoleName(1) to RoleName(8), that is Sherlock1 to Sherlock5 and
        // Moriarty1 to Moriarty3; i = 6 gives Moriarty1.
        menuCards = Enumerable.Range(1, 8).Select(i => Host.Prefab(Renderer(RoleName(i), null, Material(RoleName(i))).gameObject)).ToList();
        Host.Scenes["MainMenu"] = MainMenu;
        Host.Scenes["PassPlay"] = () => Table(false);
        Host.Scenes["SoloPlay"] = () => Table(true);
        SceneManager.LoadScene("MainMenu");
        Settle();
    }

    // One typed command: the click or edit of one control, if it is on screen and interactable.
    public static void Do(string line)
    {
        string[] words = line.Trim().Split(' ', 3);
        // A key can be two words. "Name 3 Alice" splits into Name, 3 and Alice, and because "Name
        // 3" is registered, that is the key. "Say hello there" gives the key "Say", since "Say
        // hello" is not registered.
        string key = words.Length > 1 && controls.Any(c => c.key == words[0] + " " + words[1]) ? words[0] + " " + words[1] : words[0];
        // The argument is whatever follows the key and one space. Math.Min keeps a bare command
        // from running past the end, so "Pause" gives an empty argument.
        string arg = line.Trim().Substring(Math.Min(line.Trim().Length, key.Length + 1));
        // Only a control active in the hierarchy counts. When several share a key, such as
        // "MainMenu" or "Restart", the one registered first wins. When none is active,
        // FirstOrDefault gives the default tuple, whose control is null.
        var control = controls.FirstOrDefault(c => c.key == key && c.control.activeInHierarchy);
        // Only the first word is checked here. So "Add 9" is a known command, but neither "Add 9"
        // nor "Add" is registered, and it reports "Add: not on screen".
        if (!Commands.Contains(" " + words[0] + " "))
            Console.WriteLine("Unknown command: " + line);
        else if (control.control == null)
            Console.WriteLine(key + ": not on screen");
        else if (control.control.GetComponent<Button>()?.interactable == false)
            Console.WriteLine(key + ": not interactable");
        else
        {
            // A bad argument, such as a word where "Level 2" expects a number, throws from the
            // parse inside the action. The message is printed and the frames still run.
            try { control.act(arg); }
            catch (Exception e) { Console.WriteLine(e.Message); }
            // Rejected commands only print their reason; no frame runs for them.
            Settle();
        }
    }

    // Runs frames until no coroutine waits, then prints what changed on screen.
    static void Settle()
    {
        int frames = 0;
        // At least one frame always runs, so new objects get Awake and Start, and a press made by
        // Cut reaches Update before Frame clears it. The loop gives up after 10000 frames even if
        // a coroutine still waits; at 0.125 seconds a frame, that is 1250 seconds of game time.
        do Host.Frame(); while (Host.Waiting && ++frames < 10000);
        var now = new Dictionary<GameObject, (bool self, bool on, string content)>();
        foreach (GameObject g in Host.Live)
        {
            string content = Content(g);
            bool known = seen.TryGetValue(g, out var was);
            // Content is printed when the object is active in the hierarchy and either was not
            // active before (new objects count as inactive) or now shows something else. Otherwise
            // a known object whose own flag flipped prints "shown" or "hidden". Changes made while
            // hidden appear once the object is shown, and content that turns null prints nothing.
            if (content != null && g.activeInHierarchy && (!was.on || content != was.content))
                Console.WriteLine(Path(g) + ": " + content);
            else if (known && was.self != g.activeSelf)
                Console.WriteLine(Path(g) + (g.activeSelf ? " shown" : " hidden"));
            now[g] = (g.activeSelf, g.activeInHierarchy, content);
        }
        // Only live objects enter the snapshot, so destroyed ones drop out, and every object of a
        // rebuilt scene counts as new.
        seen = now;
    }

    /// <summary>
    /// The first component found, in this order, decides the content, and null means nothing to
    /// print. An alpha under 1 is appended: 0.5 gives " (alpha 0.5)" and 0.333 gives " (alpha
    /// 0.33)". A dropdown value past its options prints as the number. An image without a sprite
    /// prints an empty string, not null.
    /// </summary>
    static string Content(GameObject g)
    {
        string Alpha(Color c) => c.a < 1 ? " (alpha " + c.a.ToString("0.##", CultureInfo.InvariantCulture) + ")" : "";
        if (g.GetComponent<Text>() is Text text) return text.text + Alpha(text.color);
        if (g.GetComponent<Image>() is Image image) return image.sprite?.name + Alpha(image.color);
        if (g.GetComponent<TextMesh>() is TextMesh mesh) return mesh.text;
        if (g.GetComponent<MeshRenderer>() is MeshRenderer renderer) return renderer.material?.name;
        if (g.GetComponent<Slider>() is Slider slider) return slider.value.ToString(CultureInfo.InvariantCulture);
        if (g.GetComponent<Dropdown>() is Dropdown dropdown) return dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : dropdown.value.ToString();
        if (g.GetComponent<Button>() is Button button) return button.interactable ? "enabled" : "disabled";
        if (g.GetComponent<Animator>() is Animator animator) return animator.GetBool("Show") ? "turned over" : null;
        return null;
    }

    /// <summary>
    /// Joins the names from the root down with slashes, so the two Start buttons print as
    /// PassPlay/Start and Solo/Start.
    /// </summary>
    static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

    /// <summary>
    /// The x and z offsets are taken from the parent's position, or from the origin when there is
    /// no parent; y is always 0. The parent is set before the position, so the position is taken as
    /// a world position.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, float x = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.position = (parent == null ? default : parent.position) + new Vector3(x, 0, z);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, Sprite sprite, bool active = true)
    {
        var image = Add<Image>(name, parent, active);
        image.sprite = sprite;
        return image;
    }

    static MeshRenderer Renderer(string name, Transform parent, Material material)
    {
        var renderer = Add<MeshRenderer>(name, parent);
        renderer.material = material;
        return renderer;
    }

    /// <summary>
    /// Do searches in registration order, so this order decides which control wins among those
    /// sharing a key.
    /// </summary>
    static void On(string key, GameObject control, Action<string> act) => controls.Add((key, control, act));

    static Button Button(string name, Transform parent, string key, Action<string> act, bool active = true)
    {
        var button = Add<Button>(name, parent, active);
        On(key, button.gameObject, act);
        return button;
    }

    static Sprite Sprite(string name) => new Sprite { name = name };

    static Material Material(string name) => new Material { name = name };

    /// <summary>
    /// 0 gives RoleBack, 1 to 5 give Sherlock1 to Sherlock5, and from 6 up the name is Moriarty
    /// numbered from 1, so 7 gives Moriarty2.
    /// </summary>
    static string RoleName(int i) => i == 0 ? "RoleBack" : i < 6 ? "Sherlock" + i : "Moriarty" + (i - 5);

    // What every scene holds: the main camera and the resources.
    static RessourcesManager Common()
    {
        // Every scene builder starts here, so the previous scene's controls are dropped after
        // Host.Load has destroyed its objects.
        controls.Clear();
        Add<Camera>("Main Camera");
        var res = Add<RessourcesManager>("RessourcesManager");
        // Four avatars and four avatar materials, then nine role sprites and four wire sprites.
        // RoleBack and WireBack sit at index 0, and Table's images start on them.
        for (int i = 0; i < 4; i++)
        {
            res.Avatars.Add(Sprite("Avatar" + i));
            res.AvatarMaterials.Add(Material("AvatarMaterial" + i));
        }
        for (int i = 0; i < 9; i++)
            res.RoleCards.Add(Sprite(RoleName(i)));
        foreach (string wire in new[] { "WireBack", "Neutral", "Defuser", "Bomb" })
            res.WireCards.Add(Sprite(wire));
        return res;
    }

    static void MainMenu()
    {
        RessourcesManager res = Common();
        var sound = Add<SoundManager>("SoundManager");
        sound.Music = Add<AudioSource>("Music", sound.transform);
        sound.Effect = Add<AudioSource>("Effects", sound.transform);
        sound.soundVolume = sound.effectVolume = 1;
        Transform options = Make("Options").transform;
        sound.MusicSlider = Add<Slider>("Music", options);
        sound.EffectSlider = Add<Slider>("Effects", options);
        foreach (Slider slider in new[] { sound.MusicSlider, sound.EffectSlider })
            On(slider.name, slider.gameObject, v => { slider.value = float.Parse(v, CultureInfo.InvariantCulture); sound.refreshVolume(); });

        var reader = Add<xmlReader>("Menu");
        // The file is read from the program's directory each time the menu is built; a missing
        // file makes this line throw.
        reader.dictionary = new TextAsset(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Dictionary.xml")));
        reader.selectDropdown = Add<Dropdown>("Language", options);
        // One option per Name element anywhere in the file, in document order, so "Language 1"
        // picks the second one.
        reader.selectDropdown.options.AddRange(XDocument.Parse(reader.dictionary.text).Descendants("Name").Select(n => new Dropdown.OptionData { text = n.Value }));
        // The value is set without a bounds check; an index past the options shows as the number
        // itself.
        On("Language", reader.selectDropdown.gameObject, n => { reader.selectDropdown.value = int.Parse(n); reader.ValueChangeCheck(); });

        var passPlay = Listener("PassPlay");
        // Slots Player1 to Player8, with the keys "Name k", "Avatar k", "Add k" and "Remove k".
        var slots = Enumerable.Range(1, 8).Select(k => Slot(passPlay, res, "Player" + k, "Name " + k, "Avatar " + k, "Add " + k, "Remove " + k)).ToList();
        var toPassPlay = Add<MenuToPassPlay>("MenuToPassPlay");
        toPassPlay.Listener = passPlay;
        toPassPlay.PlayerPrefab = playerPrefab;
        Button("Start", passPlay.transform, "StartPassPlay", _ => passPlay.startGame("passplay"));

        var solo = Listener("Solo");
        // The human slot has no add or remove keys. It is shown and added to the listener at once,
        // ahead of any bot.
        MenuPlayer human = Slot(solo, res, "You", "SoloName", "SoloAvatar", null, null);
        human.gameObject.SetActive(true);
        solo.addPlayer(human);
        var dropdowns = new List<Dropdown>();
        for (int k = 1; k <= 7; k++)
        {
            // Bots get only add, remove and "Level k" keys, and their names are fixed as "Bot k".
            MenuPlayer bot = Slot(solo, res, "Bot" + k, null, null, "AddBot " + k, "RemoveBot " + k);
            bot.bot = true;
            bot.playername = "Bot " + k;
            bot.levelDropdown = Add<Dropdown>("Level", bot.transform);
            On("Level " + k, bot.levelDropdown.gameObject, n => { bot.levelDropdown.value = int.Parse(n); bot.refreshLevel(); });
            // Kept in bot order, so dropdowns[k - 1] belongs to Bot k; the DDBot fields below
            // depend on that.
            dropdowns.Add(bot.levelDropdown);
        }
        var toSolo = Add<MenuToSolo>("MenuToSolo");
        toSolo.Listener = solo;
        toSolo.PlayerPrefab = playerPrefab;
        Button("Start", solo.transform, "StartSolo", _ => solo.startGame("solo"));

        var rules = Add<RulesMenu>("Rules");
        for (int p = 1; p <= 8; p++)
            rules.pages.Add(Make("Page" + p, rules.transform, p == 1));
        rules.pageNumber = Label("PageNumber", rules.transform, "1/8");
        rules.back = Button("Back", rules.transform, "RulesBack", _ => rules.previouspage());
        rules.back.interactable = false;
        rules.next = Button("Next", rules.transform, "RulesNext", _ => rules.nextpage());
        Button("Close", rules.transform, "RulesClose", _ => rules.backToStart());

        // Each text of the menu stands in its panel, and the bots' level dropdowns in their slots.
        foreach (var field in typeof(xmlReader).GetFields())
        {
            Match page = Regex.Match(field.Name, @"^(textPlaceholder|Page)(\d)");
            // A field named textPlaceholder or Page followed by a digit d goes under slot d or
            // page d; a field starting Page3 goes under Page3. The name holder goes in the human's
            // slot, each warning field goes under its listener's warning object, and the rest go
            // under the reader.
            Transform parent = page.Success ? (page.Groups[1].Value == "Page" ? rules.pages : slots.Select(s => s.gameObject)).ElementAt(int.Parse(page.Groups[2].Value) - 1).transform
                : field.Name == "textNameholder" ? human.transform
                : field.Name.StartsWith("textSoloWarning") ? (field.Name.EndsWith("Name") ? solo.warningName : solo.warningNumber).transform
                : field.Name.StartsWith("textWarning") ? (field.Name.EndsWith("Name") ? passPlay.warningName : passPlay.warningNumber).transform
                : reader.transform;
            // Text fields get a new label named after the field. A field DDBot3 gets dropdowns[2],
            // Bot3's level dropdown, and fields of other types stay unset.
            if (field.FieldType == typeof(Text))
                field.SetValue(reader, Label(field.Name, parent));
            else if (field.Name.StartsWith("DDBot"))
                field.SetValue(reader, dropdowns[int.Parse(field.Name.Substring(5)) - 1]);
        }

        var exit = Add<GameExit>("Exit");
        On("Exit", exit.gameObject, _ => exit.ExitGame());
        foreach (bool right in new[] { false, true })
        {
            var card = Add<MenuCard>(right ? "RightCard" : "LeftCard");
            // The left card sits at x -3 and the right at x 3, both at z 5. Each gets all eight
            // menu card prefabs, and the right gear turns reversed.
            card.transform.position = new Vector3(right ? 3 : -3, 0, 5);
            card.rightCard = right;
            card.CardsPrefab.AddRange(menuCards);
            var gear = Add<GearAnimation>(right ? "RightGear" : "LeftGear");
            gear.Speed = 1;
            gear.Reversed = right;
        }
    }

    static MenuListener Listener(string name)
    {
        var listener = Add<MenuListener>(name);
        // Both warnings start hidden and have no content of their own, so Settle reports them only
        // as shown or hidden.
        listener.warningNumber = Make("WarningNumber", listener.transform, false);
        listener.warningName = Make("WarningName", listener.transform, false);
        return listener;
    }

    // A player's slot in a menu, hidden until its add button puts it in the game.
    static MenuPlayer Slot(MenuListener listener, RessourcesManager res, string name, string nameKey, string avatarKey, string addKey, string removeKey)
    {
        // The slot starts inactive under the listener. Its add button is a sibling, not a child,
        // so the button stays visible while the slot is hidden.
        var slot = Add<MenuPlayer>(name, listener.transform, false);
        slot.ResManager = res;
        slot.avatar = Picture("Avatar", slot.transform, res.Avatars[0]);
        if (nameKey != null)
        {
            // The rest of the line goes to changeName as typed; the avatar command ignores its
            // argument.
            On(nameKey, slot.gameObject, slot.changeName);
            On(avatarKey, slot.avatar.gameObject, _ => slot.changeAvatar());
        }
        if (addKey != null)
        {
            // Declared before it is assigned so that its own click can hide it. The Remove button
            // is a child of the slot and hides with it.
            Button add = null;
            // The slot is shown before addPlayer is called, and it is hidden before removePlayer
            // is called.
            add = Button("Add" + name, listener.transform, addKey, _ => { slot.gameObject.SetActive(true); add.gameObject.SetActive(false); listener.addPlayer(slot); });
            Button("Remove", slot.transform, removeKey, _ => { slot.gameObject.SetActive(false); add.gameObject.SetActive(true); listener.removePlayer(slot); });
        }
        return slot;
    }

    static WireCard WireCard(string name, char value)
    {
        var card = Add<WireCard>(name);
        card.value = value;
        card.animator = card.gameObject.AddComponent<Animator>();
        // Physics.Raycast looks for this Collider. Host.Prefab then takes the card out of the live
        // objects, so the template itself is never hit, updated or printed.
        card.gameObject.AddComponent<Collider>();
        Host.Prefab(card.gameObject);
        return card;
    }

    static Player PlayerPrefab()
    {
        var player = Add<Player>("Player");
        player.BombPrefab = WireCard("Bomb", 'b');
        player.DefusePrefab = WireCard("Defuse", 'd');
        player.NeutralPrefab = WireCard("Neutral", 'n');
        for (int k = 0; k < 5; k++)
            player.cardsPlaceholders.Add(Make("Card" + (k + 1), player.transform, true, k));
        player.playerLabel = Add<TextMesh>("Label", player.transform);
        player.graphicsPivot = Make("Pivot", player.transform);
        player.border = Material("Border");
        player.borderHighlight = Material("BorderHighlight");
        // The avatar renderer starts with no material, so Content prints nothing for it.
        player.avatarPlane = Renderer("Avatar", player.graphicsPivot.transform, null).gameObject;
        player.model = Renderer("Model", player.graphicsPivot.transform, player.border).gameObject;
        player.currentIcon = Make("CurrentIcon", player.transform, false);
        Host.Prefab(player.gameObject);
        return player;
    }

    // The scenes "PassPlay" and "SoloPlay": the table, its HUD and its screens.
    static void Table(bool solo)
    {
        RessourcesManager res = Common();
        var game = Add<Game>("Game");
        game.gameDeck = game.gameObject.AddComponent<Deck>();
        for (int i = 0; i < 8; i++)
            game.playerSeats.Add(Make("Seat" + (i + 1), null, true, 10 * i, 10));
        GameObject hud = Make("GameHUD");
        game.defuseFoundHUD = Label("DefuseFound", hud.transform, "0");
        game.defuseMaxHUD = Label("DefuseMax", hud.transform);
        for (int r = 1; r <= 4; r++)
            game.currentRoundHUD.Add(Label("Round" + r, hud.transform, "Round " + r));
        game.console = Label("Console", hud.transform);
        // Hidden at first, so its Resume and MainMenu controls are not on screen until the menu is
        // shown.
        var pause = Add<PauseMenu>("PauseMenu", null, false);
        pause.GameManager = game;
        Button("Resume", pause.transform, "Resume", _ => pause.ResumeGame());
        Button("MainMenu", pause.transform, "MainMenu", _ => pause.BackToMainMenu());
        Button("Pause", hud.transform, "Pause", _ => pause.PauseGame());
        // Hidden at first; a click hides it again before NewRound runs.
        game.roundButton = Button("Round", hud.transform, "Round", _ => { game.roundButton.gameObject.SetActive(false); game.NewRound(); }, false);
        // Bound to the game object, which stays active, so "Cut" is available for as long as the
        // table exists.
        On("Cut", game.gameObject, Cut);

        var screen = Add<PlayerScreen>("PlayerScreen", null, false);
        screen.GameManager = game;
        screen.Res = res;
        screen.GameHUD = hud;
        for (int k = 1; k <= 5; k++)
            screen.cardsPlaceholders.Add(Picture("Card" + k, screen.transform, res.WireCards[0]));
        screen.playerNameText = Label("Name", screen.transform);
        screen.avatarImg = Picture("Avatar", screen.transform, res.Avatars[0]);
        screen.roleImg = Picture("Role", screen.transform, res.RoleCards[0]);
        screen.unveilText = Label("Unveil", screen.transform, "Click Show to unveil");
        // Show and Hide share the unveil label, so both are on screen whenever the player screen
        // is.
        On("Show", screen.unveilText.gameObject, _ => screen.unveilCards());
        On("Hide", screen.unveilText.gameObject, _ => screen.hideCards());
        screen.playButton = Button("Play", screen.transform, "Play", _ => screen.endShow());
        screen.nextButton = Button("Next", screen.transform, "Next", _ => screen.nextPlayer());
        game.playerScreen = screen;

        var turn = Add<NewTurnScreen>("NewTurnScreen", null, false);
        turn.GameManager = game;
        turn.Res = res;
        turn.playerNameText = Label("Name", turn.transform);
        turn.avatarIMG = Picture("Avatar", turn.transform, res.Avatars[0]);
        // ConfirmTurn runs before the turn screen is hidden.
        Button("Confirm", turn.transform, "Confirm", _ => { game.ConfirmTurn(); turn.gameObject.SetActive(false); });
        game.newTurnScreen = turn;

        foreach (string name in new[] { "BlueEnd", "RedEnd" })
        {
            // The two end screens are built alike and differ only in name. Each starts hidden,
            // with eight hidden role images that each hold a label and an avatar.
            var end = Add<EndScreen>(name, null, false);
            end.Res = res;
            end.gameHUD = hud;
            end.zcamera = -10;
            for (int k = 1; k <= 8; k++)
            {
                Image role = Picture("Role" + k, end.transform, res.RoleCards[0], false);
                end.playerRoles.Add(role);
                end.playerLabels.Add(Label("Label", role.transform));
                end.playerAvatars.Add(Picture("Avatar", role.transform, res.Avatars[0]));
            }
            Button("Restart", end.transform, "Restart", _ => { end.HideEndScreen(); game.RestartGame(); });
            Button("MainMenu", end.transform, "MainMenu", _ => end.BackToMainMenu());
            if (name == "BlueEnd") game.BlueEnd = end; else game.RedEnd = end;
        }

        // The chat controls exist only in solo play; in pass-and-play, "Chat", "Say" and "Send"
        // report not on screen.
        if (solo)
        {
            var bubble = Add<ChatBubble>("ChatBubble", hud.transform, false);
            bubble.message = Label("Message", bubble.transform);
            game.chatBubble = bubble;
            Button("Chat", hud.transform, "Chat", _ => bubble.gameObject.SetActive(true));
            // The rest of the line goes to AddInchatBubbleText, and only while the bubble is
            // shown.
            On("Say", bubble.message.gameObject, bubble.AddInchatBubbleText);
            Button("Send", bubble.transform, "Send", _ => game.AddChatBubbleInConsole());
        }
    }

    // A mouse click on card place K in front of player NAME, through Input, the camera and Physics into Game.Update.
    static void Cut(string arg)
    {
        // The last space splits the name from the place, so names with spaces work: "Cut Bot 3 2"
        // aims at place 2 of Bot 3. With no space at all, Substring throws and Do prints the
        // message.
        int space = arg.LastIndexOf(' ');
        Player player = UnityEngine.Object.FindObjectOfType<Game>().players.Find(p => p.namePlayer == arg.Substring(0, space));
        if (player == null)
        {
            Console.WriteLine("No player " + arg.Substring(0, space));
            return;
        }
        // ScreenPointToRay adds the camera position back, so the ray starts at the place's x and
        // y, and Raycast picks the collider there that is nearest in z. With the camera at the
        // origin and Card3 at (22, 0, 10), the mouse position is (22, 0, 10).
        Input.mousePosition = player.cardsPlaceholders[int.Parse(arg.Substring(space + 1)) - 1].transform.position - Camera.main.transform.position;
        // The press lasts one frame: Frame clears it at its end, and Settle runs at least that one
        // frame.
        Input.PressMouseButton(0);
    }
}
