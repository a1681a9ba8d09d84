/*
 * Drives a timed crafting output slot for the furnace or cauldron. The crafted stack is held in
 * available, and while a batch is in progress (speedUp.enabled true) that stack also holds the one
 * pending batch of recipeCount items, so every pickup subtracts it. UpdateOutput restores state
 * from storage for the shared static location, binds furnace or cauldron hooks to the static
 * delegates, and then getRecipe decides whether to start, continue or stop the timer. OnComplete
 * crafts batches as their finish times pass, OnPurchase crafts all remaining batches at once, and
 * PostNotification keeps a delayed notification and a per-world PlayerPrefs finish time in step.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain;
using UnityEngine;

public partial class CraftingOutputSlotSpeedUp : CraftingOutputSlot
{
    public PurchaseSpeedUp speedUp;
    public FurnaceItemStorage storage;

    public UITimedFill timedFill;
    public UICraftingSlotTimed timedSlot;

    /// <summary>
    /// Start and finish of the current batch live on timedFill, so the fill bar and this class
    /// share one pair of times.
    /// </summary>
    private DateTime startTime {
        get { return timedFill.startTime; }
        set { timedFill.startTime = value; }
    }

    private DateTime finalTime {
        get { return timedFill.finalTime; }
        // Setting the finish time also moves the speed-up display, though UpdateOutput then points
        // that display at maxCraftTime.
        set { timedFill.finalTime = value; speedUp.displayTime.finalTime = value; }
    }

    /// <summary>
    /// Both are read after CalculateMaxCraftTime: maxCraftTime is when the notification fires,
    /// maxCraftAmount times recipeCount is the item total it announces, and OnPurchase crafts
    /// maxCraftAmount batches.
    /// </summary>
    private DateTime maxCraftTime;
    private int maxCraftAmount = 0;

    private Recipe currentRecipe;
    /// <summary>
    /// Items one batch yields; while crafting, this many items of available are the pending batch
    /// and cannot be taken.
    /// </summary>
    private int recipeCount;
    private InvGameItem available;

    /// <summary>
    /// canPickUp gates the pickup paths and goes false once only the pending batch is left; didInit
    /// stays false while UpdateOutput restores state, which makes getRecipe return early and keeps
    /// OnComplete from spending maxCraftAmount.
    /// </summary>
    private bool canPickUp = false;
    private bool didInit = false;

	// Setup for all discoverable recipe slots
	public static Vector3i location;

	/// <summary>
	/// Static hooks shared by all instances, bound in UpdateOutput to the furnace or cauldron
	/// variants, so UpdateOutput must have run on one of those slots before any of them is used.
	/// </summary>
	private static Action<Vector3i, Notify.DelayedMessage 
		> AddLocation;
	private static Action< Vector3i
		> RemoveLocation;

	private static Action AddCraftTime;
	private static Action RemoveCraftTime;

	// Current Slot is Ready, no costs were paid
	// Inventory will collect Speed Up Amount Times
	public void CalculateDrop() {
		UpdateOutput ();

		if (timedSlot != null) {
			LootItem lootitem = new LootItem();

			// The last loot entry is replaced by one with its count lowered by one and saved; an
			// empty loot list is left as is.
			int last = storage.lootList.Count -1;

			if (last >= 0){
				LootItem lastItem = storage.lootList[last];

				lootitem.name = lastItem.name;
				lootitem.data = lastItem.data;
				lootitem.count = lastItem.count-1;

				storage.lootList[last] = lootitem;

				storage.Save();
			}
		}

		if (available != null) {
			CalculateMaxCraftTime();
			RemoveCraftTime();
			InvGameItem output = InvDatabase.CreateItem( available );
			
			// The pending batch's recipeCount is taken off the created item before it is stored,
			// so the saved output holds only finished items.
			if( speedUp.enabled ) output.count -= recipeCount;
			
			storage.output = output;
			storage.start = startTime;
		}
	}

	// Current Slot is Not Ready, compare the type that was paid for to this slot
	// Post a Notification that sets a new notification time, based on the timer, for the same type
	// Do not collect any item
	// Keep the recipe, keep the speedUp pegged for next recipe
	public void CalculateNotification() {
		UpdateOutput ();

		if (available != null) {
			PostNotification();
		}
	}

	public void OnEnable()
	{
		// UpdateOutput is deferred to the next frame through the coroutine rather than run inside
		// OnEnable.
		StartCoroutine( UpdateOutputCoroutine() );
	}

	private IEnumerator UpdateOutputCoroutine()
	{
		yield return null;
		UpdateOutput();
    }

    private void UpdateOutput()
    {
        // Everything below reads storage after it is loaded for the static location, so location
        // must be set before this runs.
        storage.LoadData( location );

		Notify.location = location;

		// A slot that is neither the furnace nor the cauldron output leaves the static hooks as an
		// earlier call bound them.
		if( this == MasterDatabase.instance.furnaceOutput ) {
			AddLocation = MasterDatabase.instance.AddFurnace;
			RemoveLocation = MasterDatabase.instance.RemoveFurnace;

			AddCraftTime = AddCraftTimeFurnace;
			RemoveCraftTime = RemoveCraftTimeFurnace;

		} else if( this == MasterDatabase.instance.cauldronOutput ) {
			AddLocation = MasterDatabase.instance.AddCauldron;
			RemoveLocation = MasterDatabase.instance.RemoveCauldron;

			AddCraftTime = AddCraftTimeCauldron;
			RemoveCraftTime = RemoveCraftTimeCauldron;
		}

        // didInit false makes getRecipe skip its state changes while OnComplete catches up below.
        maxCraftTime = DateTime.Now;
        maxCraftAmount = 0;
        didInit = false;

        // Paired with the removals in OnDisable; removed first, so each handler is added once
        // however often this runs.
        speedUp.OnPurchase -= OnPurchase;
        speedUp.OnPurchase += OnPurchase;
		timedFill.OnComplete -= OnComplete;
		timedFill.OnComplete += OnComplete;

        available = storage.output;
        currentRecipe = base.getRecipe() as Recipe;
        // The timer is restored only when storage still holds the item this recipe makes; the
        // stored start time keeps the time that passed while the slot was closed.
        if( currentRecipe != null && available != null && currentRecipe.result.baseItemID == available.baseItemID )
        {
            recipeCount = currentRecipe.result.count;

            startTime = storage.start;
            finalTime = storage.start.AddMinutes( currentRecipe.minutes );

            timedFill.startTime = startTime;
            timedFill.finalTime = finalTime;

            CalculateMaxCraftTime();

            // Overrides the finishTime setter's value: the display counts down to the end of all
            // batches, not the current one.
            speedUp.displayTime.finalTime = maxCraftTime;

            // A batch that finished while the slot was closed is crafted now by OnComplete,
            // together with any later ones whose times have also passed.
            if( finalTime <= DateTime.Now )
            {
                OnComplete();
            }
        }

        if( available != null ) {
            // Uses the previous speedUp state: pickup is allowed when more than the pending batch
            // is stored or nothing was crafting, e.g. 5 items with recipeCount 2 while crafting
            // leaves 3 to take.
            if( available.count > recipeCount || !speedUp.enabled ) {
                canPickUp = true;
            }
        }

        // speedUp.enabled is forced true, so the getRecipe call reached through UpdateItem takes
        // its in-progress branches for a restored stack.
        if( !speedUp.enabled ) {
            speedUp.enabled = true;
        }

        didInit = true;
        UpdateItem();
	}

    /// <summary>
    /// Writes the live stack, pending batch included, and the start time back to storage, and drops
    /// both handlers so a closed slot reacts to neither event.
    /// </summary>
    private void OnDisable()
    {
		// Assume we're saving game, canPickUp does not matter
		canPickUp = false;

        speedUp.OnPurchase -= OnPurchase;
		timedFill.OnComplete -= OnComplete;

        storage.output = available;
        storage.start = startTime;
    }

	/// <summary>
	/// Replaces this location's notification: RemoveCraftTime cancels the old one, and a new one is
	/// scheduled for maxCraftTime if that is still ahead, e.g. maxCraftAmount 3 and recipeCount 2
	/// announce 6 items; otherwise the location is removed.
	/// </summary>
	private void PostNotification( ) {
		RemoveCraftTime();
		CalculateMaxCraftTime();
		if (maxCraftTime > DateTime.Now) {
			Notify.DelayedMessage delayed = Notify.DelayedNotification( maxCraftTime,
				"Finished crafting...\n" + (maxCraftAmount * recipeCount) + "x " + available.name +
				"\nLocation: " + Notify.location.ToString(),
				Color.green,
				5
			);

			AddLocation( location, delayed );
			AddCraftTime();
		} else {
			RemoveLocation( location );
		}
	}

	/// <summary>
	/// Returns the latest finish time among the messages still queued in Notify.message, whose keys
	/// are finish times; messages no longer queued are skipped, and finding none gives
	/// DateTime.MinValue.
	/// </summary>
	private DateTime FindFinalTime( Dictionary<Vector3i, Notify.DelayedMessage>.ValueCollection messages ) {
		DateTime highestFinal = DateTime.MinValue;
		int index;
		foreach( var delayed in messages ) {
			index = Notify.message.IndexOfValue( delayed );
			if( index >= 0 && index < Notify.message.Count ) {
				var message = Notify.message.ElementAt( Notify.message.IndexOfValue( delayed ) );
				if( message.Key > highestFinal ) {
					highestFinal = message.Key;
				}
			}
		}
		return highestFinal;
	}

	/// <summary>
	/// Stores the latest finish time across all furnaces of this world under the world name plus
	/// Furnace, so one PlayerPrefs value covers them all.
	/// </summary>
	private void AddCraftTimeFurnace() {
		var final = FindFinalTime( MasterDatabase.furnaceLocation.Values );
		
		Debug.Log ("CRAFTING: Notification; " + WorldManager.loadedWorldName + " Furnace; Final = " + final.ToString ());
		PlayerPrefs.SetString( WorldManager.loadedWorldName + "Furnace", final.ToString () );
	}

	/// <summary>
	/// Cancels this location's furnace notification, then rewrites the stored latest time from the
	/// remaining furnaces, or deletes the key when none is left.
	/// </summary>
	private void RemoveCraftTimeFurnace() {
		Notify.DelayedMessage delayed;
		if( MasterDatabase.furnaceLocation.TryGetValue( location, out delayed ) ) {
			Notify.RemoveDelayedNotification( delayed );
			MasterDatabase.furnaceLocation.Remove( location );
		}
		if( MasterDatabase.furnaceLocation.Count > 0 ) {
			var final = FindFinalTime( MasterDatabase.furnaceLocation.Values );
			
			Debug.Log ("CRAFTING: Notification; " + WorldManager.loadedWorldName + " Furnace; Final = " + final.ToString ());
			PlayerPrefs.SetString( WorldManager.loadedWorldName + "Furnace", final.ToString () );
		} else {
			PlayerPrefs.DeleteKey( WorldManager.loadedWorldName + "Furnace" );
		}
	}

	/// <summary>
	/// Cauldron counterpart of AddCraftTimeFurnace, keyed by the world name plus Cauldron.
	/// </summary>
	private void AddCraftTimeCauldron() {
		var final = FindFinalTime( MasterDatabase.cauldronLocation.Values );
		
		Debug.Log ("CRAFTING: Notification; " + WorldManager.loadedWorldName + " Cauldron; Final = " + final.ToString ());
		PlayerPrefs.SetString( WorldManager.loadedWorldName + "Cauldron", final.ToString () );
	}
	
	/// <summary>
	/// Cauldron counterpart of RemoveCraftTimeFurnace, with the same delete-when-empty rule.
	/// </summary>
	private void RemoveCraftTimeCauldron() {
		Notify.DelayedMessage delayed;
		if( MasterDatabase.cauldronLocation.TryGetValue( location, out delayed ) ) {
			Notify.RemoveDelayedNotification( delayed );
			MasterDatabase.cauldronLocation.Remove( location );
		}
		if( MasterDatabase.cauldronLocation.Count > 0 ) {
			var final = FindFinalTime( MasterDatabase.cauldronLocation.Values );
			
			Debug.Log ("CRAFTING: Notification; " + WorldManager.loadedWorldName + " Cauldron; Final = " + final.ToString ());
			PlayerPrefs.SetString( WorldManager.loadedWorldName + "Cauldron", final.ToString () );
		} else {
			PlayerPrefs.DeleteKey( WorldManager.loadedWorldName + "Cauldron" );
		}
	}

    /// <summary>
    /// The base slot displays the live stack, including any pending batch.
    /// </summary>
    public override InvGameItem observedItem
    {
        get
        {
            return available;
        }
    }

    /// <summary>
    /// getRecipe runs first because it can start, stop or clear available before the base class
    /// draws it.
    /// </summary>
    public override void  UpdateItem()
    {
        getRecipe();
        base.UpdateItem();
    }

    /// <summary>
    /// Reconciles the slot with the recipe the base slot reports and returns that recipe, or null
    /// when nothing can be crafted.
    /// </summary>
    public override IRecipe getRecipe()
    {
        currentRecipe = base.getRecipe() as Recipe;
        // A recipe missing from recipeVariant leaves speedUp.variant at its default, as
        // TryGetValue does on a miss.
        if( currentRecipe != null ) {
            (recipeManager as RecipeExperimentManager).recipeVariant.TryGetValue( currentRecipe, out speedUp.variant );
        }

        // During UpdateOutput's restore nothing below may change the timer or the stack.
        if (!didInit)
            return currentRecipe;

        if ( currentRecipe != null ) {
            // A recipe with no craftable batches counts as no recipe.
            CalculateMaxCraftTime();
            if ( !( maxCraftAmount > 0 ) ) {
                currentRecipe = null;
            }
        }

        if ( currentRecipe != null )
        {
            // An empty slot takes the recipe result itself as its stack, which then is the pending
            // batch.
            if ( available != null )
            {
                if ( currentRecipe.result.baseItemID == available.baseItemID )
                {
                    // Same item already crafting: only the notification is refreshed.
                    if ( speedUp.enabled )
					{
						PostNotification ();
						return currentRecipe;
					}
                    // Same item but idle: a pending batch is added to the stack and the timer is
                    // started below.
                    available.count += recipeCount;
                }
                else
                {
                    // A different item sits in the slot: a running batch is cancelled by taking
                    // its items back out and the recursive UpdateItem redraws the idle slot, while
                    // an idle slot just waits until the other item is taken.
                    if ( speedUp.enabled )
                    {
                        available.count -= recipeCount;
                        if( available.count == 0 )
                            available = null;

                        speedUp.enabled = false;
                        timedFill.enabled = false;

						RemoveLocation( location );
                        UpdateItem();

                        return currentRecipe;
                    }
                    else
                        return currentRecipe;
                }
            }
            else
                available = currentRecipe.result;

            // A new batch starts now, finishing recipe.minutes later, with its cost per minute
            // taken from the recipe.
            if ( !speedUp.enabled )
            {
                recipeCount = currentRecipe.result.count;

                speedUp.costPerMinute = currentRecipe.cost;

                DateTime now = DateTime.Now;

                startTime = now;
                finalTime = now.AddMinutes( currentRecipe.minutes );

                timedFill.startTime = startTime;
                timedFill.finalTime = finalTime;

                speedUp.enabled = true;
                timedFill.enabled = true;

				PostNotification ();
            }
        } else {
            // Without a recipe, a stack that was only the pending batch is dropped; canPickUp true
            // means real items remain and are kept.
            if (speedUp.enabled && available != null && !canPickUp) {
                available = null;
            }
            speedUp.enabled = false;
            timedFill.enabled = false;
			
			PostNotification ();
        }

        return currentRecipe;
    }

    /// <summary>
    /// Drags half of the takeable items, rounding down: 9 stored with recipeCount 2 while crafting
    /// gives 7 takeable and drags 3, and a single item is dragged whole.
    /// </summary>
    public override void DragHalf()
    {
        InvGameItem res = InvDatabase.CreateItem( available );
        int count = available.count;

        if( speedUp.enabled ) count -= recipeCount;

        if ( count > 1 )
            count /= 2;
        res.count = count;

        longHoldEnabled = false;

        UIItemSlot.mDraggedItem = res;
        UIItemSlot.dragOrigin = this;
        UIItemSlot.dragTouch = UICamera.currentTouch;

        NGUITools.PlaySound(grabSound);
        UpdateCursor();

        available.count -= count;
        if ( available.count == 0 )
            available = null;

        // Once only the pending batch remains, nothing more may be picked up.
        if( available != null && available.count <= recipeCount && speedUp.enabled ) {
            canPickUp = false;
        }

        UpdateItem();
    }

    public override void DragOne()
    {
        // One item is dragged only when pickup is allowed.
        if( !canPickUp )
            return;

        Debug.Log("CRAFTING: Pickup One");
        longHoldEnabled = false;
        UIItemSlot.mDraggedItem = InvDatabase.CreateItem( available.baseItem, available.data, 1 );
        UIItemSlot.dragOrigin = this;
        UIItemSlot.dragTouch = UICamera.currentTouch;

        NGUITools.PlaySound(grabSound);
        UpdateCursor();

        available.count--;
        if( available.count == 0 )
            available = null;

        if( available != null && available.count <= recipeCount && speedUp.enabled ) {
            canPickUp = false;
        }

        UpdateItem();
    }

    /// <summary>
    /// Drags every takeable item, leaving the pending batch behind, and then blocks further pickup.
    /// </summary>
    public override void GrabAll() {
        if( canPickUp ) {
            NGUITools.PlaySound(placeSound);

            // Do nothing if we are dragging something already
            if( UIItemSlot.mDraggedItem != null ) {
                return;
            }

            int count = available.count;
            if( speedUp.enabled ) count -= recipeCount;

            longHoldEnabled = false;
            UIItemSlot.mDraggedItem = InvDatabase.CreateItem( available.baseItem, available.data, count );
            UIItemSlot.dragOrigin = this;
            UIItemSlot.dragTouch = UICamera.currentTouch;

            NGUITools.PlaySound(grabSound);
            UpdateCursor();

            available.count -= count;
            if( available.count == 0 )
                available = null;

            canPickUp = false;

            UpdateItem();
        }
    }

    public override void OnPress(bool pressed)
    {
        // Drag distance restarts on each release; StopCoroutine with a name stops the LongHold
        // that was started with that same name.
        if (!pressed)
            totalDrag = 0;

        // If we can't see the cursor, put it to current slot
        if (!UICustomCursor.current.Visible && available != null)
        {
            UICustomCursor.SetPosition(gameObject);
        }

        if (pressed && UIItemSlot.mDraggedItem == null && available != null)
        {
            UIItemSlot.dragTouch = UICamera.currentTouch;
            UIItemSlot.dragOrigin = this;

            StartCoroutine("LongHold");
        }
        else
        {
            StopCoroutine("LongHold");
        }
        // The shared drag touch is cleared only if it belongs to the touch being released.
        if (!pressed && UIItemSlot.dragTouch == UICamera.currentTouch)
            UIItemSlot.dragTouch = null;
    }

    /// <summary>
    /// Nothing happens unless pickup is allowed and nothing is being dragged; unmatched touch ids
    /// fall back to LeftShift for half, LeftControl for all, otherwise collecting into the
    /// inventory.
    /// </summary>
    public override void OnClick() {
        if (canPickUp) {
            // Do nothing if we are dragging something already
            if( UIItemSlot.mDraggedItem != null ) {
                return;
            }
            if( UICamera.currentTouchID == -105 ) { // Controller A
                OnLeftClick();
            } else if( UICamera.currentTouchID == -104 || UICamera.currentTouchID == -106 ) { // Controller X
                GrabAll();
            } else if( UICamera.currentTouchID == -103 || UICamera.currentTouchID == -3 ) { // Controller Y
                DragHalf();
            } else if( UICamera.currentTouchID == -101 ) { // Controller B
				DragOne();
			} else if( UICamera.currentTouchID == -102 ) { // Controller LB

			} else if( UICamera.currentTouchID == -2 ) { // Controller RB
				GrabAll();
            } else {
                if (Input.GetKey(KeyCode.LeftShift)) {
                    DragHalf();
                } else if (Input.GetKey(KeyCode.LeftControl)) {
                    GrabAll();
                } else {
                    OnLeftClick();
                }
            }
        }
    }

    /// <summary>
    /// Moves every takeable item into the inventory at once; if the collector cannot take the full
    /// count, nothing moves.
    /// </summary>
    public override void OnLeftClick() {
        if (available != null) {
            int count = available.count;

            if( speedUp.enabled ) count -= recipeCount;

            if( inventoryCollector.CanCollect(available.name, available.data, count) ) {
                 inventoryCollector.Collect( available.name, available.data, count );
                 Debug.Log( "Available item: " + available.name + ", count: " + available.count );
                 available.count -= count;
                 if( available.count == 0 ) {
                    available = null;
                 }
                 canPickUp = false;

                 UpdateItem();
            }
        }
    }

    public override void OnDrag(Vector2 delta)
    {
        if( canPickUp ) {
            // Squared drag deltas add up to 50 before a drag starts; for the two touch ids checked
            // below, the amount is capped at topStack or halfStack.
            totalDrag += delta.sqrMagnitude;

            if (totalDrag < 50)
                return;

            // Do nothing if we are dragging something already
            if (UIItemSlot.mDraggedItem != null)
                return;

            int count = available.count;
            if( speedUp.enabled ) count -= recipeCount;
            if ( count <= 0 )
                return;
            if ( count > 1 )
            {
                if (UICamera.currentTouchID == -1)
                {
                    count = Mathf.Min(count, available.topStack);
                }
                else if (UICamera.currentTouchID == -3 /*Right Mouse || RB Button*/)
                {
                    count = Mathf.Min(count, available.halfStack);
                }
            }

            longHoldEnabled = false;
            UIItemSlot.mDraggedItem = InvDatabase.CreateItem( available.baseItem, available.data, count );
            UIItemSlot.dragOrigin = this;
            UIItemSlot.dragTouch = UICamera.currentTouch;

            NGUITools.PlaySound(grabSound);
            UpdateCursor();

            available.count -= count;
            if( available.count == 0 )
                available = null;

            if( available != null && available.count <= recipeCount && speedUp.enabled ) {
                canPickUp = false;
            }
            UpdateItem();
        }
	}

	/// <summary>
	/// Crafts every batch whose finish time has passed, provided the base slot still reports a
	/// recipe for the same item.
	/// </summary>
	private void OnComplete()
    {
        if ( available != null && maxCraftAmount > 0 )
        {
            IRecipe r = base.getRecipe();

            if (r != null && r.result.baseItemID == currentRecipe.result.baseItemID)
            {
                // Each next batch starts at the previous finish time, not now, so missed time is
                // caught up: 5-minute batches with finalTime 10:00 and now 10:12 complete three
                // and leave finalTime at 10:15.
                while( r != null && DateTime.Now >= finalTime )
                {
                    Debug.Log("CRAFTING: Completed " + available.name);
                    canPickUp = true;
                    Craft( 1 );
                    // maxCraftAmount is only spent after init; during the restore it is left
                    // alone.
                    if( didInit ) maxCraftAmount--;
                    // The finished batch becomes takeable and a new pending batch is added on top.
                    available.count += recipeCount;

                    r = base.getRecipe();
                    if ( r != null )
                    {
                        Debug.Log("CRAFTING: Creating another " + available.name);
                        Recipe recipe = r as Recipe;

                        speedUp.costPerMinute = recipe.cost;

                        startTime = finalTime;
                        finalTime = startTime.AddMinutes( recipe.minutes );

                        timedFill.startTime = startTime;
                        timedFill.finalTime = finalTime;
                    }
                    else
                    {
                        Debug.Log("CRAFTING: Cannot create another");
                        // No further batch is possible, so the pending batch just added is taken
                        // back out and the timer stops.
                        available.count -= recipeCount;

                        speedUp.enabled = false;
                        timedFill.enabled = false;
						
						RemoveLocation( location );
                    }
                }

                UpdateItem();
            }
        }
    }

    /// <summary>
    /// Crafts all remaining batches at once; one batch is already in available as the pending one,
    /// so only count minus recipeCount is added, e.g. recipeCount 2 and maxCraftAmount 3 craft 6
    /// items and add 4.
    /// </summary>
    private void OnPurchase()
    {
		RemoveCraftTime();

        timedFill.enabled = false;

        int count = recipeCount * maxCraftAmount;
        Debug.Log("CRAFTING: Purchased " + count + "x " + available.name);

        canPickUp = true;
        Craft( maxCraftAmount );
        available.count += count - recipeCount;
        maxCraftAmount = 0;

		UpdateItem();
    }
}
