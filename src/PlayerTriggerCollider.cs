using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour {

    public List<GameObject> collidedObjects; //all triggered objects
    [ConditionalHide("recheckObjects", false)]
    public float recheckTime = 2;
    public bool recheckObjects;

    [SerializeField] private List<IItemChecker> itemCheckers; //every unique item checker, that checks triggered component
    private List<Collider> collidedColliders = new List<Collider>(); //every triggered collider, several for one object
    private Coroutine mainCoroutine;

    void Awake () {
        if (itemCheckers == null)
            itemCheckers = new List<IItemChecker>();

        // The recheck loop starts only if the flag is set at Awake. Clearing it later ends the
        // loop after the next wait.
        if (recheckObjects) //start object recheck coroutine
            mainCoroutine = StartCoroutine(TimedCoroutine());
    }

    public List<IItemChecker> GetCheckers() //return all item checkers
    {
        return itemCheckers;
    }
    public void AddItemChecker(IItemChecker checker) //add item checker
    {
        if (itemCheckers == null)
            itemCheckers = new List<IItemChecker>();

        // Duplicate checkers are ignored, so each one sees an object once per event.
        if(!itemCheckers.Contains(checker))
            itemCheckers.Add(checker);
    }
    public void RemoveItemChecker(IItemChecker checker) //remove item checker
    {
        if (itemCheckers == null)
            itemCheckers = new List<IItemChecker>();

        itemCheckers.Remove(checker);
    }

     
    public void OnTriggerEnter(Collider col)
    {
        // The list holds each object once, even when it has several colliders.
        if (!collidedObjects.Contains(col.gameObject)) 
            collidedObjects.Add(col.gameObject);
        collidedColliders.Add(col);

        for (int j = 0; j < itemCheckers.Count; j++) 
            itemCheckers[j].CheckItem(col.gameObject, this);
    }
    public void OnTriggerExit(Collider col)
    {
        // The object stays while another of its colliders is still inside. A collider that is destroyed
        // or disabled sends no exit, so it is dropped here.
        collidedColliders.RemoveAll(c => c == null || !c.enabled || c == col);
        if (collidedColliders.Exists(c => c.gameObject == col.gameObject))
            return;
        collidedObjects.Remove(col.gameObject);

        for (int j = 0; j < itemCheckers.Count; j++)
            itemCheckers[j].UncheckItem(col.gameObject, this);
    }

    /// <summary>
    /// Checks collidedObjects with every unique item checker again for remote control
    /// </summary>
    public void RecheckItems()
    {
        if (collidedObjects.Count != 0 && itemCheckers.Count != 0)
        {
            for (int j = 0; j < itemCheckers.Count; j++)
            {
                for (int i = 0; i < collidedObjects.Count; i++)
                {
                    // A destroyed object may never raise OnTriggerExit, so null entries are pruned
                    // here. The i-- keeps the next entry from being skipped.
                    if(collidedObjects[i] == null)
                    {
                        collidedObjects.RemoveAt(i);
                        i--;
                        continue;
                    }

                    itemCheckers[j].CheckItem(collidedObjects[i].gameObject, this);
                }
            }
        }
    }

    IEnumerator TimedCoroutine()
    {
        while (recheckObjects)
        {
            yield return new WaitForSeconds(recheckTime);
            RecheckItems();
        }
    }
}
