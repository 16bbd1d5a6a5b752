// The six hexes around a centre hex: left column (Decrease facilities) top to bottom, then the right column.
public enum GNHexPosition {
	GNHexPositionLeftTop = 0,
	GNHexPositionLeftMiddle = 1,
	GNHexPositionLeftBottom = 2,
	GNHexPositionRightTop = 3,
	GNHexPositionRightMiddle = 4,
	GNHexPositionRightBottom = 5
}
