using UnityEngine;

/// <summary>
/// The sign-in dialog of the leaderboard upload. Like PlayerCar's dialogs it is shown by tweening it
/// to the origin and hidden by tweening it far off screen.
/// </summary>
public class SignInDialog : MonoBehaviour
{
	public UILabel MegLabel;

	public void Show()
	{
		TweenPosition.Begin(gameObject, 0.01f, Vector3.zero);
	}

	public void Hide()
	{
		TweenPosition.Begin(gameObject, 0.01f, new Vector3(1000, 0, 0));
	}

	public void ShowMeg(string meg)
	{
		MegLabel.text = meg;
	}
}
