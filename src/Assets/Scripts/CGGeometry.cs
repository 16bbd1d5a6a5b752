using System;

// iOS-style geometry values. A frame's y is a distance down from the parent's top (see UIKit.setToCGRect).
[Serializable]
public struct CGPoint {
	public float x;
	public float y;

	public CGPoint(float x, float y) {
		this.x = x;
		this.y = y;
	}

	public override string ToString() {
		return "(" + x + ", " + y + ")";
	}
}

[Serializable]
public struct CGSize {
	public float width;
	public float height;

	public CGSize(float width, float height) {
		this.width = width;
		this.height = height;
	}

	public override string ToString() {
		return "(" + width + ", " + height + ")";
	}
}

[Serializable]
public struct CGRect {
	public float x;
	public float y;
	public float width;
	public float height;

	public CGRect(float x, float y, float width, float height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	public CGSize size() {
		return new CGSize(width, height);
	}

	public override string ToString() {
		return "(" + x + ", " + y + ", " + width + ", " + height + ")";
	}
}
