/*
 * Shows a results screen of up to three stars, then returns to the Interface_Capitol scene.
 * setAnswers stores the star count in a static field, which keeps its value across scenes and
 * stays 3 until setAnswers changes it. Start shrinks every star to zero. It then grows starCount
 * stars half a second apart, each with a sound, plays the voice clip for that count and loads the
 * scene after it ends.
 */
using DG.Tweening;

using System.Collections;

using UnityEngine;

using EduUtils.Sound;
using EduUtils.Interface.Navigation;

public class StarCounter : MonoBehaviour
{
	public GameObject[] stars;
	public AudioClip starSound;
	public AudioClip[] starTextSound;
	SoundClip starClip;
	SoundClip[] starTextClips;
	static int starCount = 3;
	Vector3 zeroScale;
	// Start is called before the first frame update
	void Start()
	{
		starClip = SoundManager.getInstance().addSound(starSound, SoundManager.getInstance().getLayerByName("BACKGROUND"));
		starTextClips = SoundManager.getInstance().addSounds(starTextSound, SoundManager.getInstance().getLayerByName("VOICE")).ToArray();
		zeroScale = Vector3.zero;
		// z stays 1, so only x and y grow from zero.
		zeroScale.z = 1;
		foreach (GameObject star in stars)
		{
			star.transform.localScale = zeroScale;
		}
		if (starCount == 0)
		{
			starTextClips[0].Play();
			StartCoroutine(loadDelayed(3));
		}
		else
		{
			for (int i = 0; i < starCount; i++)
			{
				stars[i].transform.DOScale(Vector3.one, 0.5f).SetDelay(0.5f * i).SetEase(Ease.OutBack);
				StartCoroutine(SoundManager.getInstance().PlayWithDelay(starClip, 0.5f * i));
			}
			// starTextClips is indexed by the star count, so it needs a clip for each count from 0
			// to 3. The voice starts once the last star has begun.
			StartCoroutine(SoundManager.getInstance().PlayWithDelay(starTextClips[starCount], 0.5f * starCount));
			StartCoroutine(loadDelayed(0.5f * starCount + starTextClips[starCount].Length));
		}
	}

	IEnumerator loadDelayed(float varDelay)
	{
		// Waits 1.5 s beyond the given delay before loading.
		yield return new WaitForSeconds(varDelay + 1.5f);
		Navigator.getInstance().LoadLevel("Interface_Capitol");
	}
	public static void setAnswers(int total, int wrong)
	{
		// For example, total 8 and wrong 2 give 25% wrong and 75% correct, so 3 stars. With total
		// 0 and wrong 0 the result is NaN, every test fails and starCount keeps its old value.
		float result = wrong * 100f / total;
		result = 100 - result;
		Debug.Log($"Had {total} possibilities to go wrong, went wrong: {wrong} times, witch means {result}% was correct!");
		if (result < 25)
		{
			starCount = 0;
			return;
		}
		else if (result < 50 && result >= 25)
		{
			starCount = 1;
			return;
		}
		else if (result < 75 && result >= 50)
		{
			starCount = 2;
			return;
		}
		else if (result >= 75)
		{
			starCount = 3;
			return;
		}
	}
}
