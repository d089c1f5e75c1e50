/*
 * Normalizes text, clears the container's children, and passes each character to CreateLetter with
 * an x offset so the row is centered.
 */
using PathologicalGames;
using System.Text.RegularExpressions;
using UnityEngine;
using System;

public class SignBase : MonoBehaviour
{
	public string text;
	public GameObject container;

	private float elementWidth = 1f;

	public void UpdateText() {
		if (text == string.Empty || text == null) {
			ClearContainer ();
			return;
		}

		text = text.ToUpper ();
		text = text.Replace ("0", "O");
		// Uppercases, turns 0 into O, then drops anything other than A-Z and digits.
		text = Regex.Replace (text, "[^A-Z0-9]", string.Empty);
		ClearContainer ();

		// Centers the row: 5 characters of width 1 give x of 4 and offsets from -2 to 2.
		float x = elementWidth * text.Length - elementWidth;
		float offset = -x / 2f;

		for (int i = 0; i < text.Length; i++) {
			CreateLetter (offset, text [i]);
			offset += elementWidth;
		}
	}

	private void CreateLetter(float pXOffset, char pLetter) {
	}

	private void ClearContainer() {
		// Iterates backwards so that removing a child does not shift the indices still to visit.
		for (int i = container.transform.childCount - 1; i >= 0; i--) {
			DestroyImmediate(container.transform.GetChild(i).gameObject);
		}
	}
}
