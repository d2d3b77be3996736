/// <summary>
/// Animation event hook that tells the assigned menu wall to run _Explosion, when one is set.
/// </summary>
[System.Serializable]
public class _GameName :UnityEngine.MonoBehaviour {
	public UnityEngine.GameObject menuwall;
	public virtual  void _AnimEvent() {
		if (menuwall == null) {
			return;
		}
		menuwall.SendMessage("_Explosion");
	}
	public virtual  void Main() {
	}
}
