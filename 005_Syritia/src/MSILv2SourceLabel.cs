using System;

/// <summary>
/// Position of generated code in its source worksheet, as the sequence points of the debug
/// information need it.
/// </summary>
internal struct MSILv2SourceLabel
{
	public String WorksheetName;
	public Int32 StartLine;
	public Int32 StartColumn;
	public Int32 EndLine;
	public Int32 EndColumn;

	public MSILv2SourceLabel(String worksheetName, Int32 startLine, Int32 startColumn, Int32 endLine, Int32 endColumn)
	{
		this.WorksheetName = worksheetName;
		this.StartLine = startLine;
		this.StartColumn = startColumn;
		this.EndLine = endLine;
		this.EndColumn = endColumn;
	}
}
