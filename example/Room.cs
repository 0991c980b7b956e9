// The engine's part, done by the start: builds Richard's home in code, wiring each object as the
// editor would before the scene load enables it, runs a step of frames for the buttons of one
// typed line, and tells what the screen shows.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Room
{
    /// <summary>
    /// Step passes 1/50 as each frame's time, so every step lasts one second of game time. With
    /// Player.speed 1, holding Right for one step moves Richard exactly one unit.
    /// </summary>
    public const int framesPerStep = 50;
    /// <summary>
    /// These names must match the strings the scripts pass to Input. The example matches typed
    /// words against them, ignoring case.
    /// </summary>
    public static readonly string[] buttons = { "Up", "Down", "Left", "Right", "Interact", "Cancel" };

    /// <summary>
    /// This is the root of every UI object, and Screen walks the tree from here.
    /// </summary>
    static Transform canvas;
    /// <summary>
    /// Each option panel's selector goes in this list, so Show can tell which option a selector
    /// stands on.
    /// </summary>
    static readonly List<GameObject> selectors = new List<GameObject>();
    /// <summary>
    /// These are the objects listed on the Room line of Screen, in creation order.
    /// </summary>
    static readonly List<GameObject> sprites = new List<GameObject>();
    /// <summary>
    /// One shared empty array, used both for the pressed buttons of later frames and for the empty
    /// flag lists.
    /// </summary>
    static readonly string[] none = new string[0];

    public static void Load()
    {
        // Build runs inside Scene.Load before any OnEnable, so every field and child set here
        // already exists when the scripts' OnEnable reads it. IngredientsCabinetController, for
        // example, finds its panel by child index.
        Scene.Load(Build);
    }

    /// <summary>One step of about a second: the buttons are held in every frame and pressed in the first.</summary>
    public static void Step(params string[] held)
    {
        for (int frame = 0; frame < framesPerStep; frame++)
        {
            // The buttons count as pressed only in frame 0. GetButtonDown is therefore true once
            // per step, while GetButton stays true for all 50 frames.
            Scene.Frame(held, frame == 0 ? held : none, 1.0f / framesPerStep);
        }
    }

    static void Build()
    {
        // These lists are static while Scene.Load forgets the old objects, so a reload would
        // otherwise list the previous scene's objects as well.
        selectors.Clear();
        sprites.Clear();

        // This object is created first, and Scene.Frame updates objects in creation order, so its
        // scripts run before every other object's in each frame.
        GameController game = new GameObject("music").AddComponent<GameController>();
        game.audioSource = game.gameObject.AddComponent<AudioSource>();
        // The interact sound gets its own object so that the AudioSource prints "(sound:
        // interact)".
        game.interactSfx = new GameObject("interact").AddComponent<AudioSource>();

        canvas = new GameObject("Canvas").transform;
        // The controller's object has an empty name, so Show prints no prefix for it. The panel's
        // name "Dialog" is what gives each dialog line its "Dialog: " prefix.
        DialogController dialog = Child(canvas, "").AddComponent<DialogController>();
        dialog.panel = Panel(dialog, "Dialog");
        dialog.text = Label(dialog.panel.transform, "");

        TooltipController tooltip = Child(canvas, "").AddComponent<TooltipController>();
        tooltip.panel = Panel(tooltip, "Tooltip");
        tooltip.text = Label(tooltip.panel.transform, "");

        IngredientsCabinetController cabinet = Child(canvas, "").AddComponent<IngredientsCabinetController>();
        // Option order matters: the cabinet treats the last option as exit and every other option
        // as an ingredient named by its label. The tests' Pick walks the options in this same
        // order.
        OptionPanel(cabinet, "Flour", "Yeast", "Salt", "Sugar", "Sourdough", "Exit");
        cabinet.doughIngredients = new[] { "Flour", "Yeast", "Salt" };
        cabinet.trueDoughIngredients = new[] { "Flour", "Sourdough", "Salt" };

        ElectricOvenController oven = Child(canvas, "oven").AddComponent<ElectricOvenController>();
        oven.gameObject.AddComponent<AudioSource>();
        OptionPanel(oven, "Rest time", "Temperature", "Bake time", "Bake", "Exit");

        PushupMinigameController pushup = Child(canvas, "").AddComponent<PushupMinigameController>();
        pushup.panel = Panel(pushup, "Press");
        pushup.keyText = Label(pushup.panel.transform, "");
        pushup.slider = Child(pushup.panel.transform, "").AddComponent<Slider>();
        // The minimum sits at x 0 and the maximum at x 100. Screen reads the bar's x between them,
        // so a bar at x 30 reads as 30%.
        pushup.slider.minGameObject = Child(pushup.slider.transform, "", 0);
        pushup.slider.maxGameObject = Child(pushup.slider.transform, "", 100);
        pushup.slider.barGameObject = Child(pushup.slider.transform, "");

        ConfirmExitDialogController exit = Child(canvas, "").AddComponent<ConfirmExitDialogController>();
        exit.panel = Panel(exit, "");
        // With an unnamed panel, the question shows as a bare line with no prefix.
        Label(exit.panel.transform, "Quit the game? Interact quits, Cancel goes back.");

        // Sprite objects are roots, so Richard starts at 0,0 outside the canvas.
        Player player = Sprite("Richard", 0, 0).AddComponent<Player>();
        player.animator = player.gameObject.AddComponent<Animator>();

        // The things stand in a row on y 0, from x 1 to x 8. Each helper x is where the tests
        // stand Richard to reach a thing.
        Flag fridge = Thing<Flag>("Fridge", 1, "Fridge");
        Grants(fridge, "Refrigerator", "Richard has everything for breakfast in the fridge, but no bread.");
        Flag sink = Thing<Flag>("Sink", 2, "Sink");
        Grants(sink, "Water", "You fill a jug with water.");
        Flag coffee = Thing<Flag>("Coffee machine", 3, "Coffee machine");
        Grants(coffee, "True Coffee", "You brew a strong coffee. Richard drinks it.");
        // This comes after Grants, which sets requiredFlags to the empty array, so the order keeps
        // the coffee machine's need for water.
        coffee.requiredFlags = new[] { "Water" };
        coffee.dialogTextsInactiveFlag = new[] { "The coffee machine needs water." };
        Thing<StartIngredientsCabinetMinigame>("Cabinet", 4, "Ingredients cabinet");
        Thing<BreadPreparationArea>("Counter", 5, "Counter");
        Thing<StartElectricOvenMinigame>("Oven", 6, "Electric oven");
        oven.objectsToActivateWhenFlagIsAcquired = new[] { Sprite("True Bread loaf", 6, 1), Sprite("Bread loaf", 6, 1) };
        Thing<StartPushupMinigame>("Exercise mat", 7, "Exercise mat");
        Television television = Thing<Television>("TV", 8, "TV");
        television.spriteRenderer = television.GetComponent<SpriteRenderer>();
        television.onSprite = new Sprite { name = "TV on" };
        television.cellphoneP = Sprite("Cellphone", 8, 1);
        // These objects are deactivated before Scene.Load enables the root objects. They stay off
        // the Room line until something activates them.
        foreach (GameObject hidden in oven.objectsToActivateWhenFlagIsAcquired.Append(television.cellphoneP))
        {
            hidden.SetActive(false);
        }
    }

    static GameObject Child(Transform parent, string name, float x = 0, float y = 0)
    {
        GameObject gameObject = new GameObject(name);
        // Positions are set after parenting, and they are world positions, so a child ignores
        // where its parent stands.
        gameObject.transform.SetParent(parent);
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    static GameObject Panel(Component owner, string name)
    {
        GameObject panel = Child(owner.transform, name);
        // Panels start inactive. Show skips an inactive panel and everything under it until a
        // controller activates the panel.
        panel.SetActive(false);
        return panel;
    }

    static Text Label(Transform parent, string text)
    {
        Text label = Child(parent, "").AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>Child 0 the panel, whose child 0 is the selector and child 1 the options, each with
    /// a label and, but for Bake and Exit, a value.</summary>
    static void OptionPanel(Component owner, params string[] names)
    {
        GameObject panel = Panel(owner, "");
        selectors.Add(Child(panel.transform, ""));
        Transform options = Child(panel.transform, "").transform;
        for (int i = 0; i < names.Length; i++)
        {
            // Options sit 100 apart on x, so option 2 stands at x 200 and its selector at 200,16.
            Transform option = Child(options, "", 100 * i).transform;
            Label(option, names[i]);
            // Bake and Exit get no value label, so their child 1 does not exist.
            if (names[i] != "Bake" && names[i] != "Exit")
            {
                Label(option, "");
            }
        }
    }

    static GameObject Sprite(string name, float x, float y)
    {
        GameObject gameObject = Child(null, name, x, y);
        gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        sprites.Add(gameObject);
        return gameObject;
    }

    static T Thing<T>(string name, float x, string tooltip) where T : Interactable, new()
    {
        T thing = Sprite(name, x, 0).AddComponent<T>();
        // This is the text TooltipController shows while the thing is the nearest in reach.
        thing.tooltip = tooltip;
        return thing;
    }

    static void Grants(Flag flag, string flagName, string text)
    {
        flag.flagName = flagName;
        // The chained assignment gives all four lists the one shared empty array. Giving one of
        // them a new array later, as the coffee machine does, leaves the others empty.
        flag.requiredFlags = flag.forbiddenFlags = flag.flagsToRemoveWhenFlagIsAcquired = flag.dialogTextsInactiveFlag = none;
        flag.dialogTextsActivateFlag = new[] { text };
        flag.dialogTextsActiveFlag = new[] { "Nothing more to do here." };
        flag.objectsToActivateWhenFlagIsAccquired = flag.objectsToDeactivateWhenFlagIsAccquired = new GameObject[0];
    }

    /// <summary>What the screen shows: the room's sprites, then each open panel's texts, the option
    /// that a selector stands on marked with "> ", and the slider's share.</summary>
    public static List<string> Screen()
    {
        // Only active sprites are listed. Each name comes from the renderer's current sprite, so
        // swapping the sprite changes the line, for example "Richard 0,0".
        List<string> lines = new List<string> { "Room: " + string.Join(" | ", sprites.Where(sprite => sprite.activeInHierarchy)
            .Select(sprite => sprite.GetComponent<SpriteRenderer>().sprite.name + " " + Coordinate(sprite.transform.position.x) + "," + Coordinate(sprite.transform.position.y))) };
        Show(canvas, lines);
        return lines;
    }

    // Adding 0 turns a rounded -0 into 0.
    static string Coordinate(float value) => (System.Math.Round(value, 1) + 0.0).ToString();

    static void Show(Transform transform, List<string> lines)
    {
        // Only activeSelf is checked here, because the recursion never descends into an inactive
        // parent.
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        List<string> texts = new List<string>();
        for (int i = 0; i < transform.childCount; i++)
        {
            // Only the direct children's texts are read, in child order. Empty texts are skipped,
            // so an option whose value is blank shows just its label, and "Rest time" with the
            // value "0m" shows as "Rest time 0m".
            Text text = transform.GetChild(i).GetComponent<Text>();
            if (text != null && text.gameObject.activeSelf && text.text != "")
            {
                texts.Add(text.text);
            }
        }
        if (texts.Count > 0)
        {
            // A selector marks this line when it sits 16 units above this transform, which is the
            // same offset the option panels use for SelectOption.
            bool selected = selectors.Any(selector => selector.activeInHierarchy && Vector3.Distance(selector.transform.position, transform.position + 16 * Vector3.up) < 0.001f);
            // Only named objects, such as "Dialog", "Tooltip" and "Press", get a prefix.
            lines.Add((selected ? "> " : "") + (transform.gameObject.name != "" ? transform.gameObject.name + ": " : "") + string.Join(" ", texts));
        }
        Slider slider = transform.GetComponent<Slider>();
        if (slider != null)
        {
            Vector3 min = slider.minGameObject.transform.position;
            // The share is the bar's x measured from min over the span from min to max. A bar at x
            // 10 gives (10 - 0) / (100 - 0), which prints as "10%".
            lines.Add("Reps done: " + ((slider.barGameObject.transform.position.x - min.x) / (slider.maxGameObject.transform.position.x - min.x)).ToString("0%"));
        }
        // Children are shown after their parent's own line, depth first, so the lines follow the
        // order in which Build created the objects.
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), lines);
        }
    }
}
