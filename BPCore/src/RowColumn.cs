/*
 * Grid cell coordinates plus the portal type on that cell, None by default.
 */
using ProtoBufClientData;

public struct RowColumn
{
    public int row;
    public int column;
	public Portal.Type hasPortalType;
	public RowColumn(int row,int column)
	{
		this.row = row;
		this.column = column;
		hasPortalType = Portal.Type.None;
	}
}
