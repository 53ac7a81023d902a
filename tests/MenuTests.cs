/*
 * Drives the menu and scene scripts the way the engine would, by sending their messages by hand,
 * and checks the scene, time scale, sound and UI selection that follow. Each test starts with
 * Game.Load, which resets the shared static scene, time and input state. Build indices follow
 * Game.Load's list: Main Menu 0, Level 1 1, Level 2 2, Logo 3.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LogoPlaysItsCutsceneThenLoadsTheMainMenu()
    {
        Game.Load("Logo");
        GameObject logo = new GameObject("Logo");
        VideoPlayer video = logo.AddComponent<VideoPlayer>();
        AudioSource audio = logo.AddComponent<AudioSource>();
        logo.AddComponent<EvlaNixLogo>();
        // Start begins the video and the sound, and the first Update must not leave the scene
        // while the video is still playing.
        logo.SendMessage("Start");
        logo.SendMessage("Update");
        Assert.Equal((true, true, "Logo"), (video.isPlaying, audio.isPlaying, SceneManager.GetActiveScene().name));
        video.Stop();
        // Once the video has stopped, Update loads build index 0, which is Main Menu.
        logo.SendMessage("Update");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MagicLoadsItsBuildIndexOnStart()
    {
        Game.Load("Main Menu");
        // Build index 2 is Level 2, so the name check shows that the index was used.
        Game.Add<Magic>("Magic", ("loadSceneNumber", 2)).gameObject.SendMessage("Start");
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SkipLoadsItsSceneOnEscapeOrSpaceOnly()
    {
        foreach (KeyCode key in new[] { KeyCode.Escape, KeyCode.Space })
        {
            // Reloading for each key also clears Input.keysDown, so the Space pass does not still
            // hold Escape from the first pass.
            Game.Load("Logo");
            GameObject skip = Game.Add<Skip>("Skip", ("sceneName", "Main Menu")).gameObject;
            skip.SendMessage("Update");
            Assert.Equal("Logo", SceneManager.GetActiveScene().name);
            Input.keysDown.Add(key);
            skip.SendMessage("Update");
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void SliderSetsTheFaderInDecibels()
    {
        Game.Load("Main Menu");
        AudioMixer mixer = new AudioMixer();
        Game.Add<Slider>("Volume", ("mixer", mixer), ("fader", "Master")).setVolume(0.1f);
        Assert.True(mixer.GetFloat("Master", out float volume));
        // A linear level of 0.1 is 20 · log10(0.1) = −20 dB, checked to three decimals.
        Assert.Equal(-20f, volume, 3);
    }

    [Fact]
    public void ButtonsLoadByIndexOrNameAndRestoreTime()
    {
        Game.Load("Main Menu");
        UI_Button button = Game.Add<UI_Button>("Button");
        // Time is stopped before every call, so each call has to restore a time scale of 1 on its
        // own.
        Time.timeScale = 0f;
        button.StartScene(1);
        Assert.Equal(("Level 1", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        Time.timeScale = 0f;
        button.NextScene("Level 2");
        Assert.Equal(("Level 2", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        Time.timeScale = 0f;
        button.stringScene("Main Menu");
        Assert.Equal(("Main Menu", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void ReloadSceneLoadsTheActiveSceneAfresh()
    {
        Game.Load("Level 2");
        new GameObject("Marker");
        Time.timeScale = 0f;
        Game.Add<UI_Button>("Restart").ReloadScene();
        Assert.Equal(("Level 2", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        // The marker is gone, so the scene was loaded again rather than left in place under the
        // same name.
        Assert.Null(GameObject.Find("Marker"));
    }

    [Fact]
    public void NextSceneAutoLoadsTheNextBuildIndex()
    {
        Game.Load("Level 1");
        Time.timeScale = 0f;
        Game.Add<UI_Button>("Next").NextScene_Auto();
        // Level 1 is build index 1, so the next one is 2.
        Assert.Equal((2, 1f), (SceneManager.GetActiveScene().buildIndex, Time.timeScale));
    }

    [Fact]
    public void QuitQuitsTheApplication()
    {
        Game.Load("Main Menu");
        bool quit = false;
        System.Action quitting = () => quit = true;
        Application.quitting += quitting;
        Game.Add<UI_Button>("Quit").Quit();
        // The handler is removed before the assert, so the static event carries nothing into later
        // tests even when the assert fails.
        Application.quitting -= quitting;
        Assert.True(quit);
    }

    [Fact]
    public void PauseOpensOnEscapeAndClosesToTheStartingTimeScale()
    {
        Game.Load("Level 1");
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Button resume = Game.Add<Button>("Resume");
        UI_Pause pause = Game.Add<UI_Pause>("UI", ("item", resume));
        GameObject menu = new GameObject("Pause Menu");
        menu.transform.SetParent(pause.transform);
        // This is set before Start so that the pause script takes 0.5 as the time scale to return
        // to.
        Time.timeScale = 0.5f;
        pause.gameObject.SendMessage("Start");
        Assert.False(menu.activeSelf);

        Input.keysDown.Add(KeyCode.Escape);
        pause.gameObject.SendMessage("Update");
        Assert.Equal((true, 0f), (menu.activeSelf, Time.timeScale));
        Assert.Same(resume.gameObject, EventSystem.current.currentSelectedGameObject);

        // Escape is still held, so this second Update toggles the menu shut and puts back 0.5
        // rather than 1.
        pause.gameObject.SendMessage("Update");
        Assert.Equal((false, 0.5f), (menu.activeSelf, Time.timeScale));
    }

    [Fact]
    public void ShowingEnableSelectableSelectsItsItem()
    {
        Game.Load("Level 1");
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Button retry = Game.Add<Button>("Retry");
        GameObject screen = new GameObject("Screen");
        screen.SetActive(false);
        Game.Add<EnableSelectable>("Panel", ("item", retry)).transform.SetParent(screen.transform);
        // No message is sent here, so the selection has to come from the panel becoming active
        // with its parent.
        screen.SetActive(true);
        Assert.Same(retry.gameObject, EventSystem.current.currentSelectedGameObject);
    }
}
