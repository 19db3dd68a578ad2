/// <summary>
/// Scene controller that adds nothing to its CoreSceneController base.
/// </summary>
public class CellEmptyControl : CoreSceneController {

}
