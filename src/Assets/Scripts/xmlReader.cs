/*
 * Loads localized strings from an XML TextAsset and writes the selected language's text into the
 * menu, options, setup, solo and rules screens. Reader runs in Awake and turns each <language>
 * element into its own key-to-text dictionary, stored in document order. ValueChangeCheck takes
 * the language picker's index as the position in that list. TranslateText then copies every known
 * key into the matching Text fields and rebuilds the bot difficulty dropdowns. The picker's option
 * order must therefore follow the order of the <language> elements in the XML.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using UnityEngine.UI;

public class xmlReader : MonoBehaviour
{

    /// <summary>
    /// XML source; each &lt;language&gt; element anywhere in it becomes one entry of languages.
    /// </summary>
    public TextAsset dictionary;
    /// <summary>
    /// Filled from the selected language's Name key on each translation; it becomes null if that
    /// language has no Name child.
    /// </summary>
    public string languageName;
    /// <summary>
    /// Index into languages, taken from selectDropdown.value. It must lie between 0 and the number
    /// of parsed languages minus one, or the list indexer in TranslateText throws.
    /// </summary>
    public int currentLanguage;
    /// <summary>
    /// One dictionary per &lt;language&gt; element, in the order Reader met them; position here is
    /// the language number.
    /// </summary>
    List<Dictionary<string, string>> languages = new List<Dictionary<string, string>>();

    public string currDiff;

    /// <summary>
    /// Index each bot dropdown held just before TranslateText rebuilt its options, used to restore
    /// the selection; 0, 1 and 2 are the easy, medium and hard entries.
    /// </summary>
    public int currentDif1;
    public int currentDif2;
    public int currentDif3;
    public int currentDif4;
    public int currentDif5;
    public int currentDif6;
    public int currentDif7;

    /// <summary>
    /// These private strings are out targets for TryGetValue. Each TranslateText call overwrites
    /// them with the current language's text, or with null where the key is absent.
    /// </summary>
    private string solo;
    private string multiplayer;
    private string passPlay;
    private string buttonRules;
    private string credits;
    private string exit;
    private string options;
    public Text textSolo;
    public Text textMultiplayer;
    public Text textPassPlayMenu;
    public Text textButtonsRules;
    public Text textCreditsMenu;
    public Text textExit;
    public Text textOptions;

    private string music;
    private string effects;
    private string lang;
    private string colorBlind;
    public Text textMusic;
    public Text textEffects;
    public Text textLang;
    public Text textColorBlind;

    
    /// <summary>
    /// Language picker; its selected index is read by ValueChangeCheck as the language number.
    /// </summary>
    public Dropdown selectDropdown;


    private string playername;
    private string cardtheme;
    private string start;
    private string warningnumber;
    private string warningname;

    /// <summary>
    /// Eight name placeholders that all receive the same playerName text.
    /// </summary>
    public Text textPlaceholder1;
    public Text textPlaceholder2;
    public Text textPlaceholder3;
    public Text textPlaceholder4;
    public Text textPlaceholder5;
    public Text textPlaceholder6;
    public Text textPlaceholder7;
    public Text textPlaceholder8;
    public Text textCardTheme;
    public Text textStart;
    public Text textWarning;
    public Text textWarningName;
    public Text textPassPlay;
    public Text textCredits;
    public Text textSoloTitle;
    public Text textCardThemeSolo;
    public Text textStartSolo;
    public Text textNameholder;

    private string modEasy;
    private string modMedium;
    private string modHard;
    /// <summary>
    /// Seven bot difficulty dropdowns whose option lists are rebuilt in the chosen language.
    /// </summary>
    public Dropdown DDBot1;
    public Dropdown DDBot2;
    public Dropdown DDBot3;
    public Dropdown DDBot4;
    public Dropdown DDBot5;
    public Dropdown DDBot6;
    public Dropdown DDBot7;
    public Text textSoloWarning;
    public Text textSoloWarningName;


    public Text textRules;

    /// <summary>
    /// Rules page strings. Pages 4, 5 and 6 share page456header and page456text and differ only by
    /// their own extra line.
    /// </summary>
    private string page1header;
    private string page1text;
    private string page2headerM;
    private string page2headerS;
    private string page2textM;
    private string page2textS;
    private string page3header;
    private string page3text;
    private string page456header;
    private string page456text;
    private string page4Safe;
    private string page5Defuse;
    private string page6Bomb;
    private string page7header;
    private string page7text;
    private string page8header;
    private string page8text;

    public Text Page1Header;
    public Text Page1Text;
    public Text Page2HeaderM;
    public Text Page2HeaderS;
    public Text Page2TextM;
    public Text Page2TextS;
    public Text Page3Header;
    public Text Page3Text;
    public Text Page4Header;
    public Text Page4Text;
    public Text Page4Safe;
    public Text Page5Header;
    public Text Page5Text;
    public Text Page5Defuse;
    public Text Page6Header;
    public Text Page6Text;
    public Text Page6Bomb;
    public Text Page7Header;
    public Text Page7Text;
    public Text Page8Header;
    public Text Page8Text;



    /// <summary>
    /// Only parses here; the shown code writes texts to the UI when ValueChangeCheck runs.
    /// </summary>
    private void Awake()
    {
        Reader();
    }

    /// <summary>
    /// Copies every supported key of languages[currentLanguage] into its UI target. A missing key
    /// does not fall back to another language: its field is null and that null is assigned. Every
    /// Text and Dropdown reference is dereferenced without a check, so all must be assigned in the
    /// inspector.
    /// </summary>
    private void TranslateText()
    {
        languages[currentLanguage].TryGetValue("Name", out languageName);
        languages[currentLanguage].TryGetValue("solo", out solo);
        languages[currentLanguage].TryGetValue("multiplayer", out multiplayer);
        languages[currentLanguage].TryGetValue("passPlay", out passPlay);
        languages[currentLanguage].TryGetValue("buttonRules", out buttonRules);
        languages[currentLanguage].TryGetValue("credits", out credits);
        languages[currentLanguage].TryGetValue("exit", out exit);
        languages[currentLanguage].TryGetValue("options", out options);

        // Main menu labels.
        textSolo.text = solo;
        textMultiplayer.text = multiplayer;
        textPassPlayMenu.text = passPlay;
        textButtonsRules.text = buttonRules;
        textCreditsMenu.text = credits;
        textExit.text = exit;
        textOptions.text = options;

        languages[currentLanguage].TryGetValue("music", out music);
        languages[currentLanguage].TryGetValue("effects", out effects);
        languages[currentLanguage].TryGetValue("lang", out lang);
        languages[currentLanguage].TryGetValue("colorBlind", out colorBlind);

        textMusic.text = music;
        textEffects.text = effects;
        textLang.text = lang;
        textColorBlind.text = colorBlind;

        languages[currentLanguage].TryGetValue("playerName", out playername);
        languages[currentLanguage].TryGetValue("cardTheme", out cardtheme);
        languages[currentLanguage].TryGetValue("start", out start);
        languages[currentLanguage].TryGetValue("warningNumber", out warningnumber);
        languages[currentLanguage].TryGetValue("warningName", out warningname);

        // The same playerName string fills all eight placeholders and, below, the solo name field.
        textPlaceholder1.text = playername;
        textPlaceholder2.text = playername;
        textPlaceholder3.text = playername;
        textPlaceholder4.text = playername;
        textPlaceholder5.text = playername;
        textPlaceholder6.text = playername;
        textPlaceholder7.text = playername;
        textPlaceholder8.text = playername;
        textCardTheme.text = cardtheme;
        textStart.text = start;
        textWarning.text = warningnumber;
        textWarningName.text = warningname;
        // Menu strings double as screen titles: passPlay, credits and solo each label both a menu
        // button and a screen.
        textPassPlay.text = passPlay;
        textCredits.text = credits;
        textSoloTitle.text = solo;
        textCardThemeSolo.text = cardtheme ;
        textStartSolo.text = start;
        textNameholder.text = playername;

        languages[currentLanguage].TryGetValue("modEasy", out modEasy);
        languages[currentLanguage].TryGetValue("modMedium", out modMedium);
        languages[currentLanguage].TryGetValue("modHard", out modHard);

        // Options are rebuilt in a fixed order, so index 0 is easy, 1 medium and 2 hard in every
        // language, and a saved index keeps its meaning across languages.
        DDBot1.options.Clear();
        DDBot1.options.Add(new Dropdown.OptionData() { text = modEasy });
        DDBot1.options.Add(new Dropdown.OptionData() { text = modMedium });
        DDBot1.options.Add(new Dropdown.OptionData() { text = modHard });
        // Saving the index, moving value away by one and setting it back makes the dropdown redraw
        // its caption from the freshly added option texts. For example, index 0 becomes 1 and then
        // returns to 0, showing the new language's easy label. Any onValueChanged listeners also
        // see both changes.
        currentDif1 = DDBot1.value;
        DDBot1.value = DDBot1.value + 1;
        DDBot1.value = currentDif1;


        DDBot2.options.Clear();
        DDBot2.options.Add(new Dropdown.OptionData() { text = modEasy });
        DDBot2.options.Add(new Dropdown.OptionData() { text = modMedium });
        DDBot2.options.Add(new Dropdown.OptionData() { text = modHard });
        // Same rebuild and caption refresh as the first bot dropdown.
        currentDif2 = DDBot2.value;
        DDBot2.value = DDBot2.value + 1;
        DDBot2.value = currentDif2;


        DDBot3.options.Clear();
        DDBot3.options.Add(new Dropdown.OptionData() { text = modEasy });
        DDBot3.options.Add(new Dropdown.OptionData() { text = modMedium });
        DDBot3.options.Add(new Dropdown.OptionData() { text = modHard });
        currentDif3 = DDBot3.value;
        DDBot3.value = DDBot3.value + 1;
        DDBot3.value = currentDif3;


        DDBot4.options.Clear();
        DDBot4.options.Add(new Dropdown.OptionData() { text = modEasy });
        DDBot4.options.Add(new Dropdown.OptionData() { text = modMedium });
        DDBot4.options.Add(new Dropdown.OptionData() { text = modHard });
        currentDif4 = DDBot4.value;
        DDBot4.value = DDBot4.value + 1;
        DDBot4.value = currentDif4;


        DDBot5.options.Clear();
        DDBot5.options.Add(new Dropdown.OptionData() { text = modEasy });
        DDBot5.options.Add(new Dropdown.OptionData() { text = modMedium });
        DDBot5.options.Add(new Dropdown.OptionData() { text = modHard });
        currentDif5 = DDBot5.value;
        DDBot5.value = DDBot5.value + 1;
        DDBot5.value = currentDif5;


        DDBot6.options.Clear();
        DDBot6.options.Add(new Dropdown.OptionData() { text = modEasy });
        DDBot6.options.Add(new Dropdown.OptionData() { text = modMedium });
        DDBot6.options.Add(new Dropdown.OptionData() { text = modHard });
        currentDif6 = DDBot6.value;
        DDBot6.value = DDBot6.value + 1;
        DDBot6.value = currentDif6;


        DDBot7.options.Clear();
        DDBot7.options.Add(new Dropdown.OptionData() { text = modEasy });
        DDBot7.options.Add(new Dropdown.OptionData() { text = modMedium });
        DDBot7.options.Add(new Dropdown.OptionData() { text = modHard });
        currentDif7 = DDBot7.value;
        DDBot7.value = DDBot7.value + 1;
        DDBot7.value = currentDif7;

        // The solo screen reuses the warning strings already shown on the earlier setup screen.
        textSoloWarning.text = warningnumber;
        textSoloWarningName.text = warningname;

        // The rules title reuses the menu's buttonRules text.
        textRules.text = buttonRules;

        // Page 2 has separate M and S variants, each with its own header and text key.
        languages[currentLanguage].TryGetValue("page1header", out page1header);
        languages[currentLanguage].TryGetValue("page1text", out page1text);
        languages[currentLanguage].TryGetValue("page2headerM", out page2headerM);
        languages[currentLanguage].TryGetValue("page2headerS", out page2headerS);
        languages[currentLanguage].TryGetValue("page2textM", out page2textM);
        languages[currentLanguage].TryGetValue("page2textS", out page2textS);
        languages[currentLanguage].TryGetValue("page3header", out page3header);
        languages[currentLanguage].TryGetValue("page3text", out page3text);
        languages[currentLanguage].TryGetValue("page456header", out page456header);
        languages[currentLanguage].TryGetValue("page456text", out page456text);
        languages[currentLanguage].TryGetValue("page4Safe", out page4Safe);
        languages[currentLanguage].TryGetValue("page5Defuse", out page5Defuse);
        languages[currentLanguage].TryGetValue("page6Bomb", out page6Bomb);
        languages[currentLanguage].TryGetValue("page7header", out page7header);
        languages[currentLanguage].TryGetValue("page7text", out page7text);
        languages[currentLanguage].TryGetValue("page8header", out page8header);
        languages[currentLanguage].TryGetValue("page8text", out page8text);

        Page1Header.text = page1header;
        Page1Text.text = page1text;
        Page2HeaderM.text = page2headerM;
        Page2HeaderS.text = page2headerS;
        Page2TextM.text = page2textM;
        Page2TextS.text = page2textS;
        Page3Header.text = page3header;
        Page3Text.text = page3text;
        // Pages 4 to 6 receive identical header and body text; only Page4Safe, Page5Defuse and
        // Page6Bomb differ between them.
        Page4Header.text = page456header;
        Page4Text.text = page456text;
        Page4Safe.text = page4Safe;
        Page5Header.text = page456header;
        Page5Text.text = page456text;
        Page5Defuse.text = page5Defuse;
        Page6Header.text = page456header;
        Page6Text.text = page456text;
        Page6Bomb.text = page6Bomb;
        Page7Header.text = page7header;
        Page7Text.text = page7text;
        Page8Header.text = page8header;
        Page8Text.text = page8text;

    }

    /// <summary>
    /// Scratch table for the language being parsed. After Reader finishes, it still refers to the
    /// same dictionary as the last entry of languages.
    /// </summary>
    Dictionary<string, string> obj;

    /// <summary>
    /// Parses dictionary.text into languages. It appends to the list without clearing it, so a
    /// second call would duplicate every language and shift nothing else.
    /// </summary>
    void Reader()
    {
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver stops XmlDocument from fetching external DTDs or entities while loading.
        xmlDoc.XmlResolver = null;
        // Malformed XML makes LoadXml throw an XmlException out of Awake, leaving languages empty.
        xmlDoc.LoadXml(dictionary.text);
        // Returns every element named language at any depth, in document order; this order is what
        // the language numbers refer to.
        XmlNodeList languageItems = xmlDoc.GetElementsByTagName("language");

        foreach (XmlNode languageInfo in languageItems)
        {
            // Direct children only; nested elements count solely through their parent's InnerText.
            XmlNodeList itemcontent = languageInfo.ChildNodes;
            obj = new Dictionary<string, string>();
            foreach (XmlNode content in itemcontent)
            {
                // The name test uses ordinal, case-sensitive string equality. Children with any
                // other name, and non-element nodes such as comments, are skipped. InnerText joins
                // the text of all descendants of the child.
                if (content.Name == "Name")
                {
                    // Dictionary.Add throws if a tag repeats inside one language. Reader then
                    // stops: that language and all later ones are never added, while earlier ones
                    // stay in the list.
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "solo")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "multiplayer")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "passPlay")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "buttonRules")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "credits")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "exit")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "options")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "music")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "effects")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "lang")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "colorBlind")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "playerName")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "cardTheme")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "start")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "warningNumber")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "warningName")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page1header")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page1text")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page2headerM")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page2headerS")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page2textM")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page2textS")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page3header")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page3text")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page456header")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page456text")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page4Safe")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page5Defuse")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page6Bomb")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page7header")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page7text")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page8header")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "page8text")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "modEasy")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "modMedium")
                {
                    obj.Add(content.Name, content.InnerText);
                }
                if (content.Name == "modHard")
                {
                    obj.Add(content.Name, content.InnerText);
                }
            }
            // Added even when no child matched. An empty <language> element still takes an index,
            // which keeps later languages in step with the picker.
            languages.Add(obj);
        }
    }



    /// <summary>
    /// Reads the picker's index as the language number, so 0 picks the first &lt;language&gt;
    /// element and 1 the second, then applies all texts for that language.
    /// </summary>
    public void ValueChangeCheck()
    {
        currentLanguage = selectDropdown.value;
        TranslateText();
    }
}
