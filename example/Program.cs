/*
 * Runs the game one Engine.Frame at a time and prints what it sees. The sceneLoaded handler builds
 * each scene, so any LoadScene call, whether made here or by a game script in the middle of a
 * frame, clears the old objects, creates the new ones and sends them OnEnable before it returns.
 * Main sets Input before a frame and reads object state after it. Say tags each line with
 * Engine.frame. A reference taken by Find is good only until the next load. The exit code is 0
 * only if Application.quitting was raised.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The start: builds each scene of the game from its scripts, as the editor would, and walks
/// through the game with input, printing what happens.
/// </summary>
public static class Program
{
    private static readonly AudioMixer mixer = new AudioMixer();

    public static int Main()
    {
        // Array positions are the build indices: Main Menu 0, Level 1 1, Level 2 2, Credits 3,
        // Loading 4, Logo 5. A name missing from this list makes LoadScene print an error and load
        // nothing.
        SceneManager.buildScenes = new[] { "Main Menu", "Level 1", "Level 2", "Credits", "Loading", "Logo" };
        // SceneManager clears the object list before raising this event. Build has to run before
        // Engine.SceneLoaded so that OnEnable reaches the new objects.
        SceneManager.sceneLoaded += scene =>
        {
            Say("scene loaded: " + scene.name + " (build index " + scene.buildIndex + ")");
            Build(scene.name);
            Engine.SceneLoaded();
        };
        bool quit = false;
        // The lambda captures the local, so Quit in the last scene flips it and sets the exit
        // code.
        Application.quitting += () => quit = true;

        SceneManager.LoadScene("Logo");
        // Finding the object right after LoadScene works because the handler builds the scene
        // synchronously.
        VideoPlayer video = GameObject.Find("Logo").GetComponent<VideoPlayer>();
        Engine.Frame();
        Say("logo: video playing " + video.isPlaying + ", audio playing " + video.GetComponent<AudioSource>().isPlaying);
        Engine.Frame();
        // Stop is how the clip's end is simulated; the next frame lets the logo's script react to
        // it.
        video.Stop();
        Say("logo: the clip ends");
        Engine.Frame();

        Engine.Frame();
        // Find returns null unless an active object has this name, so this line relies on the logo
        // scene having moved on to Main Menu by now.
        GameObject.Find("Volume").GetComponent<Slider>().setVolume(0.1f);
        // If the fader was never set, GetFloat returns false and volume stays 0.
        mixer.GetFloat("MasterVolume", out float volume);
        Say("volume slider at 0.1: MasterVolume " + volume + " dB");
        Say("click Credits");
        GameObject.Find("Credits Button").GetComponent<UI_Button>().stringScene("Credits");
        // The frame runs with no keys down, so Credits stays open until Space is pressed.
        Engine.Frame();
        Say("a frame without keys: still in " + SceneManager.GetActiveScene().name);
        Press(KeyCode.Space);
        Say("click Play");
        GameObject.Find("Play Button").GetComponent<UI_Button>().stringScene("Loading");
        Engine.Frame();

        Engine.Frame();
        GravityTimer timer = GameObject.Find("_Gravity Control").GetComponent<GravityTimer>();
        Say("level starts: floor " + timer.direction + ", gravity " + Physics.gravity);
        Rigidbody v4 = GameObject.Find("Player v4").GetComponent<Rigidbody>();
        Rigidbody v3 = GameObject.Find("Player v3").GetComponent<Rigidbody>();
        Action players = () => Say("  v4 at " + v4.transform.position + " velocity " + v4.velocity
            + "; v3 at " + v3.transform.position + " velocity " + v3.velocity);
        Engine.Frame();
        // Frame clears buttonsDown at its end, so Jump counts for exactly one frame.
        Input.buttonsDown.Add("Jump");
        Say("press Jump");
        Engine.Frame();
        players();
        Say("  jump sound playing " + GameObject.Find("Audio - Jump").GetComponent<AudioSource>().isPlaying);
        // The check is exact because each step on the floor cancels the speed into it. With v4 at
        // y 0.5 and a 1-unit floor at -0.5, one step gives velocity.y -0.1962 and moves it down by
        // 0.003924. Depth is then 0.003924 on y against 5.5 on x and z, so v4 is pushed back up to
        // 0.5 and velocity.y becomes 0.
        Engine.Until(() => v4.velocity.y == 0f && v3.velocity.y == 0f);
        Say("both land on the floor");
        players();
        Input.axes["Horizontal"] = 1f;
        Say("hold right");
        Engine.Frame();
        players();
        // The wall's inner face is at x 4, so the 1-wide players stop with their centres at x 3.5.
        Engine.Until(() => v4.velocity.x == 0f && v3.velocity.x == 0f);
        Say("both stop at the wall");
        players();
        Input.axes["Horizontal"] = -1f;
        Say("hold left, away from the wall");
        Engine.Frame();
        players();
        Engine.Frame();
        Input.axes["Horizontal"] = 0f;

        // With interval 4 and 0.02 s a frame, the switch comes about 200 running frames after
        // Start. Earlier level frames count toward that, and Until stops at 300 frames.
        Engine.Until(() => timer.direction != Gravity.floor.DOWN);
        Say("gravity switches: floor " + timer.direction + ", gravity " + Physics.gravity);
        // The y > 1 test is needed because the timer switches gravity in Update, after that
        // frame's Step. The players therefore still rest with velocity.y 0 and would pass the test
        // at once.
        Engine.Until(() => v4.velocity.y == 0f && v3.velocity.y == 0f && v4.transform.position.y > 1f);
        Say("both land on the new floor");
        players();
        Input.axes["Horizontal"] = -1f;
        Say("hold left on the new floor");
        Engine.Frame();
        players();

        Press(KeyCode.Escape);
        // Reading .name needs a selected object; a null selection would throw here.
        Say("paused: timeScale " + Time.timeScale + ", menu shown " + GameObject.Find("Pause Menu").activeSelf
            + ", selected " + EventSystem.current.currentSelectedGameObject.name);
        players();
        // With timeScale 0, Frame skips FixedUpdate and Step, so positions stay as they were.
        Engine.Frame();
        Engine.Frame();
        Say("two frames later, nothing has moved");
        players();
        Press(KeyCode.Escape);
        // This tests for null rather than reading activeSelf, because Find skips hidden objects
        // and would return null.
        Say("resumed: timeScale " + Time.timeScale + ", menu shown " + (GameObject.Find("Pause Menu") != null));

        MeshRenderer sign = GameObject.Find("Tutorial Sign").GetComponent<MeshRenderer>();
        // Renderer.material starts out null. Walking left along the ceiling from the wall, v4
        // crosses the sign at x 1.5 before the spikes at x -1.5.
        Engine.Until(() => sign.material != null);
        Say("tutorial sign touched: material " + sign.material.name);
        Engine.Until(() => Time.timeScale == 0f);
        GameObject spikes = GameObject.Find("Spikes");
        Say("death trap touched: timeScale " + Time.timeScale + ", material " + spikes.GetComponent<MeshRenderer>().material.name
            + ", sound playing " + spikes.GetComponent<AudioSource>().isPlaying);
        // Instantiate appends "(Clone)" to the prefab's name. FindObjectsOfType counts only active
        // objects.
        Say("  restart screen shown " + (GameObject.Find("UI_Restart(Clone)") != null)
            + ", pause menus left " + UnityEngine.Object.FindObjectsOfType<UI_Pause>().Length);
        players();
        Press(KeyCode.Escape);
        Say("Escape behind the restart screen: timeScale " + Time.timeScale);
        Say("click Restart");
        // The reload rebuilds Level 1, so v4, v3, timer and sign now refer to objects that are
        // gone. The next line therefore looks up the gravity control again.
        GameObject.Find("Restart Button").GetComponent<UI_Button>().ReloadScene();
        Engine.Frame();
        Say("level restarts: floor " + GameObject.Find("_Gravity Control").GetComponent<GravityTimer>().direction
            + ", gravity " + Physics.gravity + ", timeScale " + Time.timeScale);

        Input.axes["Horizontal"] = -1f;
        Say("hold left toward the goal door");
        // v4 starts again at x 0 and overlaps the door box at x -3 once its centre passes x -2.
        Engine.Until(() => Time.timeScale == 0f);
        Say("goal door reached: win screen shown " + (GameObject.Find("UI_Win") != null) + ", timeScale " + Time.timeScale
            + ", sound playing " + GameObject.Find("Goal Door").GetComponent<AudioSource>().isPlaying
            + ", selected " + EventSystem.current.currentSelectedGameObject.name);
        Input.axes["Horizontal"] = 0f;
        Say("click Next");
        GameObject.Find("UI_Win").GetComponent<UI_Button>().NextScene_Auto();
        Engine.Frame();
        Say("click Quit");
        GameObject.Find("Quit Button").GetComponent<UI_Button>().Quit();
        Say("application quitting: " + quit);
        // The exit code is 0 only if Application.quitting fired.
        return quit ? 0 : 1;
    }

    private static void Say(string line) => Console.WriteLine("[frame " + Engine.frame + "] " + line);

    private static void Press(KeyCode key)
    {
        // Frame clears keysDown at its end, so a press lasts exactly one frame.
        Input.keysDown.Add(key);
        Say("press " + key);
        Engine.Frame();
    }

    private static void Build(string scene)
    {
        // Any other scene name builds nothing.
        switch (scene)
        {
            case "Logo":
                GameObject logo = new GameObject("Logo");
                logo.AddComponent<VideoPlayer>();
                logo.AddComponent<AudioSource>();
                logo.AddComponent<EvlaNixLogo>();
                break;
            case "Main Menu":
                new GameObject("EventSystem").AddComponent<EventSystem>();
                new GameObject("Play Button").AddComponent<UI_Button>();
                new GameObject("Credits Button").AddComponent<UI_Button>();
                // Set finds fields by name through reflection. A misspelled name gives a null
                // FieldInfo and throws. Set returns the component, so calls can be chained.
                new GameObject("Volume").AddComponent<Slider>().Set("mixer", mixer).Set("fader", "MasterVolume");
                break;
            case "Credits":
                new GameObject("Credits").AddComponent<Skip>().Set("sceneName", "Main Menu");
                break;
            case "Loading":
                // Build index 1 is "Level 1" in the list above.
                new GameObject("Loader").AddComponent<Magic>().Set("loadSceneNumber", 1);
                break;
            case "Level 1":
                Level();
                break;
            case "Level 2":
                new GameObject("Quit Button").AddComponent<UI_Button>();
                break;
        }
    }

    // A room with a floor, a ceiling and a wall on the right; the players stand on separate lanes.
    private static void Level()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // This replaces GravityTimer's default interval of 10 seconds.
        new GameObject("_Gravity Control").AddComponent<GravityTimer>().Set("interval", 4f);
        // The floor's top is at y 0, the ceiling's underside at y 7 and the wall's inner face at x
        // 4. Engine treats localScale as a box's full size.
        Box("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(10f, 1f, 10f));
        Box("Ceiling", new Vector3(0f, 7.5f, 0f), new Vector3(10f, 1f, 10f));
        Box("Wall", new Vector3(4.5f, 3.5f, 0f), new Vector3(1f, 8f, 10f));

        GameObject v4 = Box("Player v4", new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f));
        v4.AddComponent<Rigidbody>();
        v4.AddComponent<playerMovementv4>();
        GameObject jump = new GameObject("Audio - Jump");
        jump.AddComponent<AudioSource>();
        jump.transform.SetParent(v4.transform);
        // v3 stands at z 3, and at that distance the triggers at z 0 never overlap it. Only v4 can
        // touch the sign, the spikes and the door.
        GameObject v3 = Box("Player v3", new Vector3(0f, 0.5f, 3f), new Vector3(1f, 1f, 1f));
        v3.AddComponent<Rigidbody>();
        v3.AddComponent<playerMovementv3>();

        Box("Tutorial Sign", new Vector3(1.5f, 6.5f, 0f), new Vector3(1f, 1f, 1f), true).AddComponent<TutorialTrigger>();
        GameObject spikes = Box("Spikes", new Vector3(-1.5f, 6.5f, 0f), new Vector3(1f, 1f, 1f), true);
        spikes.AddComponent<AudioSource>();
        spikes.AddComponent<DeathTrigger>();

        GameObject win = new GameObject("UI_Win");
        win.AddComponent<UI_Button>();
        GameObject next = new GameObject("Next");
        next.transform.SetParent(win.transform);
        win.AddComponent<EnableSelectable>().Set("item", next.AddComponent<Button>());
        // The window is hidden after it is built, so load-time OnEnable, frame messages and Find
        // all skip it. When it is activated, OnEnable reaches it and its active children.
        win.SetActive(false);
        GameObject door = Box("Goal Door", new Vector3(-3f, 0.5f, 0f), new Vector3(1f, 1f, 1f), true);
        door.AddComponent<AudioSource>();
        door.AddComponent<TriggerDoorGoal>().obj = win;

        GameObject pause = new GameObject("UI_Pause");
        GameObject menu = new GameObject("Pause Menu");
        menu.transform.SetParent(pause.transform);
        GameObject resume = new GameObject("Resume");
        resume.transform.SetParent(menu.transform);
        pause.AddComponent<UI_Pause>().Set("item", resume.AddComponent<Button>());
        // The restart screen's button: the UI_Restart prefab is a blank placeholder.
        new GameObject("Restart Button").AddComponent<UI_Button>();
    }

    /// <summary>
    /// Trigger boxes get a MeshRenderer so that their material can be checked.
    /// </summary>
    private static GameObject Box(string name, Vector3 position, Vector3 scale, bool trigger = false)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        box.transform.localScale = scale;
        box.AddComponent<Collider>().isTrigger = trigger;
        if (trigger)
        {
            box.AddComponent<MeshRenderer>();
        }
        return box;
    }
}
