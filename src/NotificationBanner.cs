/*
 * Abstract banner that announces an achievement, a leaderboard or a message, and can be
 * re-parented under a transform and camera.
 */
using UnityEngine;

public abstract class NotificationBanner : MonoBehaviour
{
	public abstract void Show (MyAchievement achievement);
	public abstract void Show (Leaderboard Leaderboard);
	public abstract void Show (string message);
	public abstract void UpdateParent(Transform parent, Camera camera);
}
