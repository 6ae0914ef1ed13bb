/*
 * Builds the mood map, Pipes, Locked doors and Car scenes for Scenes.Build. Each method creates
 * the objects and templates its master script uses, sets that script's fields, and puts UI under a
 * Canvas root with the shared Obj, Panel, WithText, Hud and Press helpers. Objects meant to appear
 * later start inactive. Templates made with Prefab are kept out of the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The scenes of the session: the mood map, Pipes, Locked doors and the Car run.</summary>
public static partial class Scenes
{
    /// <summary>
    /// These six names serve both as the Pipes button names and as the argument each button passes
    /// to pipeSelect.
    /// </summary>
    static readonly string[] Pieces = { "Horizontal", "Vertical", "UpLeft", "UpRight", "DownLeft", "DownRight" };

    static Sprite Blank(string name)
    {
        // A 1×1 texture named after the sprite, so sprites can be told apart by name while
        // carrying no art.
        var texture = new Texture2D(1, 1) { name = name };
        return Sprite.Create(texture, new Rect(new Vector2(0, 0), new Vector2(1, 1)), new Vector2(0.5f, 0.5f));
    }

    /// <summary>A HUD element with the "Image" and "Text" children the games colour.</summary>
    static GameObject Hud(string name, GameObject parent)
    {
        // A hidden object with a Text child from WithText and an Image child.
        GameObject hud = WithText(name, parent, false);
        Add<Image>("Image", hud);
        return hud;
    }

    static GameObject[] Bubbles(GameObject parent)
    {
        // Four hidden bubbles in grade order A to D; callers assign them by index 0 to 3.
        return new[] { "AGradeBubble", "BGradeBubble", "CGradeBubble", "DGradeBubble" }.Select(n => Obj(n, parent, false)).ToArray();
    }

    static void MoodMap()
    {
        MapGenerator map = Add<MapGenerator>("MapGenerator");
        // The 25 emoji sprites below match this map's 5 × 5 = 25 cells.
        map.mapSize = new Vector2(5, 5);
        map.outlinePercent = 0.1f;
        map.tileMatPrefab = new Material { name = "tileMatPrefab" };
        map.tilePrefab = Prefab("tilePrefab");
        map.tilePrefab.AddComponent<Renderer>();
        map.tileEmojiPrefab = Prefab("tileEmojiPrefab");
        map.tileEmojiPrefab.AddComponent<Image>();
        map.emojiSprites = Enumerable.Range(0, 25).Select(i => Blank("emoji" + i)).ToArray();
    }

    static void Pipes()
    {
        GameObject canvas = Obj("Canvas");
        PipeMaster master = Add<PipeMaster>("PipeMaster");
        master.background = Add<Image>("background", canvas);
        master.bgm = Add<AudioSource>("bgm");
        GameObject pipes = Obj("Pipes", canvas);
        foreach (string piece in Pieces)
        {
            // Press creates the button; Find then fetches that same child so its Image can be
            // added.
            Press(piece, pipes, master, "pipeSelect", piece);
            pipes.transform.Find(piece).gameObject.AddComponent<Image>();
        }
        Obj("Grid", canvas);
        master.Image = Prefab("Image");
        master.Image.AddComponent<Image>();
        master.ScoreText = Hud("ScoreText", canvas);
        master.TimeText = Hud("TimeText", canvas);
        master.saveMes = Obj("saveMes", canvas);
        // heart1 to heart4 sit under saveMes and are shown or hidden with it.
        for (int i = 1; i <= 4; i++) Obj("heart" + i, master.saveMes);
        GameObject[] bubbles = Bubbles(canvas);
        master.AGradeBubble = bubbles[0]; master.BGradeBubble = bubbles[1]; master.CGradeBubble = bubbles[2]; master.DGradeBubble = bubbles[3];

        // QuestionPanel starts hidden and holds, in child order, Panel, Question, AnswerPanel with
        // Answer1 to Answer4 (each a Button with Text and Image), then Chosen.
        GameObject question = master.questionPanel = Obj("QuestionPanel", canvas, false);
        Add<Image>("Panel", question);
        WithText("Question", question).AddComponent<Image>();
        GameObject answers = Obj("AnswerPanel", question);
        for (int i = 1; i <= 4; i++)
        {
            GameObject answer = WithText("Answer" + i, answers);
            answer.AddComponent<Image>();
            answer.AddComponent<Button>();
        }
        Add<Image>("Chosen", question);
        master.answerPanel = Panel("answerPanel", canvas, "AnswerText");
        master.saveMePanel = Panel("saveMePanel", canvas, "DescriptionText");
        master.sessionEnded = Obj("sessionEnded", canvas, false);
        master.instructionPanel = Panel("instructionPanel", canvas, "Instruction Text");
        master.explainationPanel = Panel("explainationPanel", canvas, "Explaination Text");
    }

    static void LockedDoors()
    {
        GameObject canvas = Obj("Canvas");
        LockedDoorsMaster master = Add<LockedDoorsMaster>("LockedDoorsMaster");
        // It is only placed in the scene; none of its fields is set here.
        Add<AdaptivityManagerDoors>("AdaptivityManagerDoors");
        master.background = Add<Image>("background", canvas);
        master.bgm = Add<AudioSource>("bgm");
        foreach (string row in new[] { "TopRow", "MiddleRow", "BottomRow" }) Obj(row, canvas);
        // Keys gets the same Viewport/Content nesting that List builds.
        Obj("Content", Obj("Viewport", Obj("Keys", canvas)));
        master.ScoreText = Hud("ScoreText", canvas);
        master.TimeText = Hud("TimeText", canvas);
        GameObject[] bubbles = Bubbles(canvas);
        master.AGradeBubble = bubbles[0]; master.BGradeBubble = bubbles[1]; master.CGradeBubble = bubbles[2]; master.DGradeBubble = bubbles[3];
        master.instructionPanel = Panel("instructionPanel", canvas, "Instruction Text");
        master.scoreBonusPanel = Panel("scoreBonusPanel", canvas, "Bonus Text");
        master.explainationPanel = Panel("explainationPanel", canvas, "Explaination Text");
        master.image = Prefab("image");
        master.image.AddComponent<Image>();

        // The door's children in the order DoorScript reads them: 2 the four rewards, 3 to 5 the
        // question bubbles, 6 the eight rewards.
        GameObject door = master.TextDoor = Prefab("TextDoor");
        DoorScript script = door.AddComponent<DoorScript>();
        // Image and doorLock take child indices 0 and 1, so adding a child ahead of them shifts
        // every index the note above lists.
        Add<Image>("Image", door);
        Add<Image>("doorLock", door);
        Rewards("Rewards4", door, 4);
        foreach (string bubble in new[] { "Question", "QuestionCorrect", "QuestionIncorrect" }) WithText(bubble, door, false);
        Rewards("Rewards8", door, 8);
        // rewardsButton comes last, at child index 7, and is wired to showRewards before being
        // hidden.
        script.rewardsButton = Press("rewardsButton", door, script, "showRewards").gameObject;
        script.rewardsButton.SetActive(false);
        // The key template is a field of DoorScript, not of the master, with a Text and an Image
        // child.
        script.key = Prefab("key");
        script.key.AddComponent<KeyScript>();
        Label("Text", script.key);
        Add<Image>("Image", script.key);
    }

    /// <summary>
    /// Builds a hidden panel of Reward1 to RewardN, each with its own Text and a Bubble child that
    /// has a Text too; Rewards4 and Rewards8 differ only in count.
    /// </summary>
    static void Rewards(string name, GameObject door, int count)
    {
        GameObject panel = Obj(name, door, false);
        for (int i = 1; i <= count; i++)
        {
            GameObject reward = WithText("Reward" + i, panel);
            WithText("Bubble", reward);
        }
    }

    static void Car()
    {
        GameObject canvas = Obj("Canvas");
        ManagerScript manager = Add<ManagerScript>("Manager");
        // Eleven ground tiles ten units apart: i = 0 is Ground at z 0, i = 3 is Ground (3) at z
        // 30, up to z 100.
        for (int i = 0; i <= 10; i++) Scenery(i == 0 ? "Ground" : "Ground (" + i + ")", 0, i * 10);
        foreach (string side in new[] { "L", "R" })
            for (int i = 0; i < 2; i++) Scenery("SwampEnvironment" + side + (i == 0 ? "" : " (1)"), side == "L" ? -10 : 10, i * 72);
        manager.ground = Prefab("ground");
        manager.environmentL = Prefab("environmentL");
        manager.environmentR = Prefab("environmentR");
        manager.coin = Prefab("coin");
        // The coin and obstacle templates are told apart by tag, Coin and Obstacle, and each
        // carries a BoxCollider.
        manager.coin.tag = "Coin";
        manager.coin.AddComponent<CoinScript>();
        manager.coin.AddComponent<BoxCollider>();
        manager.obstacle = Prefab("obstacle");
        manager.obstacle.tag = "Obstacle";
        manager.obstacle.AddComponent<BoxCollider>();

        GameObject car = Obj("Car");
        // The car sits half a unit up, the scenery at y -0.5 half a unit down, and is scaled to 2
        // by 1 by 4.
        car.transform.localPosition = new Vector3(0, 0.5f, 0);
        car.transform.localScale = new Vector3(2, 1, 4);
        CarScript carScript = car.AddComponent<CarScript>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<BoxCollider>();
        // A named material is set, so code that reads the car's material finds one rather than
        // null.
        car.AddComponent<Renderer>().material = new Material { name = "carMaterial" };
        carScript.slowDown = car.AddComponent<AudioSource>();
        Add<follow_the_car>("follow_the_car");

        manager.bgm = Add<AudioSource>("bgm");
        manager.speedUp = Add<AudioSource>("speedUp");
        // Score and time are plain Text objects here, not Hud elements; the theme manager below is
        // given these same Text components.
        manager.ScoreText = Add<Text>("ScoreText", canvas).gameObject;
        manager.TimeText = Add<Text>("TimeText", canvas).gameObject;
        manager.instructionPanel = Panel("instructionPanel", canvas, "Instruction Text");
        manager.explainationPanel = Panel("explainationPanel", canvas, "Explaination Text");
        manager.scorePanel = Panel("scorePanel", canvas, "Score Text");
        manager.questionPanel = Panel("questionPanel", canvas, "Text");
        // The answer labels sit inside questionPanel, so they are hidden and shown along with it.
        GameObject answers = Obj("AnswerPanel", manager.questionPanel);
        for (int i = 1; i <= 4; i++) Label("answer" + i, answers);

        AdaptivityManagerCar theme = Add<AdaptivityManagerCar>("AdaptivityManagerCar");
        theme.groundMAT = new Material { name = "groundMAT" };
        theme.lavaGround = new Texture2D(1, 1) { name = "lavaGround" };
        theme.lavaGroundBlack = new Texture2D(1, 1) { name = "lavaGroundBlack" };
        theme.greenGround = new Texture2D(1, 1) { name = "greenGround" };
        theme.orangeSkyBox = new Material { name = "orangeSkyBox" };
        theme.defaultSkyBox = new Material { name = "defaultSkyBox" };
        theme.directionalLight = Obj("directionalLight");
        theme.orangeLight = Obj("orangeLight");
        // Both car models are children of Car and start active.
        theme.chillCar = Obj("chillCar", car);
        theme.lamboCar = Obj("lamboCar", car);
        theme.distanceImage = Add<Image>("distanceImage", canvas);
        theme.timeImage = Add<Image>("timeImage", canvas);
        theme.distanceText = manager.ScoreText.GetComponent<Text>();
        theme.timeText = manager.TimeText.GetComponent<Text>();
    }

    static void Scenery(string name, float x, float z)
    {
        // Every scenery piece sits at y -0.5, below the car at y 0.5.
        Obj(name).transform.localPosition = new Vector3(x, -0.5f, z);
    }
}
