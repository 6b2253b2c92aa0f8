/*
 * The build list: the scene names in build-index order, as the build settings hold them. The main
 * menu is index 0 and the voxel editor index 1 (EditorMenuHelper and VoxelEditorManager load them
 * by index); the others are the names the menu's buttons and the game's scripts load by name.
 */
public static class SceneList {

	public const string MainMenu = "MainMenu";
	public const string VoxelEditor = "VoxelEditor";

	// GPGSActions.QuickSceneMatchSingle: a time trial on one track.
	public const string TimeTrial = "GameSceneSP";
	// MPLevelManager's Start* methods.
	public const string VoxelArena = "GameSceneSP_Arena";
	public const string ArenaEndless = "GameSceneSP_Endless";
	public const string FreeRide = "GameSceneSP_Free";
	public const string Race = "GameSceneSP_Race";
	public const string Parking = "GameSceneSP_Speed";
	public const string Crash = "GameSceneSP_Crash";
	// Loaded through MainMenuManager.SetSceneName by the menu's buttons.
	public const string Highway = "GameSceneSP_Highway";
	public const string Zombies = "GameSceneSP_Zombies";
	// MainMenuManager.SetSceneLevel loads "Game_Crash_Blocky" + level number.
	public const string CrashLevelPrefix = "Game_Crash_Blocky";
	public const int CrashLevels = 3;

	public static string[] BuildList () {
		return new string[] {
			MainMenu, VoxelEditor, TimeTrial, VoxelArena, ArenaEndless, FreeRide, Race, Parking, Crash, Highway, Zombies,
			CrashLevelPrefix + 1, CrashLevelPrefix + 2, CrashLevelPrefix + 3,
		};
	}
}
