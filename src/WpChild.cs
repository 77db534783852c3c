/*
 * A weapon menu slot that shows its focus child (child 2) while the pointer is over it and writes
 * its sibling index into WeaponSelect.index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class WpChild : MonoBehaviour,IPointerEnterHandler,IPointerUpHandler,IPointerExitHandler
{
	
	public bool isEnter;
	GameObject focus;
	public bool isLock;

	public void OnPointerEnter (PointerEventData eventData)
	{
		this.isEnter = true;
		focus.SetActive(true);
		// Sibling order must match the slot order of WeaponSelect's panel for the right weapon to
		// be picked.
		WeaponSelect.index = transform.GetSiblingIndex();
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		this.isEnter = false;
		focus.SetActive(false);
	}
	public void OnPointerUp (PointerEventData eventData)
	{
		this.isEnter = false;
		focus.SetActive(false);
	}


	// Use this for initialization
	void Start ()
	{
		// Lock state is read once from child 1's active flag.
		isLock = transform.GetChild(1).gameObject.activeSelf;
		focus = transform.GetChild(2).gameObject;
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
