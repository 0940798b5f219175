/*
 * Exposes one public string constant, reachable without an instance, for an achievement.
 */
using UnityEngine;

public static class GPGSIds {
	public const string acheivement_welcome = "ACHIEVEMENT_ID_PLACEHOLDER";
}
