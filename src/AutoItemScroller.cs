/*
 * Cycles this transform's children one at a time from tweenStart through tweenCenter to tweenEnd.
 * Start parks each child at tweenStart and runs ScrollItems. ScrollItems tweens the current item
 * to the centre over 1.2 s and waits that long. It then sends the item on to the end while the
 * next item starts coming in during the same frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AutoItemScroller : MonoBehaviour {
	public Transform tweenStart;
	public Transform tweenCenter;
	public Transform tweenEnd;

	private List<GameObject> items;
	private bool scrollingItems;
	private int currentItem;

	// Use this for initialization
	void Start () {
		items = new List<GameObject>();
		InitialiseItems();
		StartCoroutine(ScrollItems());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void InitialiseItems() {
		currentItem = 0;
		items.Clear();
		foreach (Transform child in transform) {
			items.Add(child.gameObject);
			child.position = tweenStart.position;
		}
	}

	void StopScrolling() {
		scrollingItems = false;
	}

	IEnumerator ScrollItems() {
		scrollingItems = true;
		while (scrollingItems) {
			TweenTransform.Begin(items[currentItem], 1.2f, tweenStart, tweenCenter);
			yield return new WaitForSeconds(1.2f);
			TweenTransform.Begin(items[currentItem], 1.2f, tweenCenter, tweenEnd);
			// The index wraps around, so with 3 children the order is 0, 1, 2, 0.
			currentItem = (currentItem + 1) % items.Count;
		}
		yield break;
	}
}
