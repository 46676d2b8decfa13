/*
 * Exposes a fixed application version string as a static read-only field.
 */
using UnityEngine;

public static class CurrentBundleVersion 

{
	public static readonly string version = "1.4";
}
