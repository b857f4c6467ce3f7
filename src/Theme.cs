/*
 * Enumerates eight named theme values as a serializable enum, starting with NORMAL at zero.
 */
using UnityEngine;

[System.Serializable]
public enum theme
{
	NORMAL,
	HALLOWEEN,
	VALENTINE,
	IMLEK,
	CHRISTMAS,
	FRIDAYTHE13TH,
	THE13TH,
	FRIDAY
}
