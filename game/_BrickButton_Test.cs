/// <summary>
/// Plays the clip of the attached AudioSource on _PlayAudio, when one exists.
/// </summary>
[System.Serializable]
public class _BrickButton_Test :UnityEngine.MonoBehaviour {
	public virtual  void _PlayAudio() {
		if (audio != null) {
			audio.Play();
		}
	}
	public virtual  void Main() {
	}
}
