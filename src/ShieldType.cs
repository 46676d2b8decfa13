/// <summary>
/// The kind of shield a ShieldInfo stands for; the inspector sets it and nothing reads its value.
/// </summary>
public enum ShieldType {
	NONE
}
