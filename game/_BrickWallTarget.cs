/*
 * Plays a wall-breaking clip picked by scene and wall type through a table of clip slots, unless
 * game sound is off.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class _BrickWallTarget : MonoBehaviour
{	
	// brick sound for 0_1 0_2 0_3 0_4 1_1 1_2 1_3 1_4
	public AudioClip[] brokenSounds;
	private int[] brickwallAudioIndex = new int[]{0, 1, 2, 3, 4, 5, 6, 6, 4, 5, 4, 5, 4, 5, 5, 4};
	public virtual void _PlaySound (int brickWallType)
	{
		// check swith sound status
		if (_GlobalData.enableGameSound == 0)
		{
			return;
		}
		// Types count from 1, so scene 1 with type 3 gives index 6, while type 0 in scene 0 gives
		// -1 and plays nothing.
		var index = (_GlobalData.sceneTextureIndex * 4) + brickWallType - 1;
		if (index >= 0 && index < brickwallAudioIndex.Length)
		{
			var baseIndex = brickwallAudioIndex[index];
			if ((baseIndex < brokenSounds.Length) && baseIndex >= 0)
			{
				if (audio)
				{
					audio.clip = brokenSounds[baseIndex];
					audio.Play();
				}
				
			}
		}
	}
	
	public virtual void Main ()
	{
	}
}
