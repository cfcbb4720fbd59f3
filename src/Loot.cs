/*
 * Data only: a loot ID and four integer arrays named for item index, minimum, maximum and chance.
 */
using UnityEngine;

public class Loot : MonoBehaviour 
{
	public string ID;
    public int[]  TowarIndex;
	public int[]  TowarMin;
	public int[]  TowarMax;
	public int[]  TowarChance;
}
