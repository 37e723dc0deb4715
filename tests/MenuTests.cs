/*
 * Tests the Story and Game Select scenes through Play's helpers. Each test loads a scene, sends
 * typed commands with Do and advances the clock with Run or RunUntil. It then checks the loaded
 * scene, the save file, the menu cursor, the quit flag or the mixer. Continue is clickable only
 * when a save file exists before the scene loads.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Named returns null when no object has that name, so the GetComponent call then throws a
    /// NullReferenceException.
    /// </summary>
    static Button Button(string name) => Named(name).GetComponent<Button>();

    [Fact]
    public void StoryTypesEachSentenceWithItsFrameThenLoadsGameSelect()
    {
        Load("Story");
        var story = Find<StoryDialogueManager>();
        Image frame = Field<Image>(story, "frame");
        // Load has run 0.3 s, so the first sentence is only partly typed.
        Assert.StartsWith(story.DisplayText.text, story.sentences[0]);
        Assert.NotEqual(story.sentences[0], story.DisplayText.text);
        Assert.Equal("frame 1", frame.sprite.name);
        RunUntil(() => story.DisplayText.text == story.sentences[1]);
        Assert.Equal("frame 2", frame.sprite.name);
        // Allows 15 seconds for the remaining sentences to type and for Game Select to load.
        RunUntil(() => SceneManager.loadedScene == "Game Select", 15);
    }

    [Fact]
    public void SkipFadesTheTextAndLoadsGameSelect()
    {
        Load("Story");
        Do("skip");
        // Skip starts the fade at once, so the text's red channel already matches black's.
        Assert.Equal(Color.black.r, Find<StoryDialogueManager>().DisplayText.color.r);
        Run(1.9f);
        Assert.Equal("Story", SceneManager.loadedScene);
        Run(0.2f);
        Assert.Equal("Game Select", SceneManager.loadedScene);
    }

    [Fact]
    public void NewGameDeletesTheSaveAndContinueLoadsGame()
    {
        File.WriteAllText(SavePath, "{}");
        Load("Game Select");
        Assert.True(Button("Continue").interactable);
        Do("click Continue");
        Assert.Equal("Game", SceneManager.loadedScene);
        Assert.True(File.Exists(SavePath));

        Load("Game Select");
        Do("click New Game");
        Assert.Equal("Game", SceneManager.loadedScene);
        Assert.False(File.Exists(SavePath));

        Load("Game Select");
        Do("click Quit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void ContinueWithoutASaveCannotBeClicked()
    {
        Load("Game Select");
        Assert.False(Button("Continue").interactable);
        Do("click Continue");
        Assert.Equal("Game Select", SceneManager.loadedScene);
    }

    [Fact]
    public void MenuKeysMoveTheCursorStoppingAtTheEndsAndSelectClicks()
    {
        File.WriteAllText(SavePath, "{}");
        Load("Game Select");
        var menu = Find<ButtonSelector>();
        Image cursor = Field<Image>(menu, "selectImage");
        Assert.Equal(0, cursor.transform.position.y);
        Do("up", "up");
        Assert.Equal(2, menu.selectedButton);
        Assert.Equal(new Vector3(-100, 100, 0), cursor.transform.position);
        // Three downs from index 2 stop at 0 instead of wrapping.
        Do("down", "down", "down");
        Assert.Equal(0, menu.selectedButton);
        // Index 0 is Quit, so select quits.
        Do("select");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void TheCursorPassesADisabledContinue()
    {
        Load("Game Select");
        Assert.Equal(2, Find<ButtonSelector>().selectedButton);
        Button("New Game").interactable = false;
        Engine.Frame();
        // With Continue disabled by the missing save and New Game disabled too, the cursor falls
        // to 0.
        Assert.Equal(0, Find<ButtonSelector>().selectedButton);
        Button("New Game").interactable = true;
        Do("up", "up", "select");
        Assert.Equal("Game", SceneManager.loadedScene);
    }

    [Fact]
    public void VolumeSetsTheMixerInDecibelsAndIsRemembered()
    {
        Load("Game Select");
        Do("volume 0.5");
        Load("Game Select");
        Assert.Equal(0.5f, Find<Slider>().value);
        Assert.True(Find<SetVolume>().mixer.GetFloat("AudioVol", out float decibels));
        // 20·log10(0.5) ≈ −6.02 dB, checked to two decimals.
        Assert.Equal(-6.02f, decibels, 2);
    }

    [Fact]
    public void AFirstStartIsAtFullVolume()
    {
        Load("Game Select");
        Assert.Equal(1f, Find<Slider>().value);
        Find<SetVolume>().mixer.GetFloat("AudioVol", out float decibels);
        // Full volume 1 gives 20·log10(1) = 0 dB.
        Assert.Equal(0f, decibels);
    }
}
