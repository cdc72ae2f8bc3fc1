// Stand-in for the UIToolkit library: UIButton, a sprite named by its image file that can be
// touched. The host touches it with touchDown/touchUp and finds it by image with find.
using System;
using UnityEngine;

public class UIButton : UIObject
{
	string highlightedImage;

	// The image file the button shows now.
	public string image { get; private set; }

	// Played when the button is touched down.
	public AudioClip touchDownSound;

	public event Action<UIButton> onTouchDown;
	public event Action<UIButton> onTouchUp;
	public event Action<UIButton> onTouchUpInside;

	UIButton(UIToolkit manager, string filename, string highlightedFilename, Vector3 position)
		: base(manager, position)
	{
		image = filename;
		highlightedImage = highlightedFilename;
	}

	// x and y are pixels from the left and from the top.
	public static UIButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos = 0, int yPos = 0, int depth = 1)
	{
		UIToolkit owner = UIToolkit.alive(manager) ? manager : UIToolkit.instance;
		return new UIButton(owner, filename, highlightedFilename, new Vector3(xPos, -yPos, depth));
	}

	public void setSpriteImage(string filename)
	{
		image = filename;
	}

	// Host-facing: a finger comes down on the button.
	public void touchDown()
	{
		if (touchDownSound != null)
			AudioSource.PlayClipAtPoint(touchDownSound, Vector3.zero);
		if (onTouchDown != null)
			onTouchDown(this);
	}

	// Host-facing: the finger lifts, inside the button or not.
	public void touchUp(bool inside)
	{
		if (onTouchUp != null)
			onTouchUp(this);
		if (inside && !isDestroyed && onTouchUpInside != null)
			onTouchUpInside(this);
	}

	// Host-facing: the topmost visible button showing image (lowest depth; on a tie the one made
	// last), or null.
	public static UIButton find(string image)
	{
		UIButton found = null;
		foreach (UIObject o in all)
		{
			UIButton button = o as UIButton;
			if (button == null || !button.visible || button.image != image)
				continue;
			if (found == null || button.position.z <= found.position.z)
				found = button;
		}
		return found;
	}
}
