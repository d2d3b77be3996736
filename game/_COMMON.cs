/*
 * A static helper maps a wall's tag to its type number: brickwall_1 to brickwall_4 give 1 to 4,
 * and any other tag gives 0.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class _COMMON : MonoBehaviour
{	
	public _COMMON()
	{
	}
	
	public static int _GetWallType (string wallTag)
	{
		int wallType = 0;
		if (wallTag == "brickwall_1")
		{
			wallType = 1;
		}
		else if (wallTag == "brickwall_2")
		{
			wallType = 2;
		}
		else if (wallTag == "brickwall_3")
		{
			wallType = 3;
		}
		else if (wallTag == "brickwall_4")
		{
			wallType = 4;
		}
		return wallType;
	}
	
	public virtual void Main ()
	{
	}
}
