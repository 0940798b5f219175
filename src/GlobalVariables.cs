/// <summary>
/// Static state shared by the scripts: the selected train, the level state, the failure flag and a
/// prefs key.
/// </summary>
public enum eGAME_STATE {
	Playing,
	LevelComplete,
	LevelFailed
}

namespace UnityEngine {
	public enum GAME_STATE {
		TRAIN_SELECTION
	}
}

public static class GlobalVariables {
	public const string sTotalUnlockedLevels = "sTotalUnlockedLevels";
	public static int i_CurrentTrainSelected;
	public static eGAME_STATE mGameState;
	public static bool LevelFailCoinsForVideo;
}
