/*
 * End-to-end checks of the Game scene and the scripts it is built from. Each test loads a scene or
 * builds objects by hand, then drives the player with short command strings through Do. It
 * advances simulated time with Run, Engine.Frame or RunUntil, then asserts on positions, component
 * state, the loaded scene and the save file at SavePath. Some tests carry state from one Load to
 * the next through that save, so the order of Load, actions and checks inside a test matters.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// A property rather than a field, so each read searches again and finds the camera of the
    /// scene loaded last.
    /// </summary>
    static FollowPlayer Camera => Find<FollowPlayer>();

    [Fact]
    public void TheCameraFollowsEasesToATriggersPointAndFollowsAPlayerOutOfView()
    {
        Load("Game");
        // The trigger sits at x 3, a short walk right of the player, and camPos is the fixed point
        // the camera eases to once the player reaches it.
        GameObject trigger = Scenes.Make("Camera Trigger", 3, 1);
        Scenes.Box(trigger, 1, 4, trigger: true);
        trigger.AddComponent<CameraTrigger>().Set("camPos", new Vector3(3, 2, -10));
        Do("ungrab", "move 1");
        // At the walking speed of 1 asserted in the launcher tests, 2 s carries the player to
        // about x 2, short of the trigger. The camera therefore still follows, trailing by under
        // 0.1.
        Run(2f);
        Assert.InRange(Camera.transform.position.x, Player.transform.position.x - 0.1f, Player.transform.position.x);
        // By about x 4 the trigger has been crossed, so the camera has stopped following and rests
        // exactly on camPos.
        Run(2f);
        Assert.False(Camera.follow);
        Assert.Equal(new Vector3(3, 2, -10), Camera.transform.position);
        // Following resumes only once the player is far past camPos; leaving the trigger alone
        // does not bring it back.
        RunUntil(() => Camera.follow, 12);
        Assert.True(Player.transform.position.x > 12);
    }

    [Fact]
    public void PauseStopsTimeAndShowsTheCountsDebugDoesNotPauseAndQuitGoesToGameSelect()
    {
        Load("Game");
        // Set before pausing, so the menu's jump text can be checked against a known count.
        Status.jumps = 4;
        GameObject menu = Field<GameObject>(Find<UIManager>(), "menu"), debug = Field<GameObject>(Find<UIManager>(), "debug");
        Do("pause");
        Assert.True(menu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("4 Jumps", Named("Jumps").GetComponent<TextMeshProUGUI>().text);
        // The first pause closes the menu, so a time scale of 1 after debug shows that the debug
        // view itself leaves time running.
        Do("pause", "debug");
        Assert.False(menu.activeSelf);
        Assert.True(debug.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("0 Falls", Named("Falls").GetComponent<TextMeshProUGUI>().text);
        // Quit is clicked on the reopened menu and loads the game-select scene.
        Do("pause", "click Quit");
        Assert.Equal("Game Select", SceneManager.loadedScene);
    }

    [Fact]
    public void ControlMenuPausesAndControlDebugLightsTheKeysHeld()
    {
        Load("Game");
        // Held keys show at alpha 0.75 and keys not held at 0.25. Jump lights z and moving left
        // lights left, while right stays dim.
        Do("jump", "move -1");
        Assert.Equal(0.75f, Named("z").GetComponent<Image>().color.a);
        Assert.Equal(0.75f, Named("left").GetComponent<Image>().color.a);
        Assert.Equal(0.25f, Named("right").GetComponent<Image>().color.a);
        GameObject controls = Scenes.Make("Controls Menu");
        controls.AddComponent<ControlMenu>();
        // The menu stops time on a frame while its object is active, and the first frame after
        // deactivation restores 1.
        Engine.Frame();
        Assert.Equal(0f, Time.timeScale);
        controls.SetActive(false);
        Engine.Frame();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GameStartedWithASavePutsBackTheRunAndHidesCarriersTalkedTo()
    {
        Load("Game");
        // Progress, carrier 0 and the fall count are set before anything is saved, so the reload
        // can show that each survives.
        Status.SetProgress(2);
        Status.cInted(0);
        Status.falls = 3;
        Do("ungrab", "move 1");
        Run(1f);
        Do("move 0", "jump");
        // The position at the moment of launch. After the reload the player is back here to two
        // decimals, not where the 1 s flight ended.
        Vector3 launchedFrom = Player.transform.position;
        Do("release");
        Run(1f);

        // Loading again reads the save: progress, falls and carrier flags return, carrier 0 is
        // gone, and the door that carrier opens starts open.
        Load("Game");
        Assert.Equal(2, Status.progress);
        Assert.Equal(3, Status.falls);
        Assert.Equal(new[] { true, false }, Status.cInts);
        Assert.Equal(launchedFrom.x, Player.transform.position.x, 2);
        Assert.Null(Find<Carrier>());
        Assert.True(Named("Door").GetComponent<SwingingDoor>().open);
    }

    [Fact]
    public void AnUnreadableSaveCountsAsNone()
    {
        // Text that is not a save makes the load fall back to the starting state: no carrier
        // talked to, the player at (0, 0.5, 0) and the carrier present.
        File.WriteAllText(SavePath, "not a save");
        Load("Game");
        Assert.Equal(new[] { false, false }, Status.cInts);
        Assert.Equal(new Vector3(0, 0.5f, 0), Player.transform.position);
        Assert.NotNull(Find<Carrier>());
    }

    [Fact]
    public void Carrier0TalksThenShowsItsBodyIsRecordedAndOpensTheDoor()
    {
        Load("Game");
        var dialogue = Find<DialogueManager>();
        // Moves the player beside carrier 0 so that the talk starts within 0.1 s.
        Player.transform.position = new Vector3(6, 0.5f, 0);
        Run(0.1f);
        // xUnit's StartsWith takes the expected prefix first. This asserts that the first sentence
        // starts with the text shown, so the sentence is typed out a part at a time.
        Assert.StartsWith(dialogue.DisplayText.text, dialogue.sentences[0]);
        RunUntil(() => dialogue.DisplayText.text == dialogue.sentences[0]);
        // 2.1 s after the first sentence is complete, the second is being typed.
        Run(2.1f);
        Assert.StartsWith(dialogue.DisplayText.text, dialogue.sentences[1]);
        // Once carrier 0 is recorded, its body is shown, the animator is told talking is done and
        // the text canvas is hidden.
        RunUntil(() => Status.cInts[0]);
        Assert.True(Named("Body").activeSelf);
        Assert.True(Find<Carrier>().GetComponent<Animator>().GetBool("doneTalking"));
        Assert.False(dialogue.TextCanvas.activeSelf);
        Transform door = Named("Door").transform;
        // 1.1 s lets the door swing fully to 90°, and after CloseDoor 2.1 s is enough for it to
        // report closed.
        Run(1.1f);
        Assert.Equal(90f, door.eulerAngles.z);
        door.GetComponent<SwingingDoor>().CloseDoor();
        Run(2.1f);
        Assert.False(door.GetComponent<SwingingDoor>().open);
    }

    [Fact]
    public void Carrier1FinishesTalkingWithoutADoor()
    {
        // Built by hand with no door set, so this checks that a talk with carrier index 1 finishes
        // without one. Set chains on the component it returns.
        GameStatus status = Scenes.Make("GameStatus").AddComponent<GameStatus>();
        GameObject carrier = Scenes.Make("carrier1");
        carrier.AddComponent<Animator>();
        carrier.AddComponent<Carrier>().Set("gameStatus", status).Set("cInt", 1).Set("body", Scenes.Make("Body", 0, 0, carrier));
        GameObject canvas = Scenes.Make("Canvas");
        DialogueManager dialogue = Scenes.Make("Dialogue", 0, 0, carrier).AddComponent<DialogueManager>()
            .Set("DisplayText", Scenes.Make("Text", 0, 0, canvas).AddComponent<TextMeshProUGUI>()).Set("TextCanvas", canvas)
            .Set("sentences", new[] { "Hi." }).Set("post", "carrier1").Set("postObject", new[] { carrier });
        // Lets the newly added components run a frame before StartDialogue is called directly.
        Engine.Frame();
        dialogue.StartDialogue();
        // 2.2 s covers typing the one short sentence and ending the talk, after which only index 1
        // of cInts is set.
        Run(2.2f);
        Assert.Equal(new[] { false, true }, status.cInts);
        Assert.True(carrier.GetComponent<Animator>().GetBool("doneTalking"));
    }

    /// <summary>
    /// Builds a 2 by 2 trigger carrying a dialogue component of type T, with its own canvas and
    /// text, for tests that walk a player in and out of it.
    /// </summary>
    static T Talker<T>(string[] sentences) where T : MonoBehaviour, new()
    {
        GameObject canvas = Scenes.Make("Canvas"), talker = Scenes.Make("Talker");
        Scenes.Box(talker, 2, 2, trigger: true);
        return talker.AddComponent<T>().Set("sentences", sentences).Set("TextCanvas", canvas)
            .Set("DisplayText", Scenes.Make("Text", 0, 0, canvas).AddComponent<TextMeshProUGUI>());
    }

    [Fact]
    public void DialogueRepeaterSaysARandomSentenceAtEachEntry()
    {
        var repeater = Talker<DialogueRepeater>(new[] { "One.", "Two.", "Three." });
        GameObject player = Walker(5, 0);
        // On each of two entries at the origin a whole sentence is shown, and 2.1 s after the
        // player steps back out to x 5 the text is empty again.
        for (int entry = 0; entry < 2; entry++)
        {
            player.transform.position = new Vector3(0, 0, 0);
            Run(1.2f);
            Assert.Contains(repeater.DisplayText.text, repeater.sentences);
            player.transform.position = new Vector3(5, 0, 0);
            Run(2.1f);
            Assert.Equal("", repeater.DisplayText.text);
        }
    }

    [Theory]
    [InlineData(1, "Second.")]
    [InlineData(5, "Third.")]
    public void DialogueProgresserSaysTheSentenceForTheProgressAndTheLastPastTheEnd(int progress, string said)
    {
        GameStatus status = Scenes.Make("GameStatus").AddComponent<GameStatus>();
        var progresser = Talker<DialogueProgresser>(new[] { "First.", "Second.", "Third." });
        Engine.Frame();
        // Progress indexes the sentences: 1 gives the second, and 5, past the last index 2, gives
        // the last.
        status.SetProgress(progress);
        Walker(0, 0);
        Run(1.2f);
        Assert.Equal(said, progresser.DisplayText.text);
    }

    [Fact]
    public void ProgressTriggerSetsProgressOnce()
    {
        GameStatus status = Scenes.Make("GameStatus").AddComponent<GameStatus>();
        GameObject trigger = Scenes.Make("Trigger");
        Scenes.Box(trigger, 2, 2, trigger: true);
        trigger.AddComponent<ProgressTrigger>().Set("progress", 3);
        GameObject player = Walker(0, 0);
        Run(0.1f);
        Assert.Equal(3, status.progress);
        // The first entry set progress to 3. After it is put back to 1, leaving and entering again
        // leaves it at 1, so the trigger acts once.
        status.SetProgress(1);
        player.transform.position = new Vector3(5, 0, 0);
        Run(0.1f);
        player.transform.position = new Vector3(0, 0, 0);
        Run(0.1f);
        Assert.Equal(1, status.progress);
    }

    [Fact]
    public void TheEndingSavesFadesIntoCarrierShowsTheBadResultDeletesTheSaveAndQuits()
    {
        Load("Game");
        SpriteRenderer darkness = Named("Darkness").GetComponent<SpriteRenderer>();
        // The darkness over the scene has faded fully out within 4 s of loading.
        Run(4f);
        Assert.True(darkness.color.a <= 0);
        // Touching the end point writes the save within 0.1 s.
        Player.transform.position = new Vector3(20, 0.5f, 0);
        Run(0.1f);
        Assert.True(File.Exists(SavePath));
        // The scene changes between 3.6 s and 4.6 s after the touch: still Game at 3.6 s, Carrier
        // within one more second.
        Run(3.5f);
        Assert.Equal("Game", SceneManager.loadedScene);
        RunUntil(() => SceneManager.loadedScene == "Carrier", 1);
        Engine.Frame();
        // With no carrier talked to, the bad result is shown, the save is deleted and the
        // application quits within 10 s.
        Assert.True(Named("Bad").GetComponent<SpriteRenderer>().enabled);
        Assert.False(Named("Good").GetComponent<SpriteRenderer>().enabled);
        Assert.False(File.Exists(SavePath));
        RunUntil(() => Application.hasQuit, 10);
    }

    [Fact]
    public void EveryCarrierTalkedToGivesTheGoodResult()
    {
        Load("Game");
        // Both flags are set and saved before EndDemo is called directly, so the result screen
        // reads a save with every carrier talked to.
        Status.cInts = new[] { true, true };
        Status.Save();
        Find<Carrier>().EndDemo();
        Engine.Frame();
        Engine.Frame();
        Assert.Equal("Carrier", SceneManager.loadedScene);
        Assert.True(Named("Good").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void F12MakesEveryNonDynamicBodyDynamicAndPullsTheCameraAway()
    {
        Load("Game");
        // F12 makes the static ground dynamic, with mass 0.01 on layer 0, and does the same to the
        // hand's body. The camera stops following and has pulled back past z -20 within 2 s.
        Do("key F12");
        Rigidbody2D ground = Named("Ground").GetComponent<Rigidbody2D>();
        Assert.Equal(RigidbodyType2D.Dynamic, ground.bodyType);
        Assert.Equal(0.01f, ground.mass);
        Assert.Equal(0, ground.gameObject.layer);
        Assert.Equal(RigidbodyType2D.Dynamic, Right.rb.bodyType);
        Assert.False(Camera.follow);
        Run(2f);
        Assert.True(Camera.transform.position.z < -20);
    }
}
