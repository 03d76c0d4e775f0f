using Assets.Scripting.Variables;
using System;
using System.Diagnostics;
using UnityEngine;

public class TimeManagement : MonoBehaviour
{
    public StringVariable timeAsString;
    public GameStateVariable gameState;

    public int gameMinutes = 5;
    public TimeSpan gameLength = new TimeSpan(0, 5, 0);

    private Stopwatch timer;
    // Start is called before the first frame update
    void Start()
    {
        // The inspector minutes override gameLength's starting value.
        gameLength = new TimeSpan(0, gameMinutes, 0);
        timer = new Stopwatch();
        timer.Start();
        timeAsString.Value = gameLength.ToString(@"mm\:ss");
    }

    // Update is called once per frame
    void Update()
    {
        // The stopwatch stands still while the game is not running, so paused time does not count.
        if (!gameState.isRunning())
        {
            timer.Stop();
            return;
        }
        timer.Start();

        TimeSpan timeElapsed = timer.Elapsed;
        // Shown as minutes and seconds, for example 5 minutes less 1:20 elapsed shows 03:40.
        TimeSpan timerCountdown = gameLength - timeElapsed;
        timeAsString.Value = timerCountdown.ToString(@"mm\:ss");
        if(timeElapsed > gameLength)
        {
            timer.Stop();
            UnityEngine.Debug.Log("Game over: Time ran out.");
            gameState.SetGameOver();
        }
    }
}
