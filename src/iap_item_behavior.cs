/*
 * Holds scene references for one store item's button, labels and strikeout.
 */
using UnityEngine;

public class iap_item_behavior : MonoBehaviour 
{
	public button_behavior button;
	public UILabel price_label;
	public UILabel description_label;
	public UILabel enticement_label;
	public GameObject strikeout;
}
