/*
 * Drives a scrollable list of pooled item objects placed under itemsContainer. PopulateListItems
 * returns the old items to listItemPool, fetches one item per data entry, gives each its data and
 * links its button to listScrollableMenuBtn, whose OnDown and OnRelease mark the list as being
 * dragged. Every frame CalcListLoop moves the container with the pointer while it is pressed, lets
 * it coast with decaying velocity after release, stacks the items top-down and pulls the container
 * back inside its bounds. Clicking an item selects it, deselects the previous one, raises
 * OnListItemClickedListController and may scroll the item into view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListController : MonoBehaviour
{
	public enum ScrollTypes
	{
		Vertical,
		Horizontal
	}

	public Camera menuCamera;

	public Transform itemsContainer;
	public MenuButton listScrollableMenuBtn;
	public ScrollTypes scrollType;

	/// <summary>
	/// True while the container is being moved toward listContainerDestPos, whether by a drag, a
	/// coast or a scroll to a clicked item; CalcListLoop only lerps the container while this is
	/// set.
	/// </summary>
	private bool isScrollingInProgress;

	private MenuButton currSelectedListItem;
	/// <summary>
	/// Total stacked height of the items plus one gap per item, recomputed by CalcListLoop in
	/// vertical mode.
	/// </summary>
	private float allItemsHeight;
	/// <summary>
	/// World-space y distance from the container to its drag target in the last dragged frame,
	/// reused after release as the coasting speed.
	/// </summary>
	private float currMoveVelocity;

	public GameObjectPool listItemPool;
	public GameObject listItemPrefab;
	public int initPoolSize = 20;
	/// <summary>
	/// True between ButtonDown and ButtonRelease, that is, while the list is being dragged.
	/// </summary>
	private bool isListActivated;

	private List<object> dataList;

	private Vector3 pressDownWorldPos = Vector3.zero;
	private Vector3 listContainerStartPos = Vector3.zero;
	private Vector3 listContainerDestPos = Vector3.zero;
	private List<ListItemController> listItems = new List<ListItemController>();

	/// <summary>
	/// Distance the drag must exceed from its start before it counts as a scroll rather than a
	/// press.
	/// </summary>
	private float firstScrollThreshold = 0.02f;

	public float betweenItemsGap = 0.01f; 
	public float listHeight = 0.3f; 

	public event System.Action<ListController> OnListItemClickedListController;

	public MenuButton CurrSelectedListItem{ get{ return currSelectedListItem; } }

	public List<ListItemController> ListItems{ get{ return listItems; } }

	void Awake()
	{		
		// The pool is set up here so that PopulateListItems can fetch from it once the object is
		// awake.
		listItemPool.Init(listItemPrefab, initPoolSize, true, true, listItemPool.transform);

		ResetList();
	}

	void OnEnable()
	{
		listScrollableMenuBtn.OnDown += ButtonDown;
		listScrollableMenuBtn.OnRelease += ButtonRelease;
	}

	void OnDisable()
	{
		listScrollableMenuBtn.OnDown -= ButtonDown;
		listScrollableMenuBtn.OnRelease -= ButtonRelease;

		// Items go back to the pool whenever the list is disabled, so after re-enabling it the
		// list stays empty until PopulateListItems runs again.
		ReleaseListItems();
	}
		
	private void FetchListItems(int numOfItems)
	{
		for(int i = 0; i < numOfItems; i++)
		{
			GameObject listItemGO = listItemPool.Fetch(Vector3.zero, Quaternion.identity);
			listItemGO.transform.parent = itemsContainer;
			listItemGO.transform.localPosition = Vector3.zero;			
			ListItemController listItemControl = listItemGO.GetComponent<ListItemController>();
		
			// A press on an item is forwarded to the scroll button through MenuButton.Press, which
			// raises OnDown here only when the scroll button has registerPressFromChildren set.
			listItemControl.menuBtn.ManuallySetMenuParent( listScrollableMenuBtn );
		
			// The matching unsubscribe in ReleaseListItems stops a pooled item from reaching this
			// list after it has been handed back.
			listItemControl.menuBtn.OnClickedMenuButton += ListItemClicked;		
			listItems.Add(listItemControl);		
		}
	}
	
	private void ReleaseListItems()
	{
		for(int i = 0; i < listItems.Count; i++)
		{
			listItems[i].menuBtn.OnClickedMenuButton -= ListItemClicked;
			listItems[i].menuBtn.RemoveMenuParent();

			GameObject listItemGO = listItems[i].gameObject;
			listItemGO.transform.parent = listItemPool.transform;
			listItemPool.Release(listItemGO);			
		}

		listItems.Clear();
	}

	public void PopulateListItems(List<object> dataList)
	{
		// Old items are returned first, so listItems ends up with exactly dataList.Count entries,
		// each matched by index to its data.
		ReleaseListItems();

		this.dataList = dataList;
		
		FetchListItems(dataList.Count);
		
		for(int i = 0; i < listItems.Count; i++)
		{			
			listItems[i].PopulateData(dataList[i]);
		}	

		ResetList();

		// Lays out the new items in this frame instead of waiting for the next Update.
		CalcListLoop();
	}

	/// <summary>
	/// Sends the stored data to each item again by index; PopulateListItems must have run first,
	/// and dataList must still hold at least listItems.Count entries.
	/// </summary>
	public void RefreshAllListItems()
	{
		for(int i = 0; i < listItems.Count; i++)
		{			
			listItems[i].PopulateData(dataList[i]);
		}
	}

	public void ResetList()
	{
		isScrollingInProgress = false;

		currSelectedListItem = null;
		currMoveVelocity = 0;
		isListActivated = false;

		// Only x and y are reset; the container keeps its z.
		itemsContainer.transform.localPosition = new Vector3 (0, 0, itemsContainer.transform.localPosition.z);

	}

	/// <summary>
	/// Runs from each item's OnClickedMenuButton, which MenuButton.Release raises after OnClicked,
	/// so the item's own ListItemController has already toggled its selection. Clicking the button
	/// that is already selected does nothing here; clicking a different one deselects the previous
	/// item if it is still selected.
	/// </summary>
	private void ListItemClicked(MenuButton menuButton)
	{
		bool isNewSelectedBtn = false;
		ListItemController listItemControl = null;
		if(currSelectedListItem != null)
		{
			if(currSelectedListItem != menuButton)
			{					
				// The button must be a direct child of its ListItemController object, because the
				// controller is looked up on the parent transform.
				listItemControl = currSelectedListItem.transform.parent.GetComponent<ListItemController>();
				if(listItemControl.IsSelected)
				{
					listItemControl.ToggleSelection();
				}
				isNewSelectedBtn = true;
			}
		}
		else
		{
			isNewSelectedBtn = true;
		}

		currSelectedListItem = menuButton;

		if(isNewSelectedBtn)
		{	
			// listItemControl is only non-null here when a different item was selected before, so
			// this is true for the first selection after ResetList.
			bool isFirstTimeClicked = listItemControl==null;			
			listItemControl = currSelectedListItem.transform.parent.GetComponent<ListItemController>();
			if(OnListItemClickedListController != null)
				OnListItemClickedListController(this);

			if(listItemControl != null)
			{
				StartCoroutine(WaitFrameAndScrollToCorrectItemIfRequired(listItemControl, isFirstTimeClicked));
			}
		}
	}

	/// <summary>
	/// vertDiff is the item's y offset from the container's local origin; for example, a container
	/// local y of 0.2 and an item local y of -0.3 give -0.1. On a first selection the container
	/// jumps at once, and only when the items are taller than listHeight. Otherwise a positive
	/// vertDiff, or one below SPECIAL_LIST_HEIGHT, sets a target after a one-frame wait and
	/// CalcListLoop lerps toward it.
	/// </summary>
	private IEnumerator WaitFrameAndScrollToCorrectItemIfRequired(ListItemController listItemControl, bool isFirstTimeClicked)
	{
		listContainerStartPos = itemsContainer.transform.position;
		float vertDiff = (itemsContainer.localPosition.y + listItemControl.transform.localPosition.y);

		const float SPECIAL_LIST_HEIGHT = -1.27f;

		if(isFirstTimeClicked)
		{			
			if(listContainerStartPos.y - vertDiff < allItemsHeight - SPECIAL_LIST_HEIGHT)
			{
				if(listContainerStartPos.y - vertDiff > allItemsHeight)
				{
					// Enlarging vertDiff by the overshoot past allItemsHeight, plus a fixed 0.2,
					// lowers the jump target by the same amount.
					vertDiff += (listContainerStartPos.y - vertDiff) - allItemsHeight;
					vertDiff += 0.2f;
				}

				if(allItemsHeight > listHeight)
				{
					listContainerDestPos = new Vector3(listContainerStartPos.x, listContainerStartPos.y - vertDiff, listContainerStartPos.z);
					itemsContainer.transform.position = listContainerDestPos;
				}
			}
		}
		else if(vertDiff > 0 || isFirstTimeClicked)
		{
			// Waits one frame before setting the target, so the scroll starts on the next Update.
			yield return null;

			if(listContainerStartPos.y - vertDiff < allItemsHeight - SPECIAL_LIST_HEIGHT)
			{
				listContainerDestPos = new Vector3(listContainerStartPos.x, listContainerStartPos.y - vertDiff, listContainerStartPos.z);
				isScrollingInProgress = true;
			}
		}
		else if(vertDiff < SPECIAL_LIST_HEIGHT)
		{
			yield return null;
				
			listContainerDestPos = new Vector3(listContainerStartPos.x, listContainerStartPos.y - (vertDiff - SPECIAL_LIST_HEIGHT), listContainerStartPos.z);
			isScrollingInProgress = true;
		}
	}

	private void Update()
	{
		CalcListLoop();
	}

	/// <summary>
	/// Called from Update and after PopulateListItems. The clamp further down runs after the move,
	/// so it can pull back a drag or coast that has gone past either end.
	/// </summary>
	private void CalcListLoop()
	{
		if(isListActivated)
		{
			Vector3 listContainerDiff = pressDownWorldPos - CalculateWorldPos();

			// Works out to start plus the pointer movement, so the container follows the pointer;
			// a pointer moved up 0.1 moves the target up 0.1.
			Vector3 finalDestPos = listContainerStartPos - listContainerDiff;
			finalDestPos.z = listContainerStartPos.z;
		
			if(scrollType == ScrollTypes.Vertical)
				finalDestPos.x = listContainerStartPos.x;
			else if(scrollType == ScrollTypes.Horizontal)
				finalDestPos.y = listContainerStartPos.y;
		
			if(!isScrollingInProgress)
			{
				float currMoveMag = (listContainerDestPos - finalDestPos).magnitude;
				// Once the drag passes the threshold, every child button is exited. This clears
				// their pressed state and cancels the click and the sound their release would
				// otherwise produce.
				if(currMoveMag > firstScrollThreshold)
				{
					isScrollingInProgress = true;

					MenuButton[] menuBtns = itemsContainer.GetComponentsInChildren<MenuButton>();
					foreach(MenuButton btn in menuBtns)
					{
						btn.Exit();
					}
				}
			}

			if(isScrollingInProgress)
			{
				listContainerDestPos = finalDestPos;
			
				// Positive when the container is above its target; the coast below moves y by
				// minus this value.
				currMoveVelocity = itemsContainer.transform.position.y - finalDestPos.y;
			}
		}
		else if(isScrollingInProgress)
		{	
			Vector3 newDestPos = itemsContainer.transform.position;
			// Coast example: a velocity of 0.05 at a deltaTime of 0.02 moves y down by 0.05 × 0.02
			// × 20 = 0.02 this frame.
			newDestPos.y -= (currMoveVelocity * Time.deltaTime * 20);

			listContainerDestPos = newDestPos;
			// Velocity decays toward zero each frame and is snapped to zero once it is within
			// ±0.1, which ends the coast.
			if(currMoveVelocity > 0.1 || currMoveVelocity < -0.1f)
			{
				currMoveVelocity = Mathf.Lerp(currMoveVelocity, 0, Time.deltaTime * 2.5f);				
			}
			else
			{
				currMoveVelocity = 0;
				isScrollingInProgress = false;
			}
		}

		if(isScrollingInProgress) 
			itemsContainer.transform.position = Vector3.Lerp(itemsContainer.transform.position, listContainerDestPos, 0.5f);
		
		if(scrollType == ScrollTypes.Vertical)
		{
			float newYPos = 0;
			// Stacks items downward from y 0. Two items with a CalculatedHeight of 0.09 and the
			// default 0.01 gap sit at 0 and -0.1, and allItemsHeight becomes 0.2.
			for(int i = 0; i < listItems.Count; i++)
			{			
				ListItemController listItem = listItems[i];
				listItem.transform.localPosition = new Vector3(listItem.transform.localPosition.x, 
				                                               newYPos, 
				                                               listItem.transform.localPosition.z);
			
				newYPos -= listItem.CalculatedHeight + betweenItemsGap;
			}

			allItemsHeight = -newYPos;		
		
			if(itemsContainer.transform.localPosition.y != 0)
			{
				// A negative local y means the container is pushed past its top, and a list
				// shorter than listHeight always returns to 0. Either way the container eases 60%
				// of the way back each frame, and an unpressed scroll stops so it does not fight
				// the pull.
				if(itemsContainer.transform.localPosition.y < 0 || listHeight > allItemsHeight)
				{
					if(isScrollingInProgress && !isListActivated)
					{
						isScrollingInProgress = false;
					}
				
					itemsContainer.transform.localPosition = Vector3.Lerp(itemsContainer.transform.localPosition, 
					                                                      new Vector3(itemsContainer.transform.localPosition.x, 0, itemsContainer.transform.localPosition.z) 
						                                                  , 0.6f);
				}			
				else if(itemsContainer.transform.localPosition.y > (allItemsHeight - listHeight))
				{				
					// Past the bottom limit of allItemsHeight - listHeight (for example 0.5 - 0.3
					// = 0.2), the container eases back to that offset in the same way.
					if(isScrollingInProgress && !isListActivated)
					{
						isScrollingInProgress = false;
					}

					itemsContainer.transform.localPosition = Vector3.Lerp(itemsContainer.transform.localPosition, 
					                                                      new Vector3(itemsContainer.transform.localPosition.x, (allItemsHeight - listHeight), itemsContainer.transform.localPosition.z)
						                                                  , 0.6f);
					
					
				}
			}
		}

		
		// When a coast or auto-scroll comes within 0.001 of its target, the container snaps onto
		// it and scrolling ends.
		if(isScrollingInProgress && !isListActivated && Vector3.Distance(itemsContainer.transform.position, listContainerDestPos) < 0.001f)
		{
			itemsContainer.transform.position = listContainerDestPos;					
			isScrollingInProgress = false;
		}		
	}

	private Vector3 CalculateWorldPos()
	{
		// Uses the touch that the scroll button last received through Press or UpdateTouch.
		Vector2 touchVec2 = listScrollableMenuBtn.Touch.position;

		// The depth passed in is the z distance from the camera to the list, so the screen point
		// lands on the list's plane; z is then set exactly to the list's z.
		Vector3 pos = menuCamera.ScreenToWorldPoint( new Vector3(touchVec2.x, touchVec2.y, transform.position.z-menuCamera.transform.position.z));
		
		pos.z = this.transform.position.z;
		
		return pos;
	}	

	public void ButtonDown()
	{
		isListActivated = true;
		pressDownWorldPos = CalculateWorldPos();
		// Drag origin; the target starts equal to it so that the threshold check measures only
		// movement made after the press.
		listContainerStartPos = itemsContainer.transform.position;
		listContainerDestPos = listContainerStartPos;

	}

	public void ButtonRelease()
	{
		isListActivated = false;
	}

	/// <summary>
	/// Linear search by button reference; returns null when the button belongs to none of the
	/// current items.
	/// </summary>
	public ListItemController GetListItemControllerFromMenuButton(MenuButton menuBtn)
	{
		foreach(ListItemController listItem in listItems)
		{
			if(listItem.menuBtn == menuBtn)
				return listItem;
		}

		return null;
	}
	
}
