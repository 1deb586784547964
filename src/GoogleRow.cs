/*
 * One spreadsheet row: cell values keyed by a string id.
 */
using System.Collections.Generic;

public class GoogleRow
{
	public Dictionary<string, string> DataById = new Dictionary<string, string>();
}
