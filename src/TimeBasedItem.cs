using UnityEngine;

/// <summary>
/// A reward that can be taken again after a wait: a click opens its reward dialog, the reward starts the
/// wait.
/// </summary>
public class TimeBasedItem : MonoBehaviour
{
	public TypeOfReward typeOfReward;
	public float waitTime = 3600f;
	public UILabel timerLabel;

	private float timeLeft;

	void OnClick()
	{
		if (timeLeft > 0)
		{
			return;
		}
		RewardedVideoController.Instance.SetTimeBasedItem(this);
		RewardedVideoController.Instance.ShowRewardDialog(typeOfReward);
	}

	public void OnVideoShown()
	{
		if (typeOfReward == TypeOfReward.Free)
		{
			RewardedVideoController.Instance.FreeReward();
		}
		else
		{
			RewardedVideoController.Instance.VideoReward();
		}
		timeLeft = waitTime;
	}

	void Update()
	{
		if (timeLeft > 0)
		{
			timeLeft -= Time.deltaTime;
			timerLabel.text = RewardedVideoController.SecondsToTime(timeLeft);
		}
	}
}
