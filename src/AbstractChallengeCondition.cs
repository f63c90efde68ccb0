using UnityEngine;

/// <summary>
/// A daily tavern quest. Its progress is kept in the PlayerPrefs keys that TavernController also
/// writes; once it reaches GetValueNeeded() the quest is completed.
/// </summary>
public abstract class AbstractChallengeCondition : MonoBehaviour
{
	public const string SAVED_VALUE_KEY = "ChallengeConditionSavedValue";
	public const string SAVED_VALUE_INT_KEY = "ChallengeConditionSavedValueInt";

	/// <summary>
	/// Dispatched once, when a running quest reaches its goal.
	/// </summary>
	public StationSignal onCompleted = new StationSignal();

	private bool initialized;

	public bool running { get { return initialized && !CheckCondition(); } }

	protected int savedValue
	{
		get { return PlayerPrefs.GetInt(SAVED_VALUE_INT_KEY, 0); }
		set
		{
			PlayerPrefs.SetInt(SAVED_VALUE_INT_KEY, value);
			PlayerPrefs.SetFloat(SAVED_VALUE_KEY, value);
		}
	}

	/// <summary>
	/// A new quest starts from zero; otherwise the saved progress goes on.
	/// </summary>
	public virtual void Init(bool isNew)
	{
		if (isNew)
		{
			savedValue = 0;
		}
		initialized = true;
	}

	public bool CheckCondition()
	{
		return savedValue >= GetValueNeeded();
	}

	public float GetProgress()
	{
		return Mathf.Clamp01((float)savedValue / GetValueNeeded());
	}

	/// <summary>
	/// Saves progress that is higher than the saved one, and completes the quest when it is reached.
	/// </summary>
	protected void SetProgress(int progress)
	{
		if (!running)
		{
			return;
		}
		if (progress > savedValue)
		{
			savedValue = progress;
		}
		if (CheckCondition())
		{
			onCompleted.Dispatch();
		}
	}

	public abstract bool CheckCanBeSet();

	public abstract int GetValueNeeded();

	public abstract string GetDescriptionText();
}
