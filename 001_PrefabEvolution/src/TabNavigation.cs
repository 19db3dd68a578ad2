/*
 * On each Tab press, moves the UI selection from the selected Selectable to the one it navigates
 * to downward. Nothing happens when nothing is selected or no neighbour exists. An input field
 * target also receives a synthetic pointer click so it becomes active for typing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class TabNavigation : MonoBehaviour
{
	private EventSystem system;
	
	void Start()
	{
		system = EventSystem.current;
	}
	
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Tab))
		{
			Selectable next;
			if(system.currentSelectedGameObject == null)
				return;
			next = system.currentSelectedGameObject.GetComponent<Selectable>();
			
			if (next != null) 
			{   
				next = next.FindSelectableOnDown();
				
				if (next != null) 
				{
					InputField inputfield = next.GetComponent<InputField>();
					if (inputfield != null)
						inputfield.OnPointerClick(new PointerEventData(system));  //if it's an input field, also set the text caret
					
					system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
				}
			}
		}
	}
}
