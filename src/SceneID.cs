/// <summary>
/// Scenes in build order: a loaded scene's index is cast straight to this.
/// </summary>
public enum SceneID
{
	SCENE_NONE = -1,
	SCENE_MENU = 0,
	SCENE_GAME = 1
}
