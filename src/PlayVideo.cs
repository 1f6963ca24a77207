/*
 * Plays the bundled demo.mp4 full screen on black, and any touch stops it.
 */
using UnityEngine;

public class PlayVideo : MonoBehaviour {
    public void play() {
		Handheld.PlayFullScreenMovie ("demo.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
	}
}
