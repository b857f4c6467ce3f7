/*
 * Enumerates the two silhouette kinds, WITCH and SANTA, that WitchScript branches on.
 */
using UnityEngine;

[System.Serializable]
public enum silloutteType
{
	WITCH,
	SANTA
}
