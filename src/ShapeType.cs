/// <summary>
/// The shape of a target; LevelManager.addHit counts hits per shape.
/// </summary>
public enum ShapeType {
	OTHER,
	CIRCLE,
	SQUARE,
	TRIANGLE
}
