/*
 * A data-only component holding an item, its amount text and slot kind.
 */
using UnityEngine;
using UnityEngine.UI;

public class Equip_Item : MonoBehaviour
{
	public Tovar CurrentTovar;
	public Text CurrentTowarAmount;
	public bool firsttouch;
	public AWE_global.SlotType ItemType;
}
