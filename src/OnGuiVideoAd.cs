using System;
using Ads;
using UnityEngine;

/// <summary>
/// Full-screen IMGUI mock video that persists across scene loads. ShowVideo records the start time
/// and the callback. Each OnGUI draws a countdown, cycles through four text frames four times per
/// second, and only after five seconds adds an X button, which hides the view and reports Finished.
/// </summary>
public class OnGuiVideoAd : MonoBehaviour
{
	private bool showing;
	/// <summary>
	/// Starting one displayTime in the past means the timing already counts as expired before the
	/// first ShowVideo.
	/// </summary>
	private float startTime = -displayTime;
	private const float displayTime = 5;

	private string[] frames = new string[]
				{
					"╔════╤╤╤╤════╗\n" +
					"║    │││ \\  ║\n" +
					"║    │││  O  ║\n" +
					"║    OOO     ║",
					"╔════╤╤╤╤════╗\n" +
					"║    ││││    ║\n" +
					"║    ││││    ║\n" +
					"║    OOOO    ║",
					"╔════╤╤╤╤════╗\n" +
					"║   / │││    ║\n" +
					"║  O  │││    ║\n" +
					"║     OOO    ║",
					"╔════╤╤╤╤════╗\n" +
					"║    ││││    ║\n" +
					"║    ││││    ║\n" +
					"║    OOOO    ║"
				};

	private void Start()
	{
		DontDestroyOnLoad(this);
	}

	private Action<AdResult> cachedCallback;

	public void ShowVideo(Action<AdResult> callback)
	{
		startTime = Time.time;
		showing = true;
		cachedCallback = callback;
	}

	void OnGUI()
	{
		if (!showing) return;

		float timePassed = Time.time - startTime;
		// The caption switches after 3 seconds, and the countdown is displayTime minus the elapsed
		// time, rounded: 1.4 s shows 4.
		string text = timePassed < 3 ? "Look at the amazing video " : "Appreciate it yet? ";
		text += string.Format("(skip in {0} seconds)\n", Mathf.Round(displayTime - timePassed));
		text += "\n";
		// Four frames per second: at 1.3 s, RoundToInt(5.2) = 5, and 5 % 4 = 1 selects the second
		// frame.
		int frame = Mathf.RoundToInt(timePassed*4) % frames.Length;
		text += frames[frame];
		GUI.Box(new Rect(0, 0, Screen.width, Screen.height), text);

		// The comparison is strict, so the X button first appears on a frame more than 5 seconds
		// after ShowVideo; before that the video cannot be dismissed.
		if (timePassed > displayTime && GUI.Button(new Rect(Screen.width * 0.85f, Screen.height * 0.05f, Screen.width * 0.1f, Screen.height * 0.1f), "X"))
		{
			showing = false;
			if (cachedCallback != null) cachedCallback.Invoke(AdResult.Finished);
		}
	}
}
