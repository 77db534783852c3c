/*
 * Pairs a name, image, object and UM_Player with a point score; ordering, equality and hashing all
 * use point alone.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

class PlayerInfo : IEquatable<PlayerInfo>, IComparable<PlayerInfo>
{
	public int point{ get; set;}

	public string name;
	public Image image;
	public GameObject obj;
	public UM_Player player;

	#region IComparable implementation

	/// <summary>
	/// A null argument sorts this entry after it. Entries with equal points compare as 0 and also
	/// count as equal.
	/// </summary>
	public int CompareTo (PlayerInfo comparePart)
	{
		if (comparePart == null)
			return 1;

		else
			return point.CompareTo (comparePart.point);
	}

	#endregion

	public override int GetHashCode ()
	{
		return point;
	}

	#region IEquatable implementation

	public bool Equals (PlayerInfo other)
	{
		if (other == null)
			return false;

		return (this.point.Equals (other.point));
	}

	#endregion
}
