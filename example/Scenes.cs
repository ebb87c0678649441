// The game's scenes as the Unity editor holds them: each builds its objects in code, with the
// serialized values a designer gives them in the inspector.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The names must match the strings the game passes to scene loading. An unknown name is logged
    /// and builds nothing.
    /// </summary>
    public static void Build(string scene)
    {
        Debug.Log("Scene " + scene + " loaded");
        switch (scene)
        {
            case "Story":
                Story();
                break;
            case "Game Select":
                Make("Loader").AddComponent<SceneLoader>();
                Make("NewGame").AddComponent<NewGameButton>();
                Make("Quit").AddComponent<QuitButton>();
                break;
            case "Game":
                Game();
                break;
            case "Carrier":
                // Nothing is built here: reaching this scene is the end of the demo.
                Debug.Log("The end of the demo");
                break;
            default:
                Debug.Log("There is no scene " + scene);
                break;
        }
    }

    /// <summary>
    /// Every object starts at z 0 and, unless a parent is given, at the root.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, string tag = "Untagged", Transform parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.tag = tag;
        gameObject.transform.position = new Vector3(x, y, 0f);
        gameObject.transform.parent = parent;
        return gameObject;
    }

    static void Story()
    {
        GameObject canvas = Make("Canvas");
        StoryDialogueManager story = Make("Story").AddComponent<StoryDialogueManager>();
        story.DisplayText = Make("Text", parent: canvas.transform).AddComponent<TextMeshProUGUI>();
        story.TextCanvas = canvas;
        // The fields are public, so they are assigned directly. Host.Set is needed only for
        // private serialized fields.
        story.sentences = new[] { "The wall has no top that anyone has seen.", "Rest, aim, leap, and hold on.", "Climb." };
        Make("Loader").AddComponent<SceneLoader>();
    }

    static void Game()
    {
        GameObject player = Make("Player", 0f, 0f, "player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        Launcher launcher = player.AddComponent<Launcher>();
        GameObject aim = Make("HitSlider");
        // Host.Set takes name and value pairs for private serialized fields and returns the
        // component, so it can be kept in a variable. The names must match the field names
        // exactly.
        HitSlider hitSlider = Host.Set(aim.AddComponent<HitSlider>(), "launcher", launcher, "slider", aim.AddComponent<Slider>());
        // The aiming UI starts hidden.
        aim.SetActive(false);
        // The real hands sit either side of the player and a little above it. Hand builds a
        // grabbing hand at each one's position.
        GameObject realHand = Make("RealHand", -0.4f, 0.6f);
        GameObject realHand1 = Make("RealHand1", 0.4f, 0.6f);
        // "torqueMultipler" is spelled as the field is named, because fields are found by name.
        Host.Set(launcher, "player", player, "gameStatus", Make("GameStatus").AddComponent<GameStatus>(), "hitSlider", hitSlider,
            "powerMultiplier", 10f, "torqueMultipler", 3000f, "hand", Hand("Hand", realHand, launcher), "realHand", realHand,
            "hand1", Hand("Hand1", realHand1, launcher), "realHand1", realHand1, "latchedGrabRadius", 0.2f);

        GameObject ui = Make("UI");
        GameObject menu = Make("Menu", parent: ui.transform);
        // "Menu" is capitalised to match UIManager's field name.
        Host.Set(ui.AddComponent<UIManager>(), "Menu", menu, "jumpsText", Make("JumpsText", parent: menu.transform).AddComponent<TextMeshProUGUI>(),
            "fallsText", Make("FallsText", parent: menu.transform).AddComponent<TextMeshProUGUI>());
        menu.SetActive(false);
        GameObject music = Make("Music");
        // Volume is volumeMultiplayer times InverseLerp(0, 50, player y). At y 0 it is silent, at
        // y 25 it is 0.5, and from y 50 up it is full.
        IncreaseVolumeWithHeight volume = Host.Set(music.AddComponent<IncreaseVolumeWithHeight>(), "audioSource", music.AddComponent<AudioSource>(), "player", player.transform);
        GameObject volumeSlider = Make("Volume");
        volumeSlider.AddComponent<Slider>();
        Host.Set(volumeSlider.AddComponent<VolumeSlider>(), "iVWH", volume);
        Make("Quit").AddComponent<QuitButton>();
        Make("Loader").AddComponent<SceneLoader>();

        // AddComponent returns the Rigidbody2D, so .gameObject returns to the block to add its
        // collider. The "block" tag is what Grabber's trigger looks for.
        Make("Block", 3f, 0f, "block").AddComponent<Rigidbody2D>().gameObject.AddComponent<Collider2D>();
        GameObject turnedBlock = Make("TurnedBlock", -3f, 2f, "block");
        // Turned a quarter turn about z.
        turnedBlock.transform.eulerAngles = new Vector3(0f, 0f, 90f);
        turnedBlock.AddComponent<Rigidbody2D>().gameObject.AddComponent<Collider2D>();
        // The wind sits at height 10 and the end trigger at 60, which is above the 50 where the
        // music reaches full volume.
        Trigger("Wind", 0f, 10f).AddComponent<WindArea>();
        Trigger("End", 0f, 60f).AddComponent<TerminationStarter>();
        GameObject darkness = Make("Darkness");
        SpriteRenderer filter = darkness.AddComponent<SpriteRenderer>();
        // Alpha starts at 0, so FadeIn climbs from clear. With fadeTime 2, alpha gains deltaTime/2
        // each frame and reaches 1 after two seconds, then the demo ends.
        filter.color = new Color(0f, 0f, 0f, 0f);
        Host.Set(darkness.AddComponent<DarknessFilter>(), "darkness", filter);
        GameObject popper = Trigger("Popper", 5f, 3f);
        Host.Set(popper.AddComponent<Popper>(), "animator", popper.AddComponent<Animator>());
        GameObject lamp = Make("Lamp", -5f, 5f);
        Host.Set(lamp.AddComponent<Pulse>(), "light", lamp.AddComponent<Light>(), "maxWaitTime", 3f);
        Host.Set(Make("Rotator", 6f, 8f).AddComponent<Rotator>(), "rotateDegrees", 90f, "waitTime", 1f, "rotateSpeed", 45f);
        GameObject pulser = Make("Pulser", -6f, 8f);
        Host.Set(pulser.AddComponent<ScalePulser>(), "pulserTransform", pulser.transform, "pulseOutSpeed", 1f, "pulseBackSpeed", 0.5f);
        GameObject door = Make("Door", 2f, 12f);
        door.AddComponent<HingeJoint2D>();
        // The negative closeSpeed turns the door the opposite way to opening.
        Host.Set(door.AddComponent<SwingingDoor>(), "openSpeed", 90f, "closeSpeed", -90f);
        GameObject sign = Make("Sign", 0f, 2f);
        SpriteRenderer signSprite = sign.AddComponent<SpriteRenderer>();
        // The sign's sprite starts disabled; enabledOnPlay holds it as enableObject.
        signSprite.enabled = false;
        Host.Set(sign.AddComponent<enabledOnPlay>(), "enableObject", signSprite);
    }

    // A hand with its real hand as child; its grab joints wait disabled until a grab.
    static Grabber Hand(string name, GameObject realHand, Launcher launcher)
    {
        // The hand is placed where the real hand is before the real hand is made its child.
        GameObject hand = Make(name, realHand.transform.position.x, realHand.transform.position.y);
        realHand.transform.parent = hand.transform;
        hand.AddComponent<Rigidbody2D>();
        CircleCollider2D trigger = hand.AddComponent<CircleCollider2D>();
        // A trigger, so it reports blocks through Grabber's OnTriggerEnter2D without pushing them.
        // Grabber.Update copies grabRadius into its radius every frame.
        trigger.isTrigger = true;
        HingeJoint2D grabJoint = hand.AddComponent<HingeJoint2D>();
        FixedJoint2D grabFixedJoint = hand.AddComponent<FixedJoint2D>();
        // Both joints stay off until a grab.
        grabJoint.enabled = grabFixedJoint.enabled = false;
        return Host.Set(hand.AddComponent<Grabber>(), "launcher", launcher, "realHand", realHand, "grabTrigger", trigger,
            "grabJoint", grabJoint, "grabFixedJoint", grabFixedJoint, "grabRadius", 0.5f);
    }

    static GameObject Trigger(string name, float x, float y)
    {
        GameObject gameObject = Make(name, x, y);
        // Each trigger zone is a plain Collider2D marked as a trigger.
        gameObject.AddComponent<Collider2D>().isTrigger = true;
        return gameObject;
    }
}
