/*
 * Holds spreadsheet data as tables of rows and converts it to and from XML through
 * IXmlSerializable. WriteXml writes one Table element per table and one Row element per row. Each
 * pair in a row becomes two attributes, keyN and valN, with N counting from 0. ReadXml walks the
 * same layout and rebuilds TableList. DebugPrint dumps everything to the Unity log, but only when
 * Constants.DEBUG is set.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Text;
using UnityEngine;

/// <summary>
/// 구글 스프레드시트용 컨테이너
/// </summary>
public class GoogleSheet : IXmlSerializable
{
	public List<GoogleTable> TableList = new List<GoogleTable>();

	public void DebugPrint()
	{
		if(Constants.DEBUG == false)
			return;
		
		StringBuilder sb = new StringBuilder();

		for( int i = 0 ; i < TableList.Count; i++ )
		{
			GoogleTable table = TableList[i];

			sb.AppendLine("table");

			for( int j = 0 ; j < table.RowList.Count; j++ )
			{
				GoogleRow row = table.RowList[j];

				sb.Append("row " + j + ": ");

				foreach( KeyValuePair<string, string> it in row.DataById )
				{
					sb.Append("[" + it.Key + ":" + it.Value + "] ");
				}
				sb.AppendLine();
			}
			sb.AppendLine();
		}

		Debug.Log(sb);
	}
	
	public XmlSchema GetSchema() { return null; }
	public void ReadXml(XmlReader reader)
	{
		// The empty state must be read before Read() moves past the wrapper element; a self-closed
		// wrapper has no children and no end tag.
		bool wasEmpty = reader.IsEmptyElement;
		reader.Read();
		
		if (wasEmpty)
			return;

		int safeLoopCount = 0;
		// One counter guards both loops together, so tables and rows share at most 200 passes
		// before reading stops.
		while(reader.NodeType != XmlNodeType.EndElement && safeLoopCount++ < 200)
		{
			GoogleTable table = new GoogleTable();
			TableList.Add(table);

			// A table with no rows is written self-closed, with no end tag to consume.
			bool tableWasEmpty = reader.IsEmptyElement;
			reader.Read();
			while(!tableWasEmpty && reader.NodeType != XmlNodeType.EndElement && safeLoopCount++ < 200)
			{
				GoogleRow row = new GoogleRow();
				table.RowList.Add(row);

				// Attributes come in key/val pairs, so half the attribute count is the number of
				// pairs; 6 attributes give pairs 0 to 2. A repeated key makes Dictionary.Add
				// throw.
				int count = (reader.AttributeCount >> 1);
				for(int i = 0; i < count; i++)
				{
					string keyAttribute = reader.GetAttribute("key" + i);
					string valAttribute = reader.GetAttribute("val" + i);
					row.DataById.Add(keyAttribute, valAttribute);
				}

				// A Row element has only attributes and no children, so one Read() moves to the
				// next Row or to the table's end tag.
				reader.Read();
			}

			// Consumes the table's end tag. A self-closed table has none, and the earlier Read()
			// already moved past it.
			if(!tableWasEmpty)
				reader.Read();
		}
	}
	
	public void WriteXml(XmlWriter writer)
	{
		for( int i = 0; i < TableList.Count; i++ )
		{
			GoogleTable table = TableList[i];

			List<GoogleRow> rowList = table.RowList;

			writer.WriteStartElement("Table");

			for(int j = 0; j < rowList.Count; j++)
			{
				GoogleRow row = rowList[j];

				writer.WriteStartElement("Row");

				int index = 0;
				// The index follows the dictionary's enumeration order, which gives the key0/val0
				// numbering that ReadXml expects.
				foreach(KeyValuePair<string, string> it in row.DataById)
				{
					writer.WriteAttributeString("key" + index, it.Key);
					writer.WriteAttributeString("val" + index, it.Value);
					index++;
				}

				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}
	}
}
