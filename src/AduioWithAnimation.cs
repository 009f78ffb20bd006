/*
 * Plays the animation from a random start and plays the attached audio once per loop, after the
 * clip passes playAudioTime of its length, while the game runs.
 */
using UnityEngine;

public class AduioWithAnimation : MonoBehaviour
{
	public Animation animation;
	public AnimationClip ani;
	public float playAudioTime = 0.1f;
	private bool isPlay = false;

	void OnEnable ()
	{
		if (MusicManager.instance != null)
			enabled = MusicManager.instance.IsMusicOn;

		// Integer Random.Range excludes 100, so the start is 0 to 99 percent of the clip.
		animation [ani.name].time = (Random.Range (0, 100) / 100f) * animation [ani.name].length;
		animation.Play (ani.name);
	}

	void Update ()
	{
		if (Master.GameState != GameState.Running)
			return;

		if (!isPlay && animation [ani.name].normalizedTime > playAudioTime) {
			isPlay = true;

			audio.Play ();
		}

		if (isPlay && animation [ani.name].normalizedTime > 1.0f) {
			// Wrapping 1.05 to 0.05 and clearing isPlay lets the sound play again next loop.
			animation [ani.name].normalizedTime %= 1.0f;
			isPlay = false;
		}
	}

	void OnBecameVisible ()
	{
		enabled = true;
	}

	void OnBecameInvisible ()
	{
		enabled = false;
	}
}
