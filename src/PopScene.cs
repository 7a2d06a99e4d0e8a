/// <summary>
/// Base for popup scenes. PopThisScene closes the current popup through SceneMgr's EndPopScene.
/// </summary>
public abstract class PopScene : Scene {

	protected PopScene() {}
	
	public void PopThisScene() {
		SceneMgr.Instance.EndPopScene();
	}
}
