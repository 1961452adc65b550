/*
 * Simple holder for two related strings, FirstText and SecondText.
 */
using System;
using System.Reflection.Emit;

public class TwoStrings
{
	// Variables
	public String FirstText;
	public String SecondText;
}
