/// <summary>
/// Scene identifiers; SceneMain is zero and SceneLevel1 is one.
/// </summary>
public enum kSceneID {
  SceneMain,
  SceneLevel1,
}
