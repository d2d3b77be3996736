using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class _COMMON : MonoBehaviour
{	
	public _COMMON()
	{
	}
	
	/// <summary>
	/// Maps a wall tag to type 1 to 4; any other tag, or null, gives 0.
	/// </summary>
	public static int _GetWallType (string wallTag)
	{
		int wall_tag = 0;
		if (wallTag == "brickwall_1")
		{
			wall_tag = 1;
		}
		else if (wallTag == "brickwall_2")
		{
			wall_tag = 2;
		}
		else if (wallTag == "brickwall_3")
		{
			wall_tag = 3;
		}
		else if (wallTag == "brickwall_4")
		{
			wall_tag = 4;
		}
		return wall_tag;
	}
	
	public virtual void Main ()
	{
	}
}
