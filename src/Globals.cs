/// <summary>
/// Level state that the scripts share across objects and scene loads.
/// </summary>
public static class Globals {
	public static int CountShapesInLevel;
	public static bool LevelCompleted;
	public static bool StopDraw;
	public static int HintWithAd;
	public static int RestartCounter;
	public static int ShowHintOption;
	public static int TouchInArea;
	public static bool LevelFailed;
}
