/// <summary>
/// Schedules its own game object for destruction destroyTime seconds after Start, three by default.
/// </summary>
[System.Serializable]
public class _AutoDestroy :UnityEngine.MonoBehaviour {
	public float destroyTime;
	public _AutoDestroy() {
		destroyTime =  3.0f;
	}
	public virtual  void Start() {
		UnityEngine.Object.Destroy(gameObject, destroyTime);
	}
	public virtual  void Main() {
	}
}
