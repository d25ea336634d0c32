/// <summary>
/// Starts slide moves on EasingController components. Hiding calls TranslateToComponentPosition
/// then MoveFromComponentPosition, showing calls TranslateFromComponentPosition then
/// MoveToComponentPosition, and ShowButton enables its button first. The array forms walk from the
/// last element to the first and skip null or inactive entries. They hand the callback only to the
/// first active controller reached, so it is passed once, and never when no entry is active.
/// </summary>
public static class EasingHelpers {

	public static void HideButton(AdvancedButton button, EasingController easingButton, EasingController.TargetReachedCallback callback = null) {
		if (easingButton) {
			easingButton.TranslateToComponentPosition();
			easingButton.MoveFromComponentPosition(callback);
		}
	}

	public static void HideComponent(ref EasingController component, EasingController.TargetReachedCallback callback = null) {
		if (component && component.gameObject.activeSelf) {
			component.TranslateToComponentPosition();
			component.MoveFromComponentPosition(callback);
		}
	}

	public static void HideComponents(ref EasingController[] easingComponents, EasingController.TargetReachedCallback callback = null) {
		bool called = false;
		for (int i = easingComponents.Length - 1; 0 <= i; i--) {
			EasingController c = easingComponents[i];
			if (c && c.gameObject.activeSelf) {
				// With elements 0..2 all active, element 2 gets the callback and 1 and 0 get null;
				// no translate step is called first here.
				c.MoveFromComponentPosition(called ? null : callback);
				called = true;
			}
		}
	}

	public static void HideComponentsWithoutAnimation(ref EasingController[] easingComponents) {
		for (int i = easingComponents.Length - 1; 0 <= i; i--) {
			EasingController c = easingComponents[i];
			if (c && c.gameObject.activeSelf) {
				c.TranslateFromComponentPosition();
			}
		}
	}

	public static void ShowButton(AdvancedButton button, EasingController easingButton) {
		button.Enable();
		if (easingButton) {
			easingButton.TranslateFromComponentPosition();
			easingButton.MoveToComponentPosition(null);
		}
	}

	public static void ShowComponent(ref EasingController component, EasingController.TargetReachedCallback callback = null) {
		if (component && component.gameObject.activeSelf) {
			component.TranslateFromComponentPosition();
			component.MoveToComponentPosition(callback);
		}
	}

	public static void ShowComponents(ref EasingController[] easingComponents, EasingController.TargetReachedCallback callback = null, bool initialTranslation = false) {
		bool called = false;
		for (int i = easingComponents.Length - 1; 0 <= i; i--) {
			EasingController c = easingComponents[i];
			if (c && c.gameObject.activeSelf) {
				// Without initialTranslation only MoveToComponentPosition is called.
				if (initialTranslation) {
					c.TranslateFromComponentPosition();
				}
				c.MoveToComponentPosition(called ? null : callback);
				called = true;
			}
		}
	}
}
