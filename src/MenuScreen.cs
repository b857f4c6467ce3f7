/*
 * Lists the two menu screen values, MODE and GAME, as a serializable enum.
 */
using UnityEngine;

[System.Serializable]
public enum menuScreen
{
	MODE,
	GAME
}
