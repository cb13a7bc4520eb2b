/*
 * Builds the whole test level in code: a player carrying its ray origins, movement, life, quest,
 * flashback, music and animation components; solid boxes for the floor, walls, upper floor and low
 * ceiling; trigger zones for the stair, home, quests and talkers; and a camera that follows the
 * player. Make creates each object and places it at a world position; Box adds a collider from
 * edge coordinates. The dialogue and pastille objects are stored in static fields because Talk
 * gives the same pair to every talker. Those fields are set near the start of Build, so every Talk
 * call has to come after them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Shared by every StartConversation that Talk creates; they are null until Build assigns them.
    /// </summary>
    static GameObject dialogue;
    static GameObject pastille;

    public static void Build()
    {
        // With a body 1 high centred at y 0.5, the player's feet rest at y 0, which is the top of
        // the Floor box.
        GameObject player = Make("Player", 0, 0.5f, null);
        player.tag = "Player";
        GameObject panel = Make("QuestPanel", 0, 0, null);
        panel.AddComponent<Animator>();
        Text questText = Make("QuestText", 0, 0, panel.transform).AddComponent<Text>();
        // The panel starts hidden, and so does its QuestText child, since activeInHierarchy
        // follows the parent.
        panel.SetActive(false);
        dialogue = Make("DialogueText", 0, 0, null);
        dialogue.AddComponent<Text>();
        pastille = Make("Pastille", 0, 0, null);
        GameObject white = Make("White", 0, 0, null);
        white.AddComponent<Image>();
        GameObject dialog = Make("Dialog", 0, 0, null);
        Dialog dialogScript = dialog.AddComponent<Dialog>();
        dialogScript.textDisplay = dialog.AddComponent<TextMeshProUGUI>();

        BoxCollider2D body = player.AddComponent<BoxCollider2D>();
        // Physics2D.Raycast skips trigger colliders, so the player's own rays, which start inside
        // this box, never hit it; the overlap reports for its trigger zones still happen because
        // pairs count when either box is a trigger.
        body.isTrigger = true;
        body.size = new Vector2(0.5f, 1);
        RCFloor rcfloor = player.AddComponent<RCFloor>();
        // Make takes world coordinates, so with the player at (0, 0.5) this origin sits at its
        // feet, the ceiling origin at its head (y 1), and the horizontal origin at its right edge
        // (x 0.25) at mid height. All three share the name RCOrigin, so Named finds only the first
        // of them.
        rcfloor.RCOrigin = Make("RCOrigin", 0, 0, player.transform).transform;
        rcfloor.distBetweenRays = 0.2f;
        RCCeil rcceil = player.AddComponent<RCCeil>();
        rcceil.RCOrigin = Make("RCOrigin", 0, 1, player.transform).transform;
        rcceil.distBetweenRays = 0.2f;
        RCHor rchor = player.AddComponent<RCHor>();
        rchor.RCOrigin = Make("RCOrigin", 0.25f, 0.5f, player.transform).transform;
        rchor.distBetweenRays = 0.4f;
        VerticalMovement vertical = player.AddComponent<VerticalMovement>();
        // These tuning values are read only by VerticalMovement; the tests assert the outcome of
        // this set, a standing jump that peaks near y 1.82.
        vertical.gravity = -2500;
        vertical.jumpForce = 12;
        vertical.jumpAirDelay = 0.1f;
        vertical.jumpDelay = 0.1f;
        vertical.jumpSlowMult = 0.5f;
        player.AddComponent<HorizontalMovement>().velX = 5;
        StairsMovement stairs = player.AddComponent<StairsMovement>();
        stairs.velx = 2;
        stairs.vely = 2;
        player.AddComponent<OutOfControl>();
        player.AddComponent<Die>();
        timestop life = player.AddComponent<timestop>();
        life.fullLife = 10;
        // Placed at the player's starting point, which the tests expect the player to return to
        // once its life runs out.
        life.start = Make("Start", 0, 0.5f, null).transform;
        // The tests expect this bar's x scale to be life divided by fullLife.
        life.bar = Make("LifeBar", 0, 0, null).transform;
        player.AddComponent<ShowQuests>().questText = questText;
        FlashBacks flashBacks = player.AddComponent<FlashBacks>();
        flashBacks.flashBacksSprites = new[] { new Sprite { name = "Flashback1" }, new Sprite { name = "Flashback2" }, new Sprite { name = "Flashback3" }, new Sprite { name = "Flashback4" } };
        flashBacks.white = white;
        flashBacks.flashBackImage = Make("FlashbackImage", 0, 0, null).AddComponent<Image>();
        flashBacks.sentenceText = Make("FlashbackText", 0, 0, null).AddComponent<Text>();
        MusicClips music = player.AddComponent<MusicClips>();
        music.Agoraphobia = new AudioClip { name = "Agoraphobia" };
        music.Home = new AudioClip { name = "Home" };
        music.Mother = new AudioClip { name = "Mother" };
        music.MainMenu = new AudioClip { name = "MainMenu" };
        music.Out = new AudioClip { name = "Out" };
        music.audSou = player.AddComponent<AudioSource>();
        // The pelvis carries the Animator whose flags Screen prints and the scale that XFlipper
        // changes to face left or right.
        GameObject pelvis = Make("Pelvis", 0, 0.5f, player.transform);
        player.AddComponent<XFlipper>().pelvis = pelvis.transform;
        pelvis.AddComponent<Animator>();
        pelvis.AddComponent<AnimController>();

        // Box takes the left, right, bottom and top edges. The floor's top is y 0; the walls'
        // inner faces at x -5 and x 45 stop a player of half width 0.25 at x -4.75 and x 44.75.
        Box("Floor", -6, 46, -1, 0, false);
        Box("LeftWall", -6, -5, 0, 4, false);
        Box("RightWall", 45, 46, 0, 4, false);
        // A trigger tagged Stairs that spans x 20 to 24.5 and reaches y 5; StairsDown and StairsUp
        // mark its foot and its head at world positions.
        GameObject stair = Box("Stair", 20, 24.5f, 0, 5, true, "Stairs");
        StairsDirection direction = stair.AddComponent<StairsDirection>();
        direction.dir = 1;
        direction.hasFloorOnTop = true;
        Make("StairsDown", 20.5f, 0.6f, stair.transform);
        Make("StairsUp", 24, 3.4f, stair.transform);
        // Its top is y 3, so a player standing on it has a centre at y 3.5.
        Box("UpperFloor", 24.5f, 30, 2.5f, 3, false);
        // Its underside is at y 1.8, so a jump beneath it peaks at a centre height of 1.8 - 0.5 =
        // 1.3.
        Box("LowCeiling", 36, 40, 1.8f, 2.3f, false);

        // Tagged Home; the tests expect life to refill inside this zone and to drain outside it.
        // The player starts inside it.
        Box("Home", -5, 1, 0, 2, true, "Home");
        GameObject tv = Make("TV", -3, 1, null);
        // The TV's talk is the one the game opens with; the tests start it by sending Desactivar
        // to the TV.
        Talk(tv, "Another day at home.", "Maybe I should check the mail.");
        tv.AddComponent<SpriteRenderer>();
        tv.AddComponent<TV>().player = player;
        Make("Negro", -3, 1, tv.transform);
        // The quest chain runs Mail, then BackHome, then Talk, then SomewhereComfortable; each
        // zone holds the quest that must be current and the one that follows it.
        Quest(Box("Mailbox", 5.5f, 6.5f, 0, 2, true, "Quest"), "Mail", "BackHome");
        Quest(Box("Door", -1.5f, -0.5f, 0, 2, true, "Quest"), "BackHome", "Talk");
        // The Neighbour has no tag, unlike the quest zones, and carries the flashbacks as well as
        // a talk.
        GameObject neighbour = Box("Neighbour", 9, 11, 0, 1, true);
        Talk(neighbour, "Oh, hello there.", "You look like you have seen a ghost.");
        neighbour.AddComponent<HasFlashbacks>();
        GameObject friend = Box("Friend", 13, 15, 0, 1, true, "Quest");
        Quest(friend, "Talk", "SomewhereComfortable");
        Talk(friend, "Good to see you out.", "Let's find somewhere calmer.");

        GameObject camera = new GameObject("Camera");
        // A z of -10 keeps the camera in front of the 2D plane; the tests check that following
        // leaves this value unchanged.
        camera.transform.position = new Vector3(0, 0.5f, -10);
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.player = player.transform;
        follow.smoothTimeX = 0.3f;
        follow.smoothTimeY = 0.3f;
        // Its QuitAplication component handles the Escape key in the tests.
        camera.AddComponent<QuitAplication>();
    }

    static GameObject Make(string name, float x, float y, Transform parent)
    {
        // The parent is set before the position, so x and y are world coordinates and
        // localPosition stores the offset from the parent.
        GameObject made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    public static GameObject Box(string name, float x0, float x1, float y0, float y1, bool trigger, string tag = "Untagged")
    {
        // Edge coordinates become a centre and a size: Floor (-6, 46, -1, 0) gives centre (20,
        // -0.5) and size (52, 1).
        GameObject made = Make(name, (x0 + x1) / 2, (y0 + y1) / 2, null);
        made.tag = tag;
        BoxCollider2D box = made.AddComponent<BoxCollider2D>();
        box.size = new Vector2(x1 - x0, y1 - y0);
        box.isTrigger = trigger;
        return made;
    }

    static void Talk(GameObject talker, params string[] lines)
    {
        // Every talker shows its lines through the same dialogue and pastille objects.
        StartConversation conversation = talker.AddComponent<StartConversation>();
        conversation.myConversation = lines;
        conversation.myDialogs = dialogue;
        conversation.myPastille = pastille;
    }

    static void Quest(GameObject zone, string actual, string next)
    {
        // Both names are plain strings, so each zone joins the chain only by matching the
        // neighbouring zones' names.
        ScriptNombreQuest quest = zone.AddComponent<ScriptNombreQuest>();
        quest.ActualQuestName = actual;
        quest.NextQuestName = next;
    }
}
