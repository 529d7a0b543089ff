/*
 * A polled countdown: TickTimer must be called regularly. While the timer is running, it adds the
 * Time.time elapsed since its previous call, and it invokes the callback once the total reaches
 * the delay.
 */
using UnityEngine;

public class Timer
{
	private float totalDelay;
	private float currentTime;
	private bool timerRunning;
	private bool repeat;
	private float timeOfLastTick;
	private System.Action timerFunction;
	public Timer(float delay, bool repeat, System.Action timerFunction)
	{
		totalDelay = delay;
		this.repeat = repeat;
		this.timerFunction = timerFunction;
	}

	public bool Stopped => !timerRunning;
	public float CurrentTime => currentTime;
	public float TimeRemaining => totalDelay - currentTime;
	public bool Running { get => timerRunning; set => timerRunning = value; }

	public void StartTimer()
	{
		timeOfLastTick = Time.time;
		timerRunning = true;
	}

	public void ResetTimer(float time)
	{
		currentTime = 0f;
		totalDelay = time;
		StartTimer();
	}

	public void TickTimer()
	{
		float curTime = Time.time;
		float deltaTime = curTime - timeOfLastTick;
		// This is updated even while stopped, so a pause during which ticks continue adds nothing
		// once Running is set back to true.
		timeOfLastTick = curTime;
		if (timerRunning)
		{
			currentTime += deltaTime;

			if (currentTime >= totalDelay)
			{
				timerFunction();
				// Overshoot is dropped: a delay of 1 with two 0.6 ticks fires at 1.2 and restarts
				// from 0.
				currentTime = 0;
				timerRunning = repeat;
			}
		}
	}
}
