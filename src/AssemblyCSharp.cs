namespace AssemblyCSharp
{
	/// <summary>
	/// MenuManager.cs and MoveVariants.cs import this namespace; nothing in it is read.
	/// </summary>
	public static class AssemblyInfo
	{
	}
}
