/*
 * Exercises the level scripts by loading "Level 1", attaching a component, and driving its Unity
 * messages (Start, Update, OnTriggerEnter) by hand with SendMessage before asserting on its state
 * and on global Time and Physics values.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void GravityTimerStepsTheFloorEachIntervalAndWrapsFromBackToDown()
    {
        Game.Load("Level 1");
        GravityTimer timer = Game.Add<GravityTimer>("_Gravity Control", ("interval", 1f));
        // Start is sent before any Update so the timer begins from its starting state.
        timer.gameObject.SendMessage("Start");
        // At 0.5 seconds per Update with an interval of 1, the first Update keeps DOWN and only
        // the second completes the interval and steps to UP.
        Time.unscaledDeltaTime = 0.5f;
        timer.gameObject.SendMessage("Update");
        Assert.Equal(Gravity.floor.DOWN, timer.direction);
        timer.gameObject.SendMessage("Update");
        Assert.Equal((Gravity.floor.UP, new Vector3(0f, 9.81f, 0f)), (timer.direction, Physics.gravity));

        // With timeScale at zero, two Updates still add a full interval of unscaled time, yet the
        // direction must stay UP.
        Time.timeScale = 0f;
        timer.gameObject.SendMessage("Update");
        timer.gameObject.SendMessage("Update");
        Assert.Equal(Gravity.floor.UP, timer.direction);

        Time.timeScale = 1f;
        // Setting BACK checks that the floor cycle wraps round to DOWN and sets gravity to -9.81
        // on y.
        timer.direction = Gravity.floor.BACK;
        timer.gameObject.SendMessage("Update");
        timer.gameObject.SendMessage("Update");
        Assert.Equal((Gravity.floor.DOWN, new Vector3(0f, -9.81f, 0f)), (timer.direction, Physics.gravity));
    }

    [Fact]
    public void GoalDoorShowsItsScreenFreezesTimeAndPlaysItsSound()
    {
        Game.Load("Level 1");
        GameObject win = new GameObject("UI_Win");
        win.SetActive(false);
        TriggerDoorGoal door = Game.Add<TriggerDoorGoal>("Door", ("obj", win));
        AudioSource sound = door.gameObject.AddComponent<AudioSource>();
        door.gameObject.SendMessage("OnTriggerEnter", new GameObject("Player").AddComponent<Collider>());
        Assert.Equal((true, 0f, true), (win.activeSelf, Time.timeScale, sound.isPlaying));
    }

    [Fact]
    public void DeathTrapFreezesTimeTurnsRedAndShowsTheRestartScreen()
    {
        Game.Load("Level 1");
        GameObject pause = Game.Add<UI_Pause>("UI").gameObject;
        DeathTrigger trap = Game.Add<DeathTrigger>("Spikes");
        trap.gameObject.AddComponent<MeshRenderer>();
        AudioSource sound = trap.gameObject.AddComponent<AudioSource>();
        trap.gameObject.SendMessage("Start");
        // The restart screen is read back through Game.Get by its field name.
        GameObject restart = (GameObject)Game.Get(trap, "restartScreen");
        Assert.False(restart.activeSelf);

        trap.gameObject.SendMessage("OnTriggerEnter", new GameObject("Player").AddComponent<Collider>());
        Assert.Equal((0f, "Red", true), (Time.timeScale, trap.GetComponent<MeshRenderer>().material.name, sound.isPlaying));
        // Besides showing the restart screen, the trap must leave the pause UI inactive.
        Assert.Equal((true, false), (restart.activeSelf, pause.activeSelf));
    }

    [Fact]
    public void TutorialTriggerTurnsRedWhenTouched()
    {
        Game.Load("Level 1");
        TutorialTrigger sign = Game.Add<TutorialTrigger>("Tutorial");
        sign.gameObject.AddComponent<MeshRenderer>();
        sign.gameObject.SendMessage("OnTriggerEnter", new GameObject("Player").AddComponent<Collider>());
        Assert.Equal("Red", sign.GetComponent<MeshRenderer>().material.name);
    }
}
