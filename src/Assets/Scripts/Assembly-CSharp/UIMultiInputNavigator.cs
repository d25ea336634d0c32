/*
 * Base class for cursor navigators whose moves come from calls rather than from polling.
 * Subclasses override the MovePosition methods, which return false here, and implement
 * IsAtPosition and UpdateUI. MovePositionTo plays the select sound, remembers the previous
 * position and refreshes the UI only when IsAtPosition reports that the target differs.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIMultiInputNavigator<HightlightableSection>: MonoBehaviour {
	protected AudioManager audioManager;

	protected HightlightableSection currPosition;
	protected HightlightableSection defaultPosition;
	protected HightlightableSection lastPosition;


	public virtual void Awake() {
        audioManager = GameManager.instance.audioManager;
    }

    protected void InitializeNavigator(HightlightableSection defaultPosition) {
		InitializeNavigator(defaultPosition, defaultPosition);
	}

	protected void InitializeNavigator(HightlightableSection defaultPosition, HightlightableSection currPosition) {
		this.currPosition = currPosition;
		this.defaultPosition = defaultPosition;
	}

	protected void MoveToDefaultPosition() {
		// Sets the position without a sound, without UpdateUI and without changing lastPosition.
		currPosition = defaultPosition;
	}

	protected void MoveToLastPosition() {
		// MovePositionTo records the position being left, so calling this twice in a row swaps
		// back and forth. Before any move, lastPosition holds the type's default value.
		MovePositionTo(lastPosition);
	}

	public virtual bool MovePositionDown() {
		return false;
	}

	public virtual bool MovePositionLeft() {
		return false;
	}

	public virtual bool MovePositionRight() {
		return false;
	}

	public virtual bool MovePositionUp() {
		return false;
	}

	protected void MovePositionTo(HightlightableSection moveToPosition) {
		if (!IsAtPosition(moveToPosition)) {
			audioManager.PlayUI(Assets.ui.select);
			lastPosition = currPosition;
			currPosition = moveToPosition;
			UpdateUI();
		}
	}

	protected abstract bool IsAtPosition(HightlightableSection moveToPosition);

	protected abstract void UpdateUI();
}
