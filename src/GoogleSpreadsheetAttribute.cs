/*
 * An attribute carrying two settable options: a name string and a flag for empty strings.
 */
using System;

public class GoogleSpreadsheetAttribute : Attribute
{
	public string SpecificAttributeName { get; set; }
	public bool CanBeEmptyString { get; set; }
}
