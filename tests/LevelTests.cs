using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void GravityTimerStepsTheFloorEachIntervalAndWrapsFromBackToDown()
    {
        Game.Load("Level 1");
        GravityTimer timer = Game.Add<GravityTimer>("_Gravity Control", ("interval", 1f));
        timer.gameObject.SendMessage("Start");
        Time.unscaledDeltaTime = 0.5f;
        timer.gameObject.SendMessage("Update");
        Assert.Equal(Gravity.floor.DOWN, timer.direction);
        timer.gameObject.SendMessage("Update");
        Assert.Equal((Gravity.floor.UP, new Vector3(0f, 9.81f, 0f)), (timer.direction, Physics.gravity));

        Time.timeScale = 0f;
        timer.gameObject.SendMessage("Update");
        timer.gameObject.SendMessage("Update");
        Assert.Equal(Gravity.floor.UP, timer.direction);

        Time.timeScale = 1f;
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
}
