/// <summary>
/// The colour group a selector edits; selectors 1 to 8 follow this order after NONE.
/// </summary>
public enum SelectorType {
	NONE,
	BACKGROUND,
	SHAPES,
	HITS,
	SIGHTS,
	ICONS,
	TEXTS,
	LEVELAPLA,
	LEVELTEXT
}
