/*
 * Holds a map's name, unlock flag, current difficulty and three-slot start array.
 */
using UnityEngine;

public class MapObj
{
	string name;
	bool unlock;
	int currDifficult;
	int[] start=new int[3];
}
