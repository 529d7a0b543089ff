/*
 * Counts time toward a delay using Time.time and must be polled through Update once per frame.
 * TimesUp stays true for exactly one Update after the delay is reached. A repeating timer keeps
 * running and starts again from zero on the following Update.
 */
using System;
using UnityEngine;

[Serializable]
public class InlineTimer {

    private float totalDelay;
    private float currentTime;
    private bool running;
    private bool hasWentOff;
    private bool repeat;

    // NaN until the first Start or Update: an auto-started timer counts from its first Update
    private float timeOfLastTick = float.NaN;

    public InlineTimer() {

    }

    public InlineTimer(float delay, bool repeat = false, bool autoStart = false) {
      totalDelay = delay;
      this.repeat = repeat;
      running = autoStart;
    }

    public bool Stopped { get { return !running; } }

    /// <summary>
    /// Switching from stopped to running goes through Start, which moves the reference tick to now.
    /// </summary>
    public bool Running {
        get { return running; }
        set {
            if (!running && value) {
                Start();
            } else {
                running = value;
            }
        }
    }

    public bool TimesUp { get { return hasWentOff; } }

    public float CurrentTime { get { return currentTime; } }
    public float TimeRemaining { get { return totalDelay - currentTime; } }

    /// <summary>
    /// Returns 0 for a zero delay instead of dividing by zero.
    /// </summary>
    public float NormalizedTime {
        get {
            if (totalDelay == 0) {
                return 0;
            }
            return currentTime / totalDelay;
        }
    }

    public void Start() {
        timeOfLastTick = Time.time;
        running = true;
    }

    public void Stop() {
        running = false;
    }

    public void Restart(float time) {
        totalDelay = time;
        Restart();
    }

    public void Restart() {
        currentTime = 0;
        Start();
    }

    public void Reset() {
        hasWentOff = false;
        running = false;
        currentTime = 0;
    }

    public bool Update() {
        // Reset this to false immediately because it only needs to be alive for one frame
        if (hasWentOff && repeat) {
            currentTime = 0;
        }
        hasWentOff = false;

        float curTime = Time.time;
        // The first Update after construction adds no time, because timeOfLastTick is still NaN.
        float deltaTime = float.IsNaN(timeOfLastTick) ? 0 : curTime - timeOfLastTick;
        timeOfLastTick = curTime;

        if (running) {
            currentTime += deltaTime;

            if (currentTime >= totalDelay) {
                hasWentOff = true;
                // Clamps to the delay so that TimeRemaining becomes 0 and NormalizedTime becomes
                // 1.
                currentTime = totalDelay;
                running = repeat;
            }
        }

        return hasWentOff;
    }
}
