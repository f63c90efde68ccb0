/*
 * Shows a logo splash while SplashScene loads in the background with activation held back. A
 * delayed sound plays, then the logo's and the text's material intensity tween from 1 to 0 in
 * turn. Once the text finishes and loading reaches 0.9, activation is unlocked after
 * sceneChangeDelay. When progress hits 1, both alphas fade and the surviving object destroys
 * itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LogoSceneBehaviour : MonoBehaviour
{
	public Image logoImage;
	public Image textImage;

	public float fadeInDelay = 0.5f;
	public float fadeOutDelay = 0.5f;

	public float logoSoundDelay = 0.45f;
	public float logoSoundVolume = 0.2f;

	Material logoMaterial;
	Material textMaterial;

	public LeanTweenType easingType;

	public float sceneChangeDelay;
	public AudioSource logoSoundSource;

	/// <summary>
	/// Set only when the text tween completes; gates scene activation in Update.
	/// </summary>
	bool canTransition;

	/// <summary>
	/// Makes the fade-out start once, since progress stays at 1 on later frames.
	/// </summary>
	bool fadingOut;

	AsyncOperation loadAsyncOperation;

	// Use this for initialization
	void Start()
	{


		LeanTween.delayedCall(logoSoundDelay, PlayLogoSound);

		logoMaterial = logoImage.material;
		logoMaterial.SetFloat("_Intensity", 1f);
		logoMaterial.SetFloat("_Alpha", 1f);

		textMaterial = textImage.material;
		textMaterial.SetFloat("_Intensity", 1f);
		textMaterial.SetFloat("_Alpha", 1f);

		AnimateLogo();

		loadAsyncOperation = SceneManager.LoadSceneAsync("SplashScene", LoadSceneMode.Single);
		// With activation held, progress stops at 0.9 until UnlockSceneChange runs, so the logo
		// sequence can finish first.
		loadAsyncOperation.allowSceneActivation = false;

		// Keeps this object alive through the single-mode load so it can fade out over the new
		// scene.
		DontDestroyOnLoad(this.gameObject);
	}

	void AnimateLogo()
	{
		LeanTween.value(this.gameObject, 1f, 0f, 1.5f)
		.setEase(easingType)
		.setOnUpdate((float val) => {
			logoMaterial.SetFloat("_Intensity", val);
		})
		.setOnComplete(AnimateText)
		.setDelay(fadeInDelay);
	}

	void AnimateText()
	{
		LeanTween.value(this.gameObject, 1f, 0f, 1f)
		.setEase(easingType)
		.setOnUpdate((float val) => {
			textMaterial.SetFloat("_Intensity", val);
		})
		.setOnComplete(TextAnimationCompleted);
	}

	void TextAnimationCompleted()
	{
		canTransition = true;
	}

	void Update()
	{
		if (canTransition && !loadAsyncOperation.allowSceneActivation && loadAsyncOperation.progress >= 0.9f)
		{
			LeanTween.delayedCall(sceneChangeDelay, UnlockSceneChange);
		}

		if (!fadingOut && loadAsyncOperation.progress == 1f)
		{
			fadingOut = true;
			FadeAll();
		}
	}

	void FadeAll()
	{
		LeanTween.value(this.gameObject, 1f, 0f, 0.25f)
		.setEase(easingType)
		.setOnUpdate((float val) => {
			logoMaterial.SetFloat("_Alpha", val);
			textMaterial.SetFloat("_Alpha", val);
		})
		.setDelay(fadeOutDelay)
		.setOnComplete(DestroyAll);
	}

	void DestroyAll()
	{
		Destroy(this.gameObject);
	}

	void PlayLogoSound()
	{
		if (logoSoundSource.gameObject.activeSelf)
		{

			// Volume shrinks as loading advances: at the default 0.2 and progress 0.5 it plays at
			// 0.1.
			logoSoundSource.volume = logoSoundVolume * (1f - loadAsyncOperation.progress);

			logoSoundSource.Play();
		}
	}

	void UnlockSceneChange()
	{
		loadAsyncOperation.allowSceneActivation = true;
	}
}
