/// <summary>
/// Common base so one list can hold both header and name rows of the about window; rows are told
/// apart by type checks.
/// </summary>
public class AboutData
{
}

/// <summary>
/// A header row; isShort picks the short header prefab.
/// </summary>
public class AboutHeader : AboutData
{
	public string headerText;
	public bool isShort;
}

/// <summary>
/// A name row.
/// </summary>
public class AboutSlot : AboutData
{
	public string content;
}
