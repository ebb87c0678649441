using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each job the game offers, through the example's scenes and typed lines, then the
// rules the jobs rest on. Each test has its own data folder and a fresh scene.
public class JobTests
{
    /// <summary>
    /// xunit builds a new JobTests for every test, so each test saves into a fresh random folder
    /// under the temp path, which the persistentDataPath getter creates on first read. The assembly
    /// turns off parallel runs because Host, Input, PlayerPrefs and Application are static and
    /// shared by every test.
    /// </summary>
    public JobTests()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }

    /// <summary>
    /// Looks the object up by name on each call and takes its first component of type T. Like the
    /// properties below, it re-reads after every Example.Load, since Host.Load clears Host.Objects
    /// and the old objects are gone.
    /// </summary>
    static T Get<T>(string name) => Example.Find(name).GetComponent<T>();
    static Launcher Launcher => Get<Launcher>("Player");
    static Rigidbody2D Body => Get<Rigidbody2D>("Player");
    static Transform Player => Example.Find("Player").transform;
    static GameStatus Status => Get<GameStatus>("GameStatus");

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Example.Command(line);
        }
    }

    /// <summary>
    /// Sets up a player in the air for the tests that need one: load Game, wait while aiming, then
    /// launch with Fire1, as RestAimsAndFire1Launches checks in detail.
    /// </summary>
    static void Flying()
    {
        Example.Load("Game");
        Run("", "wait 0.3", "Fire1");
    }

    [Fact]
    public void RestAimsAndFire1Launches()
    {
        Example.Load("Game");
        Run("", "Horizontal=1", "wait 0.3");
        Slider power = Get<Slider>("HitSlider");
        // The power slider is read three times while aiming. The checks at the end need the value
        // to climb from the first reading to the second and then fall again by the third.
        float rising = power.value;
        Run("wait 0.8");
        float high = power.value;
        Run("wait 0.5");
        // Aiming has begun and a save file exists before any launch.
        Assert.True(Get<HitSlider>("HitSlider").aiming && SaveSystem.fileExists());
        Assert.True(high > rising && power.value < high);
        Run("Fire1");
        // The expected launch angle is 90 degrees less 90 times one frame's deltaTime: 90 - 1.8 =
        // 88.2 degrees. The expected speed is ten times the slider value, split into x and y by
        // cosine and sine and matched to three decimals.
        float direction = (90f - 90f * Time.deltaTime) * Mathf.Deg2Rad;
        Assert.Equal(power.value * 10f * Mathf.Cos(direction), Body.velocity.x, 3);
        Assert.Equal(power.value * 10f * Mathf.Sin(direction), Body.velocity.y, 3);
        Assert.Equal(1, Status.jumps);
        Assert.False(Example.Find("HitSlider").activeSelf);
        Assert.True(Launcher.launching);
    }

    [Fact]
    public void TakeOffMoreThanHalfBelowThePreviousCountsAFall()
    {
        Flying();
        // A take-off 0.5 below the previous one leaves falls at 0, and one 1.01 below raises it to
        // 1. The boundary this test fixes lies between those two drops.
        Run("move Player 0 -0.5", "stop Player", "Fire1");
        Assert.Equal(0, Status.falls);
        Run("move Player 0 -1.01", "stop Player", "Fire1");
        Assert.Equal(1, Status.falls);
    }

    [Fact]
    public void SpinStopsGrowingAt360EitherWay()
    {
        Flying();
        // Ten frames of Horizontal=1 must bring angularVelocity to -360 or below, and an eleventh
        // must leave it as it was. A positive axis spins the body the negative way.
        Run(Enumerable.Repeat("Horizontal=1", 10).ToArray());
        float capped = Body.angularVelocity;
        Run("Horizontal=1");
        Assert.True(capped <= -360f && Body.angularVelocity == capped);
        // Twenty frames the other way first undo the negative spin and then must reach the +360
        // cap, which again must not grow.
        Run(Enumerable.Repeat("Horizontal=-1", 20).ToArray());
        capped = Body.angularVelocity;
        Run("Horizontal=-1");
        Assert.True(capped >= 360f && Body.angularVelocity == capped);
    }

    [Fact]
    public void HandGrabsATurnedBlockAtTheContactPointAndSwings()
    {
        Flying();
        Run("move TurnedBlock -2.4 -0.4", "touch Hand TurnedBlock");
        HingeJoint2D joint = Get<Grabber>("Hand").grabJoint;
        Assert.True(Get<Grabber>("Hand").grabbing && joint.enabled);
        Assert.Same(Get<Rigidbody2D>("TurnedBlock"), joint.connectedBody);
        Assert.Equal(1f, joint.connectedAnchor.x, 3);
        Assert.Equal(-2f, joint.connectedAnchor.y, 3);
        // One frame of Horizontal=1 while hanging turns the player to z = 1 degree. Transform
        // keeps z between 0 and 360, so the same turn the other way would read 359.
        Run("Horizontal=1");
        Assert.Equal(1f, Player.eulerAngles.z, 3);
    }

    [Fact]
    public void BothHandsOnBlocksLatchAndAimAgain()
    {
        Flying();
        Run("touch Hand Block", "touch Hand1 Block");
        Grabber hand1 = Get<Grabber>("Hand1");
        // The three flags together form the mask expected on a latched body and hand. Assert.Equal
        // compares the whole value, so an extra or missing flag fails.
        RigidbodyConstraints2D frozen = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        Assert.True(Launcher.latching && Get<Grabber>("Hand").grabbing && hand1.grabbing);
        Assert.Equal(Vector2.zero, Body.velocity);
        Assert.Equal(frozen, Body.constraints);
        Assert.Equal(frozen, Get<Rigidbody2D>("Hand1").constraints);
        Assert.True(hand1.grabFixedJoint.enabled && !hand1.grabJoint.enabled);
        Assert.Same(Get<Rigidbody2D>("Block"), hand1.grabFixedJoint.connectedBody);
        // A latched hand's radius is 0.2; UngrabReleasesEveryHandAndRestoresItsRadius checks that
        // it returns to 0.5.
        Assert.Equal(0.2f, Get<CircleCollider2D>("Hand1").radius);
        Assert.Same(Example.Find("Block").transform, Player.parent);
        Assert.True(Get<HitSlider>("HitSlider").aiming);
        Run("Fire1");
        Assert.False(hand1.grabbing || hand1.grabFixedJoint.enabled);
    }

    [Fact]
    public void UngrabReleasesEveryHandAndRestoresItsRadius()
    {
        Flying();
        Run("touch Hand Block", "touch Hand1 Block", "Ungrab");
        foreach (string name in new[] { "Hand", "Hand1" })
        {
            Grabber hand = Get<Grabber>(name);
            Assert.False(hand.grabbing || hand.grabJoint.enabled || hand.grabFixedJoint.enabled);
            Assert.Equal(0.5f, Get<CircleCollider2D>(name).radius);
            Assert.Equal(RigidbodyConstraints2D.None, Get<Rigidbody2D>(name).constraints);
        }
        Assert.False(Launcher.grabbing || Launcher.latching);
        Assert.Null(Player.parent);
    }

    [Fact]
    public void AHandFartherThanOneAndAHalfFromTheBodyLetsGo()
    {
        Flying();
        // The two moves differ by only 0.02 in x: the first must keep the grip and the second must
        // end it, so the release distance lies between them.
        Run("touch Hand TurnedBlock", "move Player 1.09 0.6");
        Assert.True(Get<Grabber>("Hand").grabbing);
        Run("move Player 1.11 0.6");
        Assert.False(Get<Grabber>("Hand").grabbing);
    }

    [Fact]
    public void TouchingABlockParentsThePlayerAndLeavingUnparents()
    {
        Example.Load("Game");
        Run("touch Player Block");
        Assert.Same(Example.Find("Block").transform, Player.parent);
        Run("leave Player Block");
        Assert.Null(Player.parent);
    }

    [Fact]
    public void ARestIsSavedAndTheNextGameContinuesFromIt()
    {
        Flying();
        Player.eulerAngles = new Vector3(0f, 0f, 30f);
        Run("move Player 2 3", "stop Player");
        // ToJson writes compact JSON with no space after the colon, so this exact substring shows
        // the single jump was saved.
        Assert.Contains("\"jumps\":1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "GameData.txt")));
        Example.Load("Game");
        Run("");
        // Comparing through ToString rounds to two decimals, so the position only has to match to
        // within that rounding.
        Assert.Equal("(2.00, 3.00, 0.00)", Player.position.ToString());
        Assert.Equal(30f, Player.eulerAngles.z, 3);
        Assert.Equal(1, Status.jumps);
    }

    [Fact]
    public void AMissingOrUnreadableSaveLoadsAsNull()
    {
        Assert.Null(SaveSystem.LoadData(null));
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "GameData.txt"), "{ not json");
        // Text that is not valid JSON must also load as null rather than throw.
        Assert.Null(SaveSystem.LoadData(null));
    }

    [Fact]
    public void NewGameDeletesTheSaveSoTheNextGameStartsFresh()
    {
        Flying();
        Run("stop Player");
        Example.Load("Game Select");
        Run("click NewGame NewGame");
        Assert.False(SaveSystem.fileExists());
        // The empty line runs a frame, which calls Start in the new Game scene. Zero jumps there
        // shows that the save deleted by NewGame was not read back.
        Run("click Loader LoadGame", "");
        Assert.Equal(0, Status.jumps);
    }

    [Fact]
    public void CancelTogglesThePauseMenuWithTheStats()
    {
        Flying();
        Run("Cancel");
        Assert.True(Example.Find("Menu").activeSelf);
        Assert.Equal("1 Jumps", Get<TextMeshProUGUI>("JumpsText").text);
        Assert.Equal("0 Falls", Get<TextMeshProUGUI>("FallsText").text);
        Run("Cancel");
        Assert.False(Example.Find("Menu").activeSelf);
    }

    [Fact]
    public void VolumeFollowsTheSliderAndTheHeight()
    {
        // PlayerPrefs lives in static memory across tests, so the value is set before the load for
        // the slider to start at 0.5.
        PlayerPrefs.SetFloat("volume", 0.5f);
        Example.Load("Game");
        Run("");
        Assert.Equal(0.5f, Get<Slider>("Volume").value);
        Run("slide Volume 0.8", "move Player 0 25");
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("volume"));
        // 0.4 is half of the slider's 0.8, so at a height of 25 the music must play at half the
        // chosen level.
        Assert.Equal(0.4f, Get<AudioSource>("Music").volume, 3);
    }

    [Fact]
    public void StoryTypesEachSentenceThenFadesAndLoadsGameSelect()
    {
        Example.Load("Story");
        StoryDialogueManager story = Get<StoryDialogueManager>("Story");
        TextMeshProUGUI text = story.DisplayText;
        Run("wait 0.1");
        // Assert.StartsWith takes the expected start first, so this checks that the first sentence
        // begins with the text shown so far. The next line requires that text to be still
        // incomplete.
        Assert.StartsWith(text.text, story.sentences[0]);
        Assert.NotEqual(story.sentences[0], text.text);
        Run("wait 1.5");
        Assert.Equal(story.sentences[0], text.text);
        Run("wait 10");
        // Color has no equality operator, so Assert.Equal compares the four channels exactly
        // through the struct's Equals.
        Assert.Equal(Color.black, text.color);
        Assert.Equal("Game Select", Host.Scene);
        Example.Load("Story");
        // Fire1 must bring Game Select within two seconds, far sooner than the full story took
        // above.
        Run("Fire1", "wait 2");
        Assert.Equal("Game Select", Host.Scene);
    }

    [Fact]
    public void SceneLoaderLoadsEachSceneAndQuitEndsTheGame()
    {
        Example.Load("Game Select");
        Run("click Loader LoadGame");
        Assert.Equal("Game", Host.Scene);
        Run("click Loader LoadSelect");
        Assert.Equal("Game Select", Host.Scene);
        bool quit = false;
        // Application.Quit only raises quitting, so a handler records it. The handler is removed
        // at once because the event is static and outlives this test.
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        Run("click Quit Quit");
        Application.quitting -= quitting;
        Assert.True(quit);
        Run("click Loader TerminateDemo");
        Assert.Equal("Carrier", Host.Scene);
    }

    [Fact]
    public void WindPushesThePlayerEachStep()
    {
        Example.Load("Game");
        Run("", "touch Player Wind", "");
        // The push is -10 per second over one 0.02-second step: -10 × 0.02 = -0.2, matched to four
        // decimals.
        Assert.Equal(-10f * Time.deltaTime, Body.velocity.x, 4);
    }

    [Fact]
    public void PlayerEnteringTheEndFadesToDarkThenLoadsCarrier()
    {
        Example.Load("Game");
        SpriteRenderer darkness = Get<SpriteRenderer>("Darkness");
        Run("touch Player End", "wait 1");
        // After one second the darkness must be about half opaque. After 2.1 seconds in all it
        // must be fully opaque and Carrier must be loaded.
        Assert.InRange(darkness.color.a, 0.4f, 0.6f);
        Run("wait 1.1");
        Assert.Equal(1f, darkness.color.a);
        Assert.Equal("Carrier", Host.Scene);
    }

    [Fact]
    public void WindAndTheEndIgnoreWhatIsNotThePlayer()
    {
        Example.Load("Game");
        Run("touch Block Wind", "touch Block End", "wait 0.5");
        Assert.Equal(Vector2.zero, Get<Rigidbody2D>("Block").velocity);
        Assert.Equal(0f, Get<SpriteRenderer>("Darkness").color.a);
    }

    [Fact]
    public void PopperKnowsWhileAColliderIsNear()
    {
        Example.Load("Game");
        // A Block, not the player, sets playerNear here, so any collider near the Popper counts.
        Run("", "touch Block Popper");
        Assert.True(Get<Animator>("Popper").GetBool("playerNear"));
        Run("leave Block Popper");
        Assert.False(Get<Animator>("Popper").GetBool("playerNear"));
    }

    [Fact]
    public void LightPulsesUpToMaxAndDownToMin()
    {
        Example.Load("Game");
        Light light = Get<Light>("Lamp");
        float highest = 0f;
        float lowestAfterHighest = 3f;
        // 600 frames of 0.02 seconds cover 12 seconds. lowestAfterHighest stays 3 until the
        // intensity first reaches 3, so it records only the lowest value after that peak.
        for (int frame = 0; frame < 600; frame++)
        {
            Run("");
            highest = Math.Max(highest, light.intensity);
            lowestAfterHighest = highest >= 3f ? Math.Min(lowestAfterHighest, light.intensity) : 3f;
        }
        Assert.True(highest >= 3f && lowestAfterHighest <= 1f);
    }

    [Fact]
    public void RotatorTurnsAfterItsWait()
    {
        Example.Load("Game");
        Transform rotator = Example.Find("Rotator").transform;
        Run("wait 0.9");
        // Nothing turns in the first 0.9 seconds. Once turning starts, one more second must add 45
        // degrees, matched to one decimal.
        Assert.Equal(0f, rotator.eulerAngles.z);
        Run("wait 0.2");
        float turned = rotator.eulerAngles.z;
        Run("wait 1");
        Assert.Equal(turned + 45f, rotator.eulerAngles.z, 1);
    }

    [Fact]
    public void ScaleGrowsAtOutSpeedAndShrinksAtBackSpeed()
    {
        Example.Load("Game");
        Transform pulser = Example.Find("Pulser").transform;
        Run("wait 1");
        // The scale must reach 2 after one second and come back to 1.5 one second later, each to
        // one decimal.
        Assert.Equal(2f, pulser.localScale.x, 1);
        Run("wait 1");
        Assert.Equal(1.5f, pulser.localScale.x, 1);
    }

    [Fact]
    public void DoorOpensOnceUntilClosed()
    {
        Example.Load("Game");
        HingeJoint2D hinge = Get<HingeJoint2D>("Door");
        Run("", "click Door OpenDoor");
        Assert.Equal(90f, hinge.motor.motorSpeed);
        // The motor is reset to a default JointMotor2D, whose speed is 0. A second OpenDoor that
        // leaves it at 0 shows that opening has no effect while the door is open.
        hinge.motor = new JointMotor2D();
        Run("click Door OpenDoor");
        Assert.Equal(0f, hinge.motor.motorSpeed);
        Run("click Door CloseDoor");
        Assert.Equal(-90f, hinge.motor.motorSpeed);
    }

    [Fact]
    public void SpriteIsEnabledWhenPlayStarts()
    {
        Example.Load("Game");
        SpriteRenderer sign = Get<SpriteRenderer>("Sign");
        // No frame has run yet, and Host.Frame is what calls Start, so the sign is still disabled.
        // One frame must enable it.
        Assert.False(sign.enabled);
        Run("");
        Assert.True(sign.enabled);
    }
}
