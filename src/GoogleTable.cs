/*
 * An ordered list of rows that forms one table of a GoogleSheet.
 */
using System.Collections.Generic;

public class GoogleTable
{
	public List<GoogleRow> RowList  = new List<GoogleRow>();
}
